/*
 * Holds objects that enter its trigger in place. On entry their rigidbody stops, stops rotating
 * and gets a huge mass, and each LateUpdate zeroes their velocity again, dropping destroyed ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sticky : MonoBehaviour
{
	private List<GameObject> stuckList;
	
	// Use this for initialization
	void Start ()
	{
		stuckList = new List<GameObject>();
	}
	
	void LateUpdate ()
	{
		// Iterating a copy lets entries be removed from stuckList inside the loop.
		var copylist = new List<GameObject>(stuckList);
		foreach (var item in copylist)
		{
			if (item == null)
			{
				stuckList.Remove(item);
				continue;
			}
			
			item.rigidbody.velocity = Vector3.zero;
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		stuckList.Add(other.gameObject);
		other.gameObject.rigidbody.velocity = Vector3.zero;
		other.gameObject.rigidbody.freezeRotation = true;
		other.gameObject.rigidbody.mass = 100000f; //will make all balls stick
	}	
}
