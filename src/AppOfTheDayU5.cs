using System;
using UnityEngine;

// The cross-promotion's app of the day: when the device reports one (its key is the app's store
// id), its picture goes to the listeners, and a click opens the app's store page.
public class AppOfTheDayU5 : MonoBehaviour
{
	private static AppOfTheDayU5 instance;

	public static AppOfTheDayU5 Instance
	{
		get {
			if (instance == null)
				instance = FindObjectOfType<AppOfTheDayU5>();
			return instance;
		}
	}

	public event Action<Texture> onloaded;

	string appKey;
	Texture texture;

	void Awake()
	{
		instance = this;
	}

	// A listener added after the picture arrived gets it at once.
	public void addOnLoaded(Action<Texture> listener)
	{
		onloaded += listener;
		if (texture != null)
			listener(texture);
	}

	public void AppOfTheDayReady(string key)
	{
		appKey = key;
		// The picture itself is not part of these scripts: a blank one, named after the app.
		Texture2D t = new Texture2D(1, 1);
		t.name = key;
		texture = t;
		if (onloaded != null)
			onloaded(texture);
	}

	public void Clicked()
	{
		if (string.IsNullOrEmpty(appKey))
			return;
		PluginScript.Instance.openItunes("market://details?id=" + appKey);
	}
}
