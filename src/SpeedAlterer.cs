using UnityEngine;

/// <summary>
/// Sets every animation state on this object to one playback speed when it starts.
/// </summary>
public class SpeedAlterer : MonoBehaviour
{
	public float Speed;
	
	// Use this for initialization
	void Start ()
	{
		// Objects without an Animation component are left alone.
		if (animation != null)
		{
			foreach (AnimationState state in animation)
			{
				state.speed = Speed;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
