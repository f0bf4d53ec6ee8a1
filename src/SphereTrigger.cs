/*
 * A trigger area that tells each BallInfo entering or leaving whether it is in the area. On touch,
 * it activates the ability of the ball ballCreator currently holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SphereTrigger : MonoBehaviour {
	public BallCreator ballCreator;
	public List<Collider> Colliders = new List<Collider>();
	
	// Use this for initialization
	void Start () {
	}
	
	void FingerBegin(Touch evt) {
		ActivateAbility();
	}
	
	void OnTriggerEnter(Collider other) {
		// Colliders holds each collider once, so repeated enters do nothing. Exits act only on
		// listed colliders.
		if(Colliders.Contains(other)) {
			return;
		}
		
		BallInfo bi = other.GetComponent<BallInfo>();
		if(bi != null) {
			bi.SetInArea(true);
		}
		
		Colliders.Add(other);
	}
	
	public void ActivateAbility() {
		if(ballCreator == null || ballCreator.currentObject == null) {
			return;
		}
		// No ability is activated while waitingForLeave is set.
		if(ballCreator.waitingForLeave) {
			return;
		}
		BallInfo bi = ballCreator.currentObject.GetComponent<BallInfo>();
		if(bi == null) {
			return;
		}
		bi.ActivateAbility();
	}
	
	void OnTriggerExit(Collider other) {
		if(!Colliders.Contains(other)) {
			return;
		}
		
		BallInfo bi = other.GetComponent<BallInfo>();
		if(bi != null) {
			bi.SetInArea(false);
		}
		
		Colliders.Remove(other);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
