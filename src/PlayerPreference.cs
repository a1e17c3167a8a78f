using System;

/// <summary>
/// The int preference that the managers' inspectors hold (coins, counters).
/// </summary>
[Serializable]
public class PlayerPreference : PlayerPreferenceInt
{
	public PlayerPreference()
	{
	}

	public PlayerPreference(string key, int defaultValue) : base(key, defaultValue)
	{
	}
}
