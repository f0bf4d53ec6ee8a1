/*
 * Trigger that hands any entering ball to its KilledByDestroyer handler; colliders without
 * BallInfo are ignored.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
	void OnTriggerEnter(Collider other) {
		
		BallInfo info = other.gameObject.GetComponent<BallInfo>();
		
		if(info == null) {
			return;
		}
		
		info.KilledByDestroyer();
	}
}
