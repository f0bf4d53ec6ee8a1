/*
 * Blends the particle animator's size growth from its starting value to endGrowth over one
 * maxEnergy span after Start. Mathf.Lerp clamps, so the value holds at endGrowth afterwards.
 */
using UnityEngine;

public class SlowDownGrowth : MonoBehaviour
{
	private float startGrowth;
	public float endGrowth;
	private float lifeStart;
	
	void Start ()
	{
		startGrowth = particleEmitter.GetComponent<ParticleAnimator>().sizeGrow;
		lifeStart = Time.time;
	}
	
	void Update ()
	{
		float life = (Time.time - lifeStart) / particleEmitter.maxEnergy;
		
		float sizeGrow = Mathf.Lerp(startGrowth, endGrowth, life);
		
		particleEmitter.GetComponent<ParticleAnimator>().sizeGrow = sizeGrow;
		
	}
}
