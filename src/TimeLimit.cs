/*
 * Counts down a 60-second match clock on a TextMesh while SquidFlick reports the game running, and
 * hides it otherwise. Once time reaches zero it calls TimeUp on every frame, unless AI-only debug
 * play is on, and over the last five seconds it blinks and plays a countdown cue.
 */
using UnityEngine;

public class TimeLimit : MonoBehaviour {

	private float				timeRemaining;
	private SquidFlick			squidFlick;
	
	public bool					NoTimer;
	
	private int 				lastFrameTime = -1;

	private void					Start ()
	{
		GameObject squid  = GameObject.FindGameObjectWithTag("SquidFlick");
		squidFlick = squid.GetComponent<SquidFlick>();
		
		timeRemaining = 60f;
	}

	private void					Update ()
	{
		if(NoTimer) {
			return;
		}
		
		bool gameRunning = squidFlick.GameRunning;
		if(!gameRunning) {
			renderer.enabled = false;
			return;
		} else {
			renderer.enabled = true;
		}
		
		timeRemaining -= Time.deltaTime;
		
		// Rounds up and floors at 0: 4.2 s left shows 0:05, and 61 s shows 1:01.
		int totalSeconds = Mathf.Max(0, Mathf.CeilToInt(timeRemaining));
		
		int minutes = totalSeconds / 60;
		int seconds = totalSeconds - (minutes * 60);
		
		string time = string.Format("{0:0}:{1:00}", minutes, seconds); 
 
		GetComponent<TextMesh>().text = time;
		
		if(timeRemaining <= 0 && !squidFlick.DebugAIOnlyPlaying) {
			squidFlick.TimeUp();
		}
		
		if(squidFlick.winningTeam != -1) {
			renderer.enabled = false;
		}
		
		if(totalSeconds <= 5) {
			// Blinks twice a second, visible for the first 0.25 s of each half second.
			renderer.enabled = (Time.time % 0.50f) < 0.25f;

			// Fires once per change of whole second, passing seconds minus one, so it receives 4
			// down to -1.
			if(totalSeconds != lastFrameTime) {
				squidFlick.PlayCountdownEnd(totalSeconds-1);
			}
		}
		
		lastFrameTime = totalSeconds;
	}
}
