/*
 * Reads go to PlayerPrefs every time and fall back to defaultValue when key is absent. A write
 * that changes the value stores it, flags a save, then raises onchange before the addOnChange
 * listeners.
 */
using System;
using UnityEngine;

/// <summary>
/// A bool kept in PlayerPrefs under key, as the int 1 or 0.
/// </summary>
[Serializable]
public class PlayerPreferenceBool
{
	public string key;
	public bool defaultValue;

	[field: NonSerialized]
	public event Action<bool> onchange;
	[field: NonSerialized]
	private event Action changed;

	public PlayerPreferenceBool()
	{
	}

	public PlayerPreferenceBool(string key, bool defaultValue)
	{
		this.key = key;
		this.defaultValue = defaultValue;
	}

	public bool val
	{
		get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
		set
		{
			// Writing the value already held does nothing: no save flag and no events.
			if (value == val)
				return;
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			PlayerPreferenceInt.toSave();
			if (onchange != null)
				onchange(value);
			if (changed != null)
				changed();
		}
	}

	public void addOnChange(Action a)
	{
		changed += a;
	}
}
