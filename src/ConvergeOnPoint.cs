/*
 * Each LateUpdate pulls every particle of the attached emitter toward target, an offset from the
 * object's position. Particles within one unit lose all energy, and a positive spinSpeed adds a
 * swirl around the vertical axis. Low quality deactivates the emitter's object at start.
 */
using UnityEngine;

public class ConvergeOnPoint : MonoBehaviour
{
	public Vector3 target;
	public float spinSpeed;
	public float theSpeed = 1f;
	
	private Vector3? lastTarget = null;
	
	void Start ()
	{
		if(QualityHelper.IsLowQuality())
			particleEmitter.gameObject.active = false;
	}
			
	// Update is called once per frame
	void LateUpdate ()
	{
		var worldTarget = target;
		worldTarget += transform.position; 
		
		var particles = particleEmitter.particles;
		
		// Use the particles array
		for (int i = 0; i < particles.Length; i++) 
		{
			var theDistance = (particles[i].position - worldTarget).magnitude;
			
			if (theDistance < 1f)
			{
				particles[i].energy = 0f;
			}
			
			if (spinSpeed > 0f)
			{
				Vector3 perp = Vector3.Cross(worldTarget - particles[i].position, Vector3.up);
				perp.Normalize();
       
				particles[i].position += (perp*spinSpeed * Time.deltaTime);
				
				particles[i].position = Vector3.Lerp(particles[i].position, worldTarget, Time.deltaTime * theSpeed);
			}
			else
			{
				// Each particle moves at most deltaTime * theSpeed * 50 per frame; for example,
				// theSpeed 1 at 60 fps moves about 0.83 units.
				particles[i].position = Vector3.MoveTowards(particles[i].position, worldTarget, 
					Time.deltaTime * theSpeed * 50);		
			}
		}
		
		// Apply the particle changes to the particle emitter
		particleEmitter.particles = particles;
	}
}
