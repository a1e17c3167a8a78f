// Stand-in of the Unity engine (UnityEngine): GameObject — components, active state, tags, Find, messages.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal int m_Scene;
		[NonSerialized] Transform m_Transform;
		[NonSerialized] internal static GameObject s_Constructing;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Scene = SceneManager.s_Active;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			m_Transform = (Transform)AddComponentRaw(rect ? typeof(RectTransform) : typeof(Transform));
			Runtime.Register(this);
			foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// A tag that is not defined just compares unequal here, whereas Unity reports an error for
		/// it.
		/// </summary>
		public bool CompareTag(string tag) => this.tag == tag;

		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
		[Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			if (activeInHierarchy != before) Runtime.ActivationChanged(this, !before);
		}

		internal void SetSceneRecursive(int scene)
		{
			m_Scene = scene;
			foreach (Transform c in m_Transform.m_Children) c.gameObject.SetSceneRecursive(scene);
		}

		// ---- components ----
		internal Component AddComponentRaw(Type type)
		{
			GameObject prev = s_Constructing;
			s_Constructing = this;
			Component c;
			try { c = (Component)CreateBare(type); }
			finally { s_Constructing = prev; }
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is Behaviour b) Runtime.RegisterBehaviour(b);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return null;
			if (componentType == typeof(RectTransform))
			{
				if (m_Transform is RectTransform) return null;
				return m_Transform = m_Transform.ReplaceWithRect();
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = AddComponentRaw(componentType);
			if (activeInHierarchy && Runtime.s_Suspend == 0) Runtime.Awaken(c);
			return c;
		}

		internal static bool Is(Component c, Type t) => !c.m_Destroyed && t.IsInstanceOfType(c);

		public T GetComponent<T>() { foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in m_Components) if (Is(c, type)) return c; return null; }
		public Component GetComponent(string type) { Type t = Runtime.FindType(type); return t == null ? null : GetComponent(t); }
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) l.Add(t); return l.ToArray(); }
		public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); foreach (Component c in m_Components) if (Is(c, type)) l.Add(c); return l.ToArray(); }

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) { Component[] a = GetComponentsInChildren(type, includeInactive); return a.Length > 0 ? a[0] : null; }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Walk(this, includeInactive, go => { foreach (Component c in go.m_Components) if (!c.m_Destroyed && c is T t) l.Add(t); });
			return l.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			Walk(this, includeInactive, go => { foreach (Component c in go.m_Components) if (Is(c, type)) l.Add(c); });
			return l.ToArray();
		}
		static void Walk(GameObject go, bool includeInactive, Action<GameObject> f)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			f(go);
			foreach (Transform c in go.m_Transform.m_Children.ToArray()) Walk(c.gameObject, includeInactive, f);
		}
		public T GetComponentInParent<T>() { T[] a = GetComponentsInParent<T>(false); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> l = new List<T>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.m_Components) if (!c.m_Destroyed && c is T x) l.Add(x);
			return l.ToArray();
		}

		// ---- lookups ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			List<string> path = new List<string>();
			foreach (string p in parts) if (p.Length > 0) path.Add(p);
			if (path.Count == 0) return null;
			foreach (GameObject go in Runtime.AllGameObjects())
			{
				if (!go.activeInHierarchy || go.name != path[path.Count - 1]) continue;
				Transform t = go.m_Transform;
				bool ok = true;
				for (int i = path.Count - 2; i >= 0 && ok; i--) { t = t.m_Parent; ok = t != null && t.gameObject.name == path[i]; }
				if (ok && (!rooted || t.m_Parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			// Any string is accepted, so a tag that is not defined gives an empty array here (and
			// null from FindGameObjectWithTag), whereas Unity throws a UnityException for such a
			// tag.
			foreach (GameObject go in Runtime.AllGameObjects()) if (go.activeInHierarchy && go.tag == tag) l.Add(go);
			return l.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = Runtime.SendTo(this, methodName, value, false);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			for (Transform t = m_Transform; t != null; t = t.m_Parent) got |= Runtime.SendTo(t.gameObject, methodName, value, false);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool got = false;
			Walk(this, false, go => got |= Runtime.SendTo(go, methodName, parameter, false));
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// Engine-side message (physics callbacks): the method on every enabled MonoBehaviour of go.
		internal static void Dispatch(GameObject go, string method, object arg)
		{
			if (Alive(go)) Runtime.SendTo(go, method, arg, true);
		}
	}
}
