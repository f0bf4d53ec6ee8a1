/*
 * Pulls balls that are inside this object's trigger toward its centre on every physics step, with
 * an optional kill zone at the centre and an optional cone that limits which sides attract. The
 * trigger callbacks keep the list of balls currently inside, and FixedUpdate reads it each step,
 * using Force while turned on and OffForce while off.
 */
using UnityEngine;
using System.Collections.Generic;

public class Attractor : ObjectAbilityBase {

	List<BallInfo>			Colliders;
	
	public float				Force;
	public float				OffForce;
	public float				MaxNormalizedForce;
	public bool					LimitAttraction;
	public Vector3				AttractDirection;
	public float				AttractSize;
	
	public bool			KillIfHit;
	public float			KillSize;

	void Start () {
		Colliders = new List<BallInfo>();
		animation.Play();
	}
	
	void FixedUpdate() {
		// When off with no OffForce, nothing runs at all, including the kill check.
		if(!TurnedOn && OffForce == 0) {
			return;
		}
		
		// Iterating a copy lets null entries be removed from Colliders inside the loop.
		List<BallInfo> copy = new List<BallInfo>(Colliders);
		
		foreach(BallInfo ball in copy) {
			if(ball == null) {
				Colliders.Remove(ball);
				continue;
			}
			Vector3 vector = transform.position - ball.transform.position;				
			float distance = vector.magnitude;
			
			if(KillIfHit && distance <= KillSize) {
				ball.DestroyObjectAfterSeconds(0);
				continue;
			}
			
			if(LimitAttraction) {
				// Measures the angle from AttractDirection to the direction from this centre out
				// to the ball; balls more than AttractSize degrees away are skipped.
				float angle = Vector3.Angle(-vector, AttractDirection);
				if(angle > AttractSize) {
					continue;
				}
			}
			
			float f = TurnedOn ? Force : OffForce;
			
			float r = (collider as SphereCollider).radius;
			float scale = transform.localScale.x;
			float sized_radius = r * scale;
			// Example: sphere radius 2 at scale 3 gives 6; a ball 1.5 away gives 1 - 0.25 = 0.75,
			// then clamped to 0..MaxNormalizedForce, so balls at or past the edge get 0.
			float normalized = 1.0f - (distance / sized_radius);
			normalized = Mathf.Clamp(normalized, 0, MaxNormalizedForce);
			
			Vector3 force = vector * normalized * f * 0.005f;
			
			ball.rigidbody.AddForce(force);
		}
	}

	void OnTriggerEnter (Collider other) {
		BallInfo ball = other.GetComponent<BallInfo>();
		if(ball != null) {
			if(Colliders.Contains(ball))
				return;
			Colliders.Add(ball);
		}
	}
	
	void OnTriggerExit (Collider other) {
		BallInfo ball = other.GetComponent<BallInfo>();
		if(ball != null) {
			if(!Colliders.Contains(ball))
				return;
			Colliders.Remove(ball);
		}
	}
}
