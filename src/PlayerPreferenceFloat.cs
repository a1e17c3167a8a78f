/*
 * A write that changes the float stores it, flags a save through PlayerPreferenceInt.toSave, then
 * raises onchange. Reads fall back to defaultValue when key is absent.
 */
using System;
using UnityEngine;

/// <summary>
/// A float kept in PlayerPrefs under key.
/// </summary>
[Serializable]
public class PlayerPreferenceFloat
{
	public string key;
	public float defaultValue;

	[field: NonSerialized]
	public event Action<float> onchange;

	public PlayerPreferenceFloat()
	{
	}

	public PlayerPreferenceFloat(string key, float defaultValue)
	{
		this.key = key;
		this.defaultValue = defaultValue;
	}

	public float val
	{
		get { return PlayerPrefs.GetFloat(key, defaultValue); }
		set
		{
			// This is exact float equality, so any different value, however close, counts as a
			// change.
			if (value == val)
				return;
			PlayerPrefs.SetFloat(key, value);
			PlayerPreferenceInt.toSave();
			if (onchange != null)
				onchange(value);
		}
	}
}
