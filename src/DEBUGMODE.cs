using UnityEngine;

// Marks the plugin object while test ads or test purchases are on.
public class DEBUGMODE : MonoBehaviour
{
	void Awake()
	{
		Debug.LogWarning("DEBUGMODE: test ads or test purchases are on");
	}
}
