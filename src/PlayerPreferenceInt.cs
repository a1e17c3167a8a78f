using System;
using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs under key. The value is read from PlayerPrefs on each access; a write
/// that changes it stores it, asks PluginScript to save PlayerPrefs this frame and raises onchange.
/// </summary>
[Serializable]
public class PlayerPreferenceInt
{
	public string key;
	public int defaultValue;

	[field: NonSerialized]
	public event Action<int> onchange;
	[field: NonSerialized]
	private event Action changed;

	public PlayerPreferenceInt()
	{
	}

	public PlayerPreferenceInt(string key, int defaultValue)
	{
		this.key = key;
		this.defaultValue = defaultValue;
	}

	public int val
	{
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		set
		{
			if (value == val)
				return;
			PlayerPrefs.SetInt(key, value);
			toSave();
			if (onchange != null)
				onchange(value);
			if (changed != null)
				changed();
		}
	}

	public int Get()
	{
		return val;
	}

	public void addObserver(Action<int> observer)
	{
		onchange += observer;
	}

	public void addOnChange(Action a)
	{
		changed += a;
	}

	// PluginScript.LateUpdate saves PlayerPrefs once a frame when this flag is set.
	internal static void toSave()
	{
		var plugin = PluginScript.Instance;
		if (plugin != null)
			plugin.toSavePlayerPrefs = true;
	}
}
