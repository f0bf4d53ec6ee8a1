/*
 * Inspector-filled lists of voice-over clips for bounce, death, explode, flick and goal events,
 * with no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioVOFiles : MonoBehaviour {

	public List<AudioClip> AudioVOBounce;	
	public List<AudioClip> AudioVODeath;
	public List<AudioClip> AudioVOExplode;
	public List<AudioClip> AudioVOFlick;
	public List<AudioClip> AudioVOGoal;
}
