// Stand-in of the Unity engine (UnityEngine): EngineHost — not Unity API; the player's part, used by the example and the tests
// (run frames, register scenes and the build order, feed input and screen, reset everything).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static event Action<string> Logged;
		public static event Action<string> SceneLoaded;
		public static readonly List<string> GuiLabels = new List<string>();
		public static bool QuitRequested { get; internal set; }
		public static string PrefsPath = "PlayerPrefs.txt";

		// Destroys every object (kept ones too), clears scenes, time, input, IMGUI records and engine statics; PlayerPrefs emptied in memory.
		public static void Reset()
		{
			Runtime.Reset();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Random.Reset();
			PlayerPrefs.Reset();
			Physics.ResetStatics();
			Camera.ResetStatics();
			GUI.ResetStatics();
			GuiLabels.Clear();
			QuitRequested = false;
		}

		// Build index = order of registration. The builder runs at the load, as Unity reads a scene file: objects it creates
		// (and components it adds, fields it sets) get Awake/OnEnable when the builder returns (active ones only;
		// inactive ones when first activated); their Start comes in the next frame.
		public static void RegisterScene(string name, Action build)
		{
			SceneManager.s_Names.Add(name);
			SceneManager.s_Builders.Add(build);
		}
		public static void LoadScene(int buildIndex) => SceneManager.HostLoad(buildIndex);

		// One frame with unscaled dt (Time.deltaTime = dt * timeScale).
		public static void Frame(float dt = 1f / 30f) => Runtime.Frame(dt);

		public static void SetPointer(Vector2 screenPos, bool pressed) { Input.s_Pointer = screenPos; Input.s_Pressed = pressed; }
		public static void PressKey(KeyCode key) => Input.s_Queued.Add(key);
		public static void SetTouchCount(int n) => Input.s_TouchCount = n;
		public static void SetScreen(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }
		public static void SetPaused(bool paused)
		{
			foreach (GameObject g in Runtime.AllGameObjects())
				if (g.activeInHierarchy)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Enabled) Runtime.SendTo1(mb, "OnApplicationPause", paused);
		}

		internal static void Log(string line) => Logged?.Invoke(line);
		internal static void RaiseSceneLoaded(string name) => SceneLoaded?.Invoke(name);
	}
}
