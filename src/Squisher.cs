/*
 * Plays a short squash-and-stretch on a game object after a hard hit. OnCollisionEnter picks the
 * local axis nearest the contact normal, builds a 0.2-second curve and records the start time;
 * Update, which the owner calls each frame, squashes that axis and widens the other two until the
 * curve ends. A non-null direction marks a running animation and blocks new ones until it ends or
 * StopResizing clears it. The same hit also plays audio, slows large and medium balls against
 * static objects and adds spin.
 */
using UnityEngine;

public class Squisher
{
	private AnimationCurve			curve;
	public Vector3? 				direction;
	private float					startTime;
	/// <summary>
	/// 0 squashes x, 1 squashes z, 2 squashes y.
	/// </summary>
	private int						scaleAxis;
	
	private Vector3					originalScale;

	private GameObject				parent;

	public Squisher(GameObject parent)
	{
		this.parent = parent;
	}

	public void OnCollisionEnter(Collision collision)
	{
		if(direction != null)
			return;
		
		if(parent.rigidbody != null) {
			float velocity = parent.rigidbody.velocity.magnitude;
			// With a rigidbody, hits below speed 50 start nothing.
			if(velocity < 50) {
				direction = null;
				return;
			}
		}
		
		// Only the first contact is used, since the loop returns after one pass.
		foreach (ContactPoint contact in collision.contacts) {
			direction = contact.normal;
			direction.Value.Normalize();

			Vector3 forward = parent.transform.forward;
			Vector3 worldUp = -parent.transform.up;
			
			// Angles are folded into 0 to 90 so a normal along either side of an axis matches it.
			// Later checks win, so up beats forward beats right, and if no angle is under 45
			// degrees scaleAxis keeps its last value.
			float rightAngle = Mathf.Abs(Vector3.Angle(parent.transform.right, direction.Value));
			if(rightAngle > 90)
				rightAngle = 180-rightAngle;

			if(rightAngle < 45) {
				scaleAxis = 0;
			}
			
			float forwardAngle = Mathf.Abs(Vector3.Angle(forward, direction.Value));
			if(forwardAngle > 90)
				forwardAngle = 180-forwardAngle;
			if(forwardAngle < 45) {
				scaleAxis = 1;
			}
			
			float upAngle = Mathf.Abs(Vector3.Angle(worldUp, direction.Value));
			if(upAngle > 90)
				upAngle = 180-upAngle;
			if(upAngle < 45) {
				scaleAxis = 2;
			}
			
			float maxMag = 1000;
			// Example: impact force 300 gives 0.3, so the axis shrinks to 0.7 at 0.1 s and returns
			// to 1 at 0.2 s; forces under 20 use 0.02 and over 500 use 0.5.
			float targetScale = Mathf.Clamp(collision.impactForceSum.magnitude / maxMag, 0.02f, 0.50f);
			float scaleX = 1.0f - targetScale;
			
			// Taken at the hit, which new hits can't interrupt while an animation runs.
			originalScale = parent.transform.localScale;
			
			curve = new AnimationCurve();
			curve.AddKey(0.0f, 1.0f);
			curve.AddKey(0.1f, scaleX);
			curve.AddKey(0.2f, 1.0f);
			
			startTime = Time.time;
			
			bool otherIsStatic = contact.otherCollider.gameObject.isStatic;
			
			BallInfo info = parent.GetComponent<BallInfo>();
			// The Bouncer tag only changes the audio for hits on non-static objects.
			bool isBouncer = contact.otherCollider.tag == "Bouncer";
			if(info != null) {
				if(otherIsStatic) {
					float largeMod = 0.5f;
					float mediumMod = 0.75f;
					if(info.ballType == BallType.LargeGuy) {
						parent.rigidbody.velocity*=largeMod;
						parent.rigidbody.angularVelocity*=largeMod;
					} else if(info.ballType == BallType.MediumGuy) {
						parent.rigidbody.velocity*=mediumMod;
						parent.rigidbody.angularVelocity*=mediumMod;
					}

					info.PlayAudio(true, false, targetScale*2);
				} else {
					info.PlayAudio(false, isBouncer, targetScale*2);
				}
			}
			
			if(parent.rigidbody != null) {
				Vector3 normVel = parent.rigidbody.velocity;
				normVel.Normalize();
				
				// Spins about an axis perpendicular to the velocity and the downward direction,
				// growing with speed.
				Vector3 torque = Vector3.Cross(normVel, -Vector3.up) * 1.5f * parent.rigidbody.velocity.magnitude;
				parent.transform.rigidbody.AddTorque(torque, ForceMode.Acceleration);
			}
			
			return;
		}
	}

	public void StopResizing() 
	{
		direction = null;
	}
	
	public void Update()
	{
		if(direction != null)
		{
			float dt = Time.time - startTime;
			float scale = curve.Evaluate(dt);
			// Example: at curve value 0.7 the squashed axis is 0.7 of its original size and the
			// other two are 1.15.
			float x = scaleAxis == 0 ? originalScale.x * scale : originalScale.x * (1 + (1 - scale) * 0.5f);
			float y = scaleAxis == 2 ? originalScale.y * scale : originalScale.y * (1 + (1 - scale) * 0.5f);
			float z = scaleAxis == 1 ? originalScale.z * scale : originalScale.z * (1 + (1 - scale) * 0.5f);
			
			parent.transform.localScale = new Vector3(x, y, z);
			
			// Stops once the elapsed time passes the last key, at 0.2 s.
			if(dt > curve.keys[curve.keys.Length-1].time)
			{
				direction = null;
			}
		}
	}
}
