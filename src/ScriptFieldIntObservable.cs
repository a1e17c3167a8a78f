using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Points at an int preference or counter held in a field of a component (a BBAchievments
/// counter, for example).
/// f is the value of the field named fieldName on script, or null when either is unset or the
/// field holds no PlayerPreferenceInt.
/// </summary>
[Serializable]
public class ScriptFieldIntObservable
{
	public MonoBehaviour script;
	public string fieldName;

	public PlayerPreferenceInt f
	{
		get
		{
			if (script == null || string.IsNullOrEmpty(fieldName))
				return null;
			FieldInfo fi = script.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return fi == null ? null : fi.GetValue(script) as PlayerPreferenceInt;
		}
	}
}
