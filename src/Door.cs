/*
 * Animated door ability: it starts its child's animations at an offset and pauses or resumes them
 * when turned off or on.
 */
using UnityEngine;

public class Door : ObjectAbilityBase
{
	public float StartTimeOffset;

	// Use this for initialization
	void Start ()
	{
		// Offsets each animation's start time so that doors with different offsets run out of
		// step.
		foreach (AnimationState state in transform.GetChild (0).animation)
		{
			state.time = StartTimeOffset;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public override void TurnOn(bool on)
	{
		Animation animation = this.animation;
		
		if (animation == null)
			animation = transform.GetChild (0).animation;
		
		if (animation == null)
			return;
		
		foreach (AnimationState state in animation)
		{
			// Speed 0 freezes the animation in place rather than resetting it.
			state.speed = on ? 1 : 0;
		}
	}
}
