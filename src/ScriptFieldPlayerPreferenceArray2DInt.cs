using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Points at a PlayerPreferenceArray2DInt held in a field of a component.
/// f is the value of the field named fieldName on script, or null when either is unset or the
/// field holds no PlayerPreferenceArray2DInt.
/// </summary>
[Serializable]
public class ScriptFieldPlayerPreferenceArray2DInt
{
	public MonoBehaviour script;
	public string fieldName;

	public PlayerPreferenceArray2DInt f
	{
		get
		{
			if (script == null || string.IsNullOrEmpty(fieldName))
				return null;
			FieldInfo fi = script.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return fi == null ? null : fi.GetValue(script) as PlayerPreferenceArray2DInt;
		}
	}
}
