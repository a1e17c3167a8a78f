using System;
using UnityEngine;

/// <summary>
/// A length1 x length2 grid of ints kept in PlayerPrefs, one key per cell (key + i + "_" + j).
/// onchange gives both indices and the new value of any cell that changes.
/// </summary>
[Serializable]
public class PlayerPreferenceArray2DInt
{
	public string key;
	public int defaultValue;
	public int length1;
	public int length2;

	[field: NonSerialized]
	public event Action<int, int, int> onchange;

	public PlayerPreferenceArray2DInt()
	{
	}

	public PlayerPreferenceArray2DInt(string key, int length1, int length2, int defaultValue)
	{
		this.key = key;
		this.length1 = length1;
		this.length2 = length2;
		this.defaultValue = defaultValue;
	}

	public int this[int index1, int index2]
	{
		get { return PlayerPrefs.GetInt(key + index1 + "_" + index2, defaultValue); }
		set
		{
			if (value == this[index1, index2])
				return;
			PlayerPrefs.SetInt(key + index1 + "_" + index2, value);
			PlayerPreferenceInt.toSave();
			if (onchange != null)
				onchange(index1, index2, value);
		}
	}
}
