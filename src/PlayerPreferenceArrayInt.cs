using System;
using UnityEngine;

/// <summary>
/// length ints kept in PlayerPrefs, one key per index (key + index). onchange gives the index and
/// the new value of any element that changes.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayInt
{
	public string key;
	public int defaultValue;
	public int length;

	[field: NonSerialized]
	public event Action<int, int> onchange;
	[field: NonSerialized]
	private event Action changed;

	public PlayerPreferenceArrayInt()
	{
	}

	public PlayerPreferenceArrayInt(string key, int length, int defaultValue)
	{
		this.key = key;
		this.length = length;
		this.defaultValue = defaultValue;
	}

	public int this[int index]
	{
		get { return PlayerPrefs.GetInt(key + index, defaultValue); }
		set
		{
			if (value == this[index])
				return;
			PlayerPrefs.SetInt(key + index, value);
			PlayerPreferenceInt.toSave();
			if (onchange != null)
				onchange(index, value);
			if (changed != null)
				changed();
		}
	}

	public void addOnChange(Action a)
	{
		changed += a;
	}
}
