/*
 * Cutscene event that adds a vector to the object's Rigidbody angular velocity. It does nothing if
 * there is no Rigidbody.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Add Torque")]
[CutsceneEventOverrideName("Add Torque")]

[Serializable]
public class Event_AddTorque : CutsceneEvent
{
	public Event_AddTorque ()
	{
	}

	public void AddTorque (Vector3 torque)
	{
		if (this.GetComponent<Rigidbody>())
		{
			this.GetComponent<Rigidbody>().angularVelocity = this.GetComponent<Rigidbody>().angularVelocity + torque;
		}
    }

}
