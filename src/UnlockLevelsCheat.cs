using UnityEngine;

// Turn on all the levels

public class UnlockLevelsCheat : MonoBehaviour
{
	private int tapCount = 0;
	// Use this for initialization
	void Start ()
	{
	}

	private void FingerBegin(Touch evt) 
	{
		OnClick();
	}

	public void OnClick () 
	{
		// The count never resets, so every tap from the third onward calls DoCheat.
		tapCount++;
		if(tapCount >= 3)
		{
			GameCounts.DoCheat();
		}
		
	}

}
