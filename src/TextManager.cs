using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's texts by key, in English, loaded on first use from Resources/texts.txt beside the
/// game's assembly ("key=value" per line; a value may hold %1s, replaced by the caller).
/// </summary>
public static class TextManager
{
	public static Dictionary<string, string> translate = load();

	static Dictionary<string, string> load()
	{
		var texts = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "texts.txt")))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
				texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return texts;
	}
}
