/*
 * Cutscene event that overwrites the Rigidbody's angular velocity, either whole or one axis at a
 * time. Every method does nothing without a Rigidbody.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Set Torque")]
[CutsceneEventOverrideName("Set Torque")]

[Serializable]
public class Event_SetTorque : CutsceneEvent
{
	public Event_SetTorque ()
	{
	}

	public void SetTorque(Vector3 torque)
	{
		if (this.GetComponent<Rigidbody>())
		{
			this.GetComponent<Rigidbody>().angularVelocity = torque;
		}
    }

	public void SetTorqueX(float value)
	{
		if (this.GetComponent<Rigidbody>())
		{
			// Vector3 is a struct, so the axis is changed on a copy and assigned back. Writing
			// angularVelocity.x directly would not compile.
			Vector3 v = this.GetComponent<Rigidbody>().angularVelocity;
			v.x = value;
			this.GetComponent<Rigidbody>().angularVelocity = v;
		}
    }

	public void SetTorqueY(float value)
	{
		if (this.GetComponent<Rigidbody>())
		{
			Vector3 v = this.GetComponent<Rigidbody>().angularVelocity;
			v.y = value;
			this.GetComponent<Rigidbody>().angularVelocity = v;
		}
    }

	public void SetTorqueZ(float value)
	{
		if (this.GetComponent<Rigidbody>())
		{
			Vector3 v = this.GetComponent<Rigidbody>().angularVelocity;
			v.z = value;
			this.GetComponent<Rigidbody>().angularVelocity = v;
		}
    }

}
