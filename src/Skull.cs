/*
 * Each frame, after other updates, only the yaw is kept, forcing pitch to 270 and roll to 0.
 */
using UnityEngine;

public class Skull : MonoBehaviour {
	void LateUpdate () {
		transform.rotation = Quaternion.Euler(270,transform.rotation.eulerAngles.y,0);
	}
}
