// Stand-in of the Unity engine (UnityEngine.SceneManagement): scenes built by builders that the host registers;
// loads happen at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly int m_Handle;   // build index; -1 = DontDestroyOnLoad, -2 = none
		internal Scene(int handle) { m_Handle = handle; }
		public int handle => m_Handle;
		public int buildIndex => m_Handle >= 0 ? m_Handle : -1;
		public string name => m_Handle >= 0 && m_Handle < SceneManager.s_Names.Count ? SceneManager.s_Names[m_Handle] : m_Handle == SceneManager.DontDestroyScene ? "DontDestroyOnLoad" : null;
		public bool IsValid() => m_Handle >= 0 && m_Handle < SceneManager.s_Names.Count || m_Handle == SceneManager.DontDestroyScene;
		public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
		public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
		public override bool Equals(object o) => o is Scene s && s == this;
		public override int GetHashCode() => m_Handle;
	}

	public static class SceneManager
	{
		internal const int DontDestroyScene = -1;
		internal static readonly List<string> s_Names = new List<string>();
		internal static readonly List<Action> s_Builders = new List<Action>();
		internal static int s_Active = -2;
		static int s_Pending = -1;
		static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();

		public static Scene GetActiveScene() => new Scene(s_Active);

		public static void LoadScene(string sceneName) => Request(Index(sceneName, true), null);
		public static void LoadScene(int sceneBuildIndex) => Request(Check(sceneBuildIndex), null);
		public static AsyncOperation LoadSceneAsync(string sceneName) { AsyncOperation op = new AsyncOperation(); Request(Index(sceneName, true), op); return op; }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { AsyncOperation op = new AsyncOperation(); Request(Check(sceneBuildIndex), op); return op; }

		static int Index(string name, bool log)
		{
			int i = s_Names.IndexOf(name);
			if (i < 0 && log) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return i;
		}
		static int Check(int index)
		{
			if (index >= 0 && index < s_Names.Count) return index;
			Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
			return -1;
		}

		// The last request of a frame wins; the load happens at the end of the frame.
		static void Request(int index, AsyncOperation op)
		{
			if (index < 0) return;
			s_Pending = index;
			if (op != null) s_PendingOps.Add(op);
		}
		// Host call: outside a frame the load happens at once (as at the end of the previous frame).
		internal static void HostLoad(int index)
		{
			LoadScene(index);
			if (!Runtime.s_InFrame) ExecutePending();
		}

		internal static void ExecutePending()
		{
			if (s_Pending < 0) return;
			foreach (AsyncOperation op in s_PendingOps) if (!op.allowSceneActivation) return;
			int index = s_Pending;
			s_Pending = -1;
			List<AsyncOperation> ops = new List<AsyncOperation>(s_PendingOps);
			s_PendingOps.Clear();
			Load(index);
			foreach (AsyncOperation op in ops) op.Finish();
		}

		static void Load(int index)
		{
			Runtime.DestroyRoots(g => g.m_Scene != DontDestroyScene);
			s_Active = index;
			Time.LevelLoaded();
			// As a scene file: everything is built first (fields set), then the active objects get Awake/OnEnable.
			int first = Runtime.ObjectCount;
			Runtime.s_Suspend++;
			try { s_Builders[index]?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { Runtime.s_Suspend--; }
			List<GameObject> created = Runtime.CreatedSince(first);
			HashSet<GameObject> set = new HashSet<GameObject>(created);
			foreach (GameObject g in created)
				if (g.activeInHierarchy && (g.transform.parent == null || !set.Contains(g.transform.parent.gameObject))) Runtime.ActivationChanged(g, true);
			// OnLevelWasLoaded goes to the kept objects and the new ones.
			foreach (GameObject g in Runtime.AllGameObjects())
				if (g.transform.parent == null) Broadcast(g, index);
			EngineHost.RaiseSceneLoaded(s_Names[index]);
		}
		static void Broadcast(GameObject g, int index)
		{
			if (!g.activeInHierarchy) return;
			Runtime.SendTo(g, "OnLevelWasLoaded", index, false);
			foreach (Transform t in g.transform.m_Children.ToArray()) Broadcast(t.gameObject, index);
		}

		internal static void Reset()
		{
			s_Names.Clear(); s_Builders.Clear(); s_Active = -2; s_Pending = -1; s_PendingOps.Clear();
		}
	}
}
