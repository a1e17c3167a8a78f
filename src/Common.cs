/*
 * Static helpers shared across the game. They cover mouse picking by a raycast from a camera,
 * counters and flags stored in PlayerPrefs, zero-padded number and time formatting, enum parsing
 * and sorting, and in-place or copying shuffles for arrays and lists. The three picking methods
 * share the same ray test but differ in their gates and their result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Common
{
	/// <summary>
	/// Returns the collider's object hit under the mouse only in the frame Fire1 is released. It
	/// returns null if the camera's object is inactive in the hierarchy, the cursor is outside the
	/// camera's viewport, or the ray hits nothing.
	/// </summary>
	public static GameObject GetClickedItem(Camera camera)
	{
		if (!Input.GetButtonUp("Fire1"))
		{
			return null;
		}
		if (!camera.gameObject.activeInHierarchy)
		{
			return null;
		}
		Vector3 mousePosition = Input.mousePosition;
		if (!camera.pixelRect.Contains(mousePosition))
		{
			return null;
		}
		Ray ray = camera.ScreenPointToRay(mousePosition);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit))
		{
			return raycastHit.collider.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Same ray test with no button check, so it reports whatever lies under the cursor every
	/// frame.
	/// </summary>
	public static GameObject GetClickedItemOnMouse(Camera camera)
	{
		Vector3 mousePosition = Input.mousePosition;
		if (!camera.pixelRect.Contains(mousePosition))
		{
			return null;
		}
		Ray ray = camera.ScreenPointToRay(mousePosition);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit))
		{
			return raycastHit.collider.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Returns the top of the hit object's hierarchy rather than the collider's own object. It
	/// checks only the camera object's own active flag, not its parents'.
	/// </summary>
	public static GameObject GetClickedItemRoot(Camera camera)
	{
		if (!Input.GetButtonUp("Fire1"))
		{
			return null;
		}
		if (!camera.gameObject.active)
		{
			return null;
		}
		Vector3 mousePosition = Input.mousePosition;
		if (!camera.pixelRect.Contains(mousePosition))
		{
			return null;
		}
		Ray ray = camera.ScreenPointToRay(mousePosition);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit))
		{
			return raycastHit.transform.root.gameObject;
		}
		return null;
	}

	public static int getSentBubbleBlast()
	{
		return PlayerPrefs.GetInt("sentBubbleBLast", 0);
	}

	private static void setSentBubbleBlast(int num)
	{
		PlayerPrefs.SetInt("sentBubbleBLast", num);
	}

	public static void addSentBubbleBlast(int num)
	{
		// Read-add-write on the stored total; e.g. stored 10 and num 3 stores 13.
		Common.setSentBubbleBlast(Common.getSentBubbleBlast() + num);
	}

	/// <summary>
	/// True until setFirstLaunch stores 1 under the same key.
	/// </summary>
	public static bool firstLaunch()
	{
		return PlayerPrefs.GetInt("firstlaunch", 0) == 0;
	}

	public static void setFirstLaunch()
	{
		PlayerPrefs.SetInt("firstlaunch", 1);
	}

	/// <summary>
	/// Pads on the left with zeros to two digits: 7 gives "07", 42 gives "42", and anything above
	/// 99 is returned unpadded.
	/// </summary>
	public static string int2String00(int num)
	{
		if (num > 99)
		{
			return num.ToString();
		}
		string text = "00";
		string text2 = num + string.Empty;
		return text.Substring(0, text.Length - text2.Length) + text2;
	}

	public static string int2String000(int num)
	{
		if (num > 999)
		{
			return num.ToString();
		}
		string text = "000";
		string text2 = num + string.Empty;
		return text.Substring(0, text.Length - text2.Length) + text2;
	}

	public static string int2String0000(int num)
	{
		if (num > 9999)
		{
			return num.ToString();
		}
		string text = "0000";
		string text2 = num + string.Empty;
		return text.Substring(0, text.Length - text2.Length) + text2;
	}

	/// <summary>
	/// Returns the same list so calls can be chained.
	/// </summary>
	public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB)
	{
		T t = list[indexA];
		list[indexA] = list[indexB];
		list[indexB] = t;
		return list;
	}

	/// <summary>
	/// Works in whole hundredths of a second, truncated. For example, 125.678 gives 12567, which is
	/// 2 minutes, 5 seconds and 67 hundredths, so "02:05.67". The milliseconds option actually
	/// shows hundredths.
	/// </summary>
	public static string FormatSeconds(float elapsed, bool withMilisec)
	{
		int num = (int)(elapsed * 100f);
		int num2 = num / 6000;
		int num3 = num % 6000 / 100;
		int num4 = num % 100;
		if (withMilisec)
		{
			return string.Format("{0:00}:{1:00}.{2:00}", num2, num3, num4);
		}
		return string.Format("{0:00}:{1:00}", num2, num3);
	}

	public static T ToEnum<T>(this string value, bool ignoreCase = true)
	{
		// Enum.Parse throws when the string names no member of T.
		return (T)((object)Enum.Parse(typeof(T), value, ignoreCase));
	}

	/// <summary>
	/// Orders the enum's values by their name text, not by their numeric values.
	/// </summary>
	public static IOrderedEnumerable<TEnum> Sort<TEnum>()
	{
		TEnum[] values = (TEnum[])Enum.GetValues(typeof(TEnum));
		return values.OrderBy(new Func<TEnum, string>(Common.EnumToString<TEnum>));
	}

	/// <summary>
	/// Fisher-Yates shuffle: Random.Range with ints excludes the upper bound, so each slot swaps
	/// with itself or a later slot.
	/// </summary>
	public static void shuffleMe<T>(this T[] tab)
	{
		for (int i = 0; i < tab.Length; i++)
		{
			int num = UnityEngine.Random.Range(i, tab.Length);
			T t = tab[i];
			tab[i] = tab[num];
			tab[num] = t;
		}
	}

	public static void shuffleMe<T>(this List<T> tab)
	{
		for (int i = 0; i < tab.Count; i++)
		{
			int index = UnityEngine.Random.Range(i, tab.Count);
			T value = tab[i];
			tab[i] = tab[index];
			tab[index] = value;
		}
	}

	/// <summary>
	/// Shuffles a shallow copy and leaves the source array untouched.
	/// </summary>
	public static T[] shuffleClone<T>(this T[] tab)
	{
		T[] array = new List<T>(tab).ToArray();
		array.shuffleMe<T>();
		return array;
	}

	public static T[] CloneMe<T>(this T[] tab)
	{
		T[] array = new List<T>(tab).ToArray();
		return array;
	}

	private static string EnumToString<TEnum>(TEnum value)
	{
		return value.ToString();
	}
}
