/*
 * Inspector-filled catalogue of sound clips, holding no behaviour. List fields hold several clips
 * for one kind of event and single fields hold one-off cues.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioFiles : MonoBehaviour {

	public AudioClip EndString;
	public List<AudioClip> AudioBounces;
	public List<AudioClip> AudioCollisions;
	public List<AudioClip> AudioExplodes;
	public List<AudioClip> AudioFlicks;
	public List<AudioClip> AudioSplits;
	public List<AudioClip> AudioTouches;
    public List<AudioClip> AudioDrags;
    /// <summary>
    /// The Slimy lists match the plain bounce, collision, explode, flick, split, touch and drag
    /// lists above.
    /// </summary>
    public List<AudioClip> AudioBouncesSlimy;
    public List<AudioClip> AudioCollisionsSlimy;
    public List<AudioClip> AudioExplodesSlimy;
    public List<AudioClip> AudioFlicksSlimy;
    public List<AudioClip> AudioSplitsSlimy;
    public List<AudioClip> AudioTouchesSlimy;
    public List<AudioClip> AudioDragsSlimy;
    public List<AudioClip> AudioStops;
    public List<AudioClip> AudioBouncer;
    public List<AudioClip> AudioDestroyed;
    public AudioClip AudioTeleport;
    public AudioClip AudioRepulsor;
    public List<AudioClip> AudioGoal;
    public AudioClip AudioJoinLevel;
    public AudioClip AudioPause;
    public AudioClip AudioUnPause;

    /// <summary>
    /// Separate clips for counting 3, 2 and the start, plus a list for the end countdown.
    /// </summary>
    public AudioClip AudioCountdown3;
    public AudioClip AudioCountdown2;
    public AudioClip AudioCountdownStart;
    public List<AudioClip> AudioEndCountdown;

    public AudioClip GoalAppear;

    public AudioClip AudioSuddenDeath;
}
