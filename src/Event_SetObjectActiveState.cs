/*
 * Cutscene event that activates or deactivates this GameObject or a given one. A null override
 * object is ignored.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Set Object Active State")]
[CutsceneEventOverrideName("Set Object Active State")]

[Serializable]
public class Event_SetObjectActiveState : CutsceneEvent
{
	public Event_SetObjectActiveState ()
	{
	}

	public void SetState (bool state)
	{
		this.gameObject.active = state;
	}

	public void SetState (GameObject overrideObject, bool state)
	{
        if (overrideObject)
        overrideObject.active = state;
	}

}
