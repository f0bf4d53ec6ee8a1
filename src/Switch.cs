using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switch toggles every object in ActivatedObjects, at most once per timeBetweenSwitches seconds.
/// </summary>
public class Switch : ObjectAbilityBase
{
	public List<ObjectAbilityBase> ActivatedObjects;
	private float nextSwitchTime = 0;
	public float timeBetweenSwitches;
	
	public List<GameObject> Cables;
	
	public Material onMaterial;
	public Material offMaterial;
	
	// Use this for initialization
	void Start ()
	{
		// Targets start in the switch's own state.
		foreach (var item in ActivatedObjects)
		{
			if (item != null)
			{
				item.TurnedOn = this.TurnedOn;		
			}
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{
		FlipSwitch();
	}
	
	void OnTriggerEnter (Collider other)
	{
		FlipSwitch();
	}
	
	public void FlipSwitch ()
	{
		// Both collisions and triggers call this, so the cooldown stops one touch from flipping
		// twice.
		if (Time.time < nextSwitchTime) return;
		
		nextSwitchTime = Time.time + timeBetweenSwitches;
		
		// The switch state flips once, and every target takes it.
		TurnedOn = !TurnedOn;
		foreach (var item in ActivatedObjects)
		{
			// A null entry is skipped.
			if (item == null) continue;
			
			item.TurnedOn = TurnedOn;			
			
			item.TurnOn(TurnedOn);
		}
		
		foreach (var cable in Cables)
		{
			if (cable.animation != null)
				cable.animation.Play();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// a switch with a single target mirrors that target's state
		if (ActivatedObjects.Count == 1 && ActivatedObjects[0] != null)
			TurnedOn = ActivatedObjects[0].TurnedOn;
		
		// Material is reassigned every frame to show the current state.
		if (TurnedOn)
		{
			gameObject.renderer.material = onMaterial;
		}
		else
		{
			gameObject.renderer.material = offMaterial;
		}
	}
}
