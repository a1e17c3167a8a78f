using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Points at a preference of type T held in a field of a component.
/// f is the value of the field named fieldName on script, or null when either is unset or the
/// field holds no T.
/// </summary>
[Serializable]
public class ScriptField<T> where T : class
{
	public MonoBehaviour script;
	public string fieldName;

	public T f
	{
		get
		{
			if (script == null || string.IsNullOrEmpty(fieldName))
				return null;
			FieldInfo fi = script.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return fi == null ? null : fi.GetValue(script) as T;
		}
	}
}
