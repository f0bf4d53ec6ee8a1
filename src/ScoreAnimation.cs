/*
 * A score marker that scales 20, then 80, then 20 over 0.75 s. It spins during the first 0.25 s,
 * then flies toward the point given to SetDestination, and hides once SquidFlick shows the end
 * game. SetDestination is expected before Start, which applies the orientation it stored.
 */
using UnityEngine;

public class ScoreAnimation : MonoBehaviour {
	AnimationCurve animationCurve;
	float startTime;
	
	const float enlargeTime = 0.25f;
	/// <summary>
	/// ScoreScript uses endTime to delay showing each point until its animation ends.
	/// </summary>
	public const float endTime = 0.75f;
	
	Vector3 destination;
	Vector3 distance;
	
	Quaternion orientation;
	
	SquidFlick squidFlick;
	
	// Use this for initialization
	void Start () {
	    squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
		startTime = Time.time;
		
		//at 0, the width should be 20
		//at 0.25, width should be 80
		//at 0.75, width should be 20
		
		animationCurve = new AnimationCurve();
		animationCurve.AddKey(0, 20);
		animationCurve.AddKey(enlargeTime, 80);
		animationCurve.AddKey(endTime, 20);
		transform.rotation = orientation;
	}
	
	// Update is called once per frame
	void Update () {
	    if(squidFlick.ShowEndGame) {
			renderer.enabled = false;
		}
		
		float timeSince = Time.time - startTime;
	    // The width is interpolated between keys, so at 0.5 s it lies between 80 and 20.
	    float width = animationCurve.Evaluate(timeSince);
		transform.localScale = new Vector3(width, width, width);
		
		if(timeSince > enlargeTime) {
			// The speed is twice the distance measured in SetDestination per second, so the flight
			// takes about half a second.
			transform.position = Vector3.MoveTowards(transform.position, destination, Time.deltaTime * distance.magnitude * 2f);
		} else {
			transform.rotation *= Quaternion.Euler(0, 0, Time.deltaTime * 500);
		}
	}
	
	public void SetDestination(Vector3 dest, Quaternion orientation) {
		destination = dest;
		// The height is fixed at 200 whatever dest.y is.
		destination.y = 200;
		this.orientation = orientation;
		distance = destination - transform.position;
	}
}
