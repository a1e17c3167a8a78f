using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Points at a PlayerPreferenceBool held in a field of a component.
/// f is the value of the field named fieldName on script, or null when either is unset or the
/// field holds no PlayerPreferenceBool.
/// </summary>
[Serializable]
public class ScriptFieldPlayerPreferenceBool
{
	public MonoBehaviour script;
	public string fieldName;

	public PlayerPreferenceBool f
	{
		get
		{
			if (script == null || string.IsNullOrEmpty(fieldName))
				return null;
			FieldInfo fi = script.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return fi == null ? null : fi.GetValue(script) as PlayerPreferenceBool;
		}
	}
}
