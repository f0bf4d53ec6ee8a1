/*
 * Trigger volume that marks balls as inside the main area while they overlap it. Colliders lists
 * what is currently inside, so repeated enters and exits of untracked colliders are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxTrigger : MonoBehaviour {

public List<Collider> Colliders = new List<Collider> ();
	
// Use this for initialization
void Start () {
	}
	
void OnTriggerEnter(Collider other){
		
		if (Colliders.Contains (other))
		    {
			    return;
		    }
		
		BallInfo ballInfo = other.GetComponent<BallInfo>();
		if (ballInfo != null)
				{
				ballInfo.InMainArea = true;
				}	
		
		Colliders.Add (other);
}

void OnTriggerExit(Collider other){

		if (!Colliders.Contains (other))
		    {
			    return;
		    }
		
		
		BallInfo ballInfo = other.GetComponent<BallInfo>();

		if (ballInfo != null)
				{
				ballInfo.InMainArea = false;
				// Clears the flag before notifying the ball that it left.
				ballInfo.LeftMainArea ();
				}
				
		Colliders.Remove (other);



}

	// Update is called once per frame
	void Update () {
	
	}

}
