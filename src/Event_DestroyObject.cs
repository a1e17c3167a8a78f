/*
 * Cutscene event that destroys this component's GameObject, optionally sparing its children.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Destroy Object")]
[CutsceneEventOverrideName("Destroy Object")]

[Serializable]
public class Event_DestroyObject : CutsceneEvent
{
	public Event_DestroyObject ()
	{
	}

	public void DestroyObject (bool keepChildren)
	{
		if (keepChildren)
        {
        // The children are detached first, so they survive the destroy as root objects.
        this.transform.DetachChildren();
        }
        
		Destroy(this.gameObject);
	}

}
