using System;
using UnityEngine;

/// <summary>
/// length bools kept in PlayerPrefs, one key per index (key + index), as the int 1 or 0.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayBool
{
	public string key;
	public bool defaultValue;
	public int length;

	[field: NonSerialized]
	public event Action<int, bool> onchange;

	public PlayerPreferenceArrayBool()
	{
	}

	public PlayerPreferenceArrayBool(string key, int length, bool defaultValue)
	{
		this.key = key;
		this.length = length;
		this.defaultValue = defaultValue;
	}

	public bool this[int index]
	{
		get { return PlayerPrefs.GetInt(key + index, defaultValue ? 1 : 0) != 0; }
		set
		{
			if (value == this[index])
				return;
			PlayerPrefs.SetInt(key + index, value ? 1 : 0);
			PlayerPreferenceInt.toSave();
			if (onchange != null)
				onchange(index, value);
		}
	}
}
