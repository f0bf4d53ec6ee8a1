/*
 * Sets every animation state on this object to StartTimeOffset at start; without an Animation
 * component it does nothing.
 */
using UnityEngine;

public class AnimationStartTime : MonoBehaviour {

    public float StartTimeOffset;

	void Start () {
        if (animation != null)
        {
            foreach (AnimationState state in animation)
            {
                state.time = StartTimeOffset;
            }
        }
	}
}
