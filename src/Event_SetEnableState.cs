/*
 * Cutscene event that switches the enabled flag of a Component, either the inspector-assigned one
 * or one passed in. SetVar finds a public property or field named enabled by reflection and writes
 * the value. A warning is logged when the component is missing or has no such member.
 */
using System;
using UnityEngine;
using System.Reflection;

[AddComponentMenu("Cutscene/Events/Set Component Enabled State")]
[CutsceneEventOverrideName("Set Component Enabled State")]

[Serializable]
public class Event_SetEnableState : CutsceneEvent
{
	public Component component;

	public Event_SetEnableState ()
	{
	}

	public void SetState (bool state)
	{
		if (!this.component)
		{
			Debug.Log("Warning: No component specified.");
			return;
		}
		
		if (!this.SetVar(this.component, "enabled", state))
        {
		Debug.Log("Warning: tried to set enabled state on a component without an enabled variable.");
        }
        
	}

	public void SetState (Component overrideComponent, bool state)
	{
		
		if (!overrideComponent)
		{
			Debug.Log("Warning: No component specified.");
			return;
		}
		
		if (!this.SetVar(overrideComponent, "enabled", state))
        {
		Debug.Log("Warning: tried to set enabled state on a component without an enabled variable.");
        }
        
	}
	
	[CutsceneEventExclude]
	public bool SetVar(Component c, string varName, object newValue)
	{
		var fi = c.GetType().GetField(varName);
		var pi = c.GetType().GetProperty(varName);
		if (pi != null)
		{
			pi.SetValue(c, newValue, null);
			return true;
		}
		else if (fi != null)
		{
			fi.SetValue(c, newValue);
			return true;
		}
		return false;
	}

}
