/*
 * Takes damage from incoming rigidbodies equal to their speed times mass, fades the object toward
 * pure red as health drops, and destroys it once health goes below zero.
 */
using UnityEngine;

public class Destructable : ObjectAbilityBase 
{
	public float Health;
	public GameObject DestroyedParticleEmitter; 
	
	private float startHealth;
	
	void Start() {
		startHealth = Health;
	}
	
	void OnCollisionEnter (Collision collision) {
		// A wall or floor without a rigidbody does no damage.
		if (collision.collider.rigidbody == null) return;
		float velocity = collision.collider.rigidbody.velocity.magnitude;
		float force = velocity * collision.collider.rigidbody.mass;
		
		Health -= force;
		
		// Green and blue follow the health fraction: 25 of 100 left gives 0.25, and negative
		// health clamps to 0.
		float alpha = Mathf.Max(0,Health/startHealth);
		renderer.material.color = new Color(renderer.material.color.r, alpha, alpha);
		
		if(Health < 0)
		{
			if(DestroyedParticleEmitter != null)
				Instantiate(DestroyedParticleEmitter, transform.position, Quaternion.identity);
			
			// Needs a BallInfo on this same object.
			gameObject.GetComponent<BallInfo>().DestroyObjectAfterSeconds(0);
		}
	}
}
