/*
 * Touch data holders; EndTouchInfo carries the final touch and whether it moved, and BallMoverNew
 * uses that to choose between a flick and a tap.
 */
using UnityEngine;

public class Finger
{
	public Touch touch;
	public bool moved;
	public System.Collections.ArrayList colliders = new System.Collections.ArrayList();
}

public class EndTouchInfo
{
	public Touch touch;
	public bool moved;
	
	public EndTouchInfo(Touch touch, bool moved)
	{
		this.touch = touch;
		this.moved = moved;
	}
}
