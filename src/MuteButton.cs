/*
 * Toggle that stores the mute flag in PlayerPrefs as 1 or 0 and shows the matching material.
 */
using UnityEngine;

public class MuteButton : MonoBehaviour
{
	public Material		TurnedOffMaterial;
	public Material		TurnedOnMaterial;
	
	// Use this for initialization
	void Start ()
	{
		// Writes the stored value back so the material matches it on load; a missing key reads as
		// 0, unmuted.
		SetMuted(IsMuted());
	}
	
	private void SetMuted(bool muted)
	{
		PlayerPrefs.SetInt(PlayerPrefStrings.MuteButton, muted ? 1 : 0);
		this.renderer.material = muted ? TurnedOffMaterial : TurnedOnMaterial;
	}
	
	private bool IsMuted() {
		int mute = PlayerPrefs.GetInt(PlayerPrefStrings.MuteButton,0);
		return mute == 1;
	}

#region Events

	private void FingerBegin(Touch evt) 
	{
		OnClick();
	}

	public void OnClick () 
	{
		// A hidden button ignores taps.
		if(this.renderer.enabled == false)
		{
			return;
		}
		
		SetMuted(!IsMuted());
	}
	#endregion
}
