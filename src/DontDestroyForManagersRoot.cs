/*
 * Keeps one instance alive across scene loads. The first Awake claims main and marks its object
 * persistent, and any later copy destroys its own object.
 */
using System;
using UnityEngine;

public class DontDestroyForManagersRoot : MonoBehaviour
{
	public static DontDestroyForManagersRoot main;

	private void Awake()
	{
		if (DontDestroyForManagersRoot.main != null && DontDestroyForManagersRoot.main != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			UnityEngine.Object.Destroy(this);
			return;
		}
		DontDestroyForManagersRoot.main = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
