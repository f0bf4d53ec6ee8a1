/*
 * Moves anything entering its trigger to the paired TeleportOut's position. It spawns short-lived
 * particle effects 100 units above both ends, swaps both ends to flash materials and plays the
 * teleport sound through the object tagged SquidFlick. Update restores the normal materials once
 * half a second has passed, and with no OtherEnd set, entries are ignored.
 */
using UnityEngine;

public class TeleportIn : ObjectAbilityBase
{
	public TeleportOut OtherEnd;
	
	public GameObject teleportInParticle;
	public GameObject teleportOutParticle;
	
	public Material teleportInFlashMaterial;
	public Material teleportInNormalMaterial;
	
	public Material teleportOutFlashMaterial;
	public Material teleportOutNormalMaterial;
	
	private float? changeBackTime = null;
	private SquidFlick squidFlick;
	
	// Use this for initialization
	void Start ()
	{
		// Start needs an object tagged SquidFlick with a SquidFlick component; OnTriggerEnter uses
		// it for audio.
		squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (OtherEnd == null) return;
		
		if (teleportInParticle != null)
		{
			var particleClone = (GameObject) GameObject.Instantiate(
				teleportInParticle, 
				other.transform.position + Vector3.up * 100f, 
				Quaternion.identity);
				
			// Each effect is destroyed after one second.
			Destroy(particleClone, 1f);
		}
		
		if (teleportOutParticle != null)
		{
			var particleClone = (GameObject) GameObject.Instantiate(
				teleportOutParticle, 
				OtherEnd.transform.position + Vector3.up * 100f, 
				Quaternion.identity);
				
			Destroy(particleClone, 1f);
		}
		
		renderer.material = teleportInFlashMaterial;
		OtherEnd.renderer.material = teleportOutFlashMaterial;
		
		changeBackTime = Time.time + 0.5f;
		
		other.transform.position = OtherEnd.transform.position;	
		
		squidFlick.PlayAudioTeleport();
	}
	
	void Update ()
	{
		if (changeBackTime.HasValue && Time.time > changeBackTime.Value)
		{
			renderer.material = teleportInNormalMaterial;
			OtherEnd.renderer.material = teleportOutNormalMaterial;
			changeBackTime = null;
		}
	}
}
