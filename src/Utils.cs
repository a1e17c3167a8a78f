using System;
using System.Reflection;
using UnityEngine;

public static class Utils
{
	// The type of that full name in any loaded assembly, or null.
	public static Type GetTypeByName(string name)
	{
		foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type t = a.GetType(name);
			if (t != null)
				return t;
		}
		return null;
	}

	// The screen's diagonal in inches (0 when the density is unknown).
	static float diagonal
	{
		get {
			if (Screen.dpi <= 0f)
				return 0f;
			return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
		}
	}

	public static bool isTablet
	{
		get { return diagonal >= 7f; }
	}

	public static bool isBigTablet
	{
		get { return diagonal >= 9f; }
	}
}
