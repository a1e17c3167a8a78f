// Stand-in of the Unity engine (UnityEngine): Time (simulated), Input (fed by EngineHost), Screen, Application, Debug, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float s_Time, s_DeltaTime, s_Unscaled, s_LevelLoad;
		internal static float s_FixedTime;
		internal static bool s_InFixed;
		static int s_Frame;
		static float s_TimeScale = 1f;

		public static float time => s_InFixed ? s_FixedTime : s_Time;
		public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
		/// <summary>
		/// Unlike Unity, where this is wall-clock time, the stub returns the sum of the unscaled
		/// frame steps passed to BeginFrame, so it only advances when the host runs frames.
		/// </summary>
		public static float realtimeSinceStartup => s_Unscaled;
		public static float timeSinceLevelLoad => s_Time - s_LevelLoad;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static int frameCount => s_Frame;
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { if (value < 0f) Debug.LogError("Time.timeScale is out of range."); else s_TimeScale = value; }
		}

		internal static void BeginFrame(float dt)
		{
			s_Frame++;
			s_Unscaled += dt;
			s_DeltaTime = Math.Min(dt, maximumDeltaTime) * s_TimeScale;
			s_Time += s_DeltaTime;
		}
		internal static void LevelLoaded() { s_LevelLoad = s_Time; }
		internal static void Reset()
		{
			s_Time = s_DeltaTime = s_Unscaled = s_LevelLoad = s_FixedTime = 0f;
			s_Frame = 0; s_TimeScale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f; s_InFixed = false;
		}
	}

	public static class Input
	{
		internal static Vector2 s_Pointer;
		internal static bool s_Pressed;
		internal static int s_TouchCount;
		static bool s_WasPressed, s_Down, s_Up;
		internal static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>(), s_KeysHeld = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();

		internal static void BeginFrame()
		{
			s_Down = s_Pressed && !s_WasPressed;
			s_Up = !s_Pressed && s_WasPressed;
			s_WasPressed = s_Pressed;
			s_KeysUp.Clear();
			foreach (KeyCode k in s_KeysHeld) s_KeysUp.Add(k);
			s_KeysHeld.Clear(); s_KeysDown.Clear();
			foreach (KeyCode k in s_Queued) { s_KeysDown.Add(k); s_KeysHeld.Add(k); s_KeysUp.Remove(k); }
			s_Queued.Clear();
		}
		internal static void EndFrame() { }
		internal static void Reset()
		{
			s_Pointer = Vector2.zero; s_Pressed = s_WasPressed = s_Down = s_Up = false; s_TouchCount = 0;
			s_Queued.Clear(); s_KeysDown.Clear(); s_KeysHeld.Clear(); s_KeysUp.Clear();
		}

		public static Vector3 mousePosition => new Vector3(s_Pointer.x, s_Pointer.y, 0f);
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read false here; Unity reports them.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && s_Pressed;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;

		// Touch 0 follows the pointer while pressed; SetTouchCount adds more fingers at the same place.
		public static int touchCount => Math.Max(s_TouchCount, s_Pressed || s_Up ? 1 : 0);

		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 ? s_Down : s_KeysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => key == KeyCode.Mouse0 ? s_Up : s_KeysUp.Contains(key);
		public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));

		// Virtual buttons of Unity's default input settings that the code names.
		public static bool GetButtonUp(string name) => ButtonKeys(name, GetKeyUp);
		static bool ButtonKeys(string name, Func<KeyCode, bool> f)
		{
			switch (name)
			{
				case "Fire1": return f(KeyCode.Mouse0) || f(KeyCode.LeftControl);
				default: Debug.LogError("Input Button " + name + " is not setup."); return false;
			}
		}

		// Unity's key names: "a", "1", "escape", "space", "return", "up", "left shift", "mouse 0", "[1]", "f1"…
		internal static KeyCode KeyFromName(string name)
		{
			string n = (name ?? "").Trim().ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out int mb) && mb >= 0 && mb <= 2) return KeyCode.Mouse0 + mb;
			// Names missing from this switch, such as "f1" or "[1]", fall through to the exception
			// below, although Unity knows them.
			switch (n)
			{
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "backspace": return KeyCode.Backspace;
				case "tab": return KeyCode.Tab;
				case "delete": return KeyCode.Delete;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
				case "menu": return KeyCode.Menu;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}

	public static class Screen
	{
		internal static int s_Width = 1280, s_Height = 720;
		public static int width => s_Width;
		public static int height => s_Height;
		public static float dpi { get; set; } = 160f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		internal static void Reset() { s_Width = 1280; s_Height = 720; dpi = 160f; sleepTimeout = SleepTimeout.SystemSetting; }
	}

	public static class Application
	{
		/// <summary>
		/// Always true here, even outside play; in the Unity editor it is false in edit mode.
		/// Likewise, version is fixed at "1.0" rather than read from the player settings.
		/// </summary>
		public static bool isPlaying => true;
		public static string version => "1.0";

		/// <summary>
		/// Only logs the URL; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { EngineHost.QuitRequested = true; }

		[Obsolete("Use SceneManager.LoadScene")] public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
		[Obsolete("Use SceneManager.LoadScene")] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
		[Obsolete("Use SceneManager.LoadSceneAsync")] public static AsyncOperation LoadLevelAsync(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
		[Obsolete("Use SceneManager.LoadSceneAsync")] public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
	}

	public static class Debug
	{
		public static void Log(object message) => EngineHost.Log(Str(message));
		/// <summary>
		/// The context object is ignored by every overload here; in the Unity editor it marks the
		/// object the message refers to.
		/// </summary>
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => EngineHost.Log("Warning: " + Str(message));
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => EngineHost.Log("Error: " + Str(message));
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception exception) => LogError(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
		public static void LogException(Exception exception, Object context) => LogException(exception);
		static string Str(object o) => o == null ? "Null" : o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o.ToString();
	}

	// Kept in memory; Save writes EngineHost.PrefsPath (one "type key value" line each, escaped); read at first use.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string s_LoadedFrom;

		static Dictionary<string, object> Values
		{
			get
			{
				// Values come from a tab-separated file at EngineHost.PrefsPath instead of Unity's
				// per-platform store (such as the registry or a plist). Changing the path discards
				// the keys in memory and reads the new file.
				string path = EngineHost.PrefsPath;
				if (s_LoadedFrom != path) { s_LoadedFrom = path; s_Values.Clear(); Load(path); }
				return s_Values;
			}
		}

		static void Load(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				switch (p[0])
				{
					case "i": if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) s_Values[key] = i; break;
					case "f": if (float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) s_Values[key] = f; break;
					case "s": s_Values[key] = v; break;
				}
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void Save()
		{
			string path = EngineHost.PrefsPath;
			if (string.IsNullOrEmpty(path)) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(path, b.ToString(), Encoding.UTF8);
		}
		// Host reset: empty, as if the file had been read (not read again until PrefsPath changes).
		internal static void Reset() { s_Values.Clear(); s_LoadedFrom = EngineHost.PrefsPath; }
	}
}
