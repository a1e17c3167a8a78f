/*
 * Cutscene event that adds a vector to the Rigidbody's current linear velocity. Without a
 * Rigidbody the call does nothing.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Add Velocity")]
[CutsceneEventOverrideName("Add Velocity")]

[Serializable]
public class Event_AddVelocity : CutsceneEvent
{
	public Event_AddVelocity ()
	{
	}

	public void AddVelocity (Vector3 velocity)
	{
        if (this.GetComponent<Rigidbody>())
		{
			this.GetComponent<Rigidbody>().velocity = this.GetComponent<Rigidbody>().velocity + velocity;
		}
	
    }

}
