using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's statics (singletons, the device stand-in, the engine) are shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, and plays it with the example's commands.
public static class TestGame
{
	public static readonly List<string> Log = new List<string>();
	static bool hooked;

	// A fresh engine and device (with or without videos), no saved preferences, the example's scenes, scene 0
	// loaded and run for a while.
	public static void Start(float seconds = 4f, bool video = true)
	{
		if (!hooked)
			EngineHost.Logged += Log.Add;
		hooked = true;
		EngineHost.Reset();
		AndroidPlugin.Reset();
		AndroidPlugin.Adskit.SetNoVideo(!video);
		Log.Clear();
		Scenes.RegisterAll();
		EngineHost.SetScreen(1280, 720);
		EngineHost.LoadScene(0);
		Program.Run(seconds);
	}

	// A typed command of the example (click NAME, tap X Y, key escape, wait S, …), then the example's settle.
	public static void Do(string command)
	{
		Program.Command(command.Split(' '));
		Program.Run(0.6f);
	}

	public static string Page => UIServerNix.main != null ? UIServerNix.main._currentPage : null;
	public static string Scene => SceneManager.GetActiveScene().name;
}
