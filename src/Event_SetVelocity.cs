/*
 * Cutscene event that overwrites the Rigidbody's linear velocity, whole or per axis. The other
 * axes are left as they are.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Set Velocity")]
[CutsceneEventOverrideName("Set Velocity")]

[Serializable]
public class Event_SetVelocity : CutsceneEvent
{
	public Event_SetVelocity ()
	{
	}

	public void SetVelocity(Vector3 velocity)
	{
		if (this.GetComponent<Rigidbody>())
		{
			this.GetComponent<Rigidbody>().velocity = velocity;
		}
    }

	public void SetVelocityX(float value)
	{
		if (this.GetComponent<Rigidbody>())
		{
			// The velocity is copied, edited and assigned back. For example, SetVelocityY(5) on
			// (1,0,2) gives (1,5,2).
			Vector3 v = this.GetComponent<Rigidbody>().velocity;
			v.x = value;
			this.GetComponent<Rigidbody>().velocity = v;
		}
    }

	public void SetVelocityY(float value)
	{
		if (this.GetComponent<Rigidbody>())
		{
			Vector3 v = this.GetComponent<Rigidbody>().velocity;
			v.y = value;
			this.GetComponent<Rigidbody>().velocity = v;
		}
    }

	public void SetVelocityZ(float value)
	{
		if (this.GetComponent<Rigidbody>())
		{
			Vector3 v = this.GetComponent<Rigidbody>().velocity;
			v.z = value;
			this.GetComponent<Rigidbody>().velocity = v;
		}
    }

}
