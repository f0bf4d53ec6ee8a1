/*
 * Switches a hinge joint's motor on and off: Start saves the motor's target velocity, and TurnOn
 * restores it or sets it to zero while keeping force and freeSpin.
 */
using UnityEngine;

public class Spinner : ObjectAbilityBase
{
	float targetVelocity;
	
	// Use this for initialization
	void Start ()
	{
		targetVelocity = hingeJoint.motor.targetVelocity;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public override void TurnOn (bool on)
	{
		if (on)
		{
			hingeJoint.motor = new JointMotor()
			{	
				force = hingeJoint.motor.force,
				targetVelocity = targetVelocity,
				freeSpin = hingeJoint.motor.freeSpin
			};
		}
		else
		{
			hingeJoint.motor = new JointMotor()
			{	
				force = hingeJoint.motor.force,
				targetVelocity = 0f,
				freeSpin = hingeJoint.motor.freeSpin
			};
		}
		
	}
}
