/*
 * Pushes each colliding rigidbody away along the first contact normal with an impulse of force
 * times 30, and optionally drives a Squisher that deforms this object on hits.
 */
using UnityEngine;

public class Bouncer : ObjectAbilityBase 
{
	public float	force;
	public bool		Squish;
	
	private Squisher	squisher;

	void Start () {
		if(Squish) {
			squisher = new Squisher(gameObject);
		}
	}
	
	void OnCollisionEnter (Collision collision) {
		Vector3 direction = collision.contacts[0].normal;
		
		collision.rigidbody.AddForce(-direction * force*30, ForceMode.Impulse);
		
		if(Squish) {
			squisher.OnCollisionEnter(collision);
		}
	}
	
	void Update()
	{
		if(Squish) {
			squisher.Update();
		}
	}
}
