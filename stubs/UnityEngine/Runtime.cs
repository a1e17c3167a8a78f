// Stand-in of the Unity engine (UnityEngine): the player loop — object registry, magic methods by reflection,
// activation, messages, coroutines, deferred destruction and the frame order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static int s_Suspend;          // > 0 while cloning: no Awake/OnEnable yet
		internal static bool s_InFrame;
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<Object> s_DestroyMarked = new HashSet<Object>();
		static float s_FixedAccum;

		internal static void Register(GameObject go) => s_Objects.Add(go);
		internal static void RegisterBehaviour(Behaviour b) => s_Behaviours.Add(b);
		internal static int ObjectCount => s_Objects.Count;
		internal static List<GameObject> CreatedSince(int first) => s_Objects.GetRange(first, s_Objects.Count - first).FindAll(g => !g.m_Destroyed);
		internal static List<GameObject> AllGameObjects() { List<GameObject> l = new List<GameObject>(); foreach (GameObject g in s_Objects) if (!g.m_Destroyed) l.Add(g); return l; }

		internal static List<Object> FindAll(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
			}
			return r;
		}

		static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (s_TypeCache.TryGetValue(name, out Type t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
				foreach (Type x in ts) if (x != null && (x.Name == name || x.FullName == name) && typeof(Object).IsAssignableFrom(x)) { t = x; break; }
				if (t != null) break;
			}
			return s_TypeCache[name] = t;
		}

		// ---- magic methods ----
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		// want: 0 = no parameter only, 1 = prefer one parameter then none
		internal static MethodInfo FindMethod(Type type, string name, int want)
		{
			var key = (type, name, want);
			if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(object) && (none == null || one == null); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					int n = mi.GetParameters().Length;
					if (n == 0 && none == null) none = mi;
					else if (n == 1 && one == null) one = mi;
				}
			m = want == 0 ? none : one ?? none;
			s_Methods[key] = m;
			return m;
		}

		static object Call(Object target, MethodInfo m, object arg)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
					else if (!pt.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, pt);
					args = new[] { arg };
				}
				object r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) when (e is InvalidCastException || e is FormatException || e is ArgumentException) { Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": " + e.Message); }
			return null;
		}

		internal static bool SendLifecycle(Object target, string name)
		{
			if (!Object.Alive(target)) return false;
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			if (m == null) return false;
			Call(target, m, null);
			return true;
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, arg == null ? 0 : 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				return (IEnumerator)m.Invoke(mb, ps.Length == 1 ? new[] { pt(ps[0].ParameterType, arg) } : null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}
		static object pt(Type t, object arg) => arg == null || t.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, t);

		// SendMessage: every (enabled, when enabledOnly) MonoBehaviour of an active GameObject.
		internal static bool SendTo(GameObject go, string method, object arg, bool enabledOnly)
		{
			if (!go.activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed || enabledOnly && !mb.m_Enabled) continue;
				MethodInfo m = FindMethod(mb.GetType(), method, 1);
				if (m == null) continue;
				// Of overloads, the one that takes the argument's type.
				if (arg != null) m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { arg.GetType() }, null) ?? m;
				got = true;
				Call(mb, m, arg);
			}
			return got;
		}

		internal static void SendTo1(MonoBehaviour mb, string method, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, 1);
			if (m != null) Call(mb, m, arg);
		}

		// ---- activation ----
		internal static void Awaken(Component c)
		{
			if (!(c is Behaviour b) || b.m_Destroyed) return;
			if (!b.m_Awoken) { b.m_Awoken = true; SendLifecycle(b, "Awake"); }
			if (b.m_Enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) SendLifecycle(b, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool on)
		{
			if (s_Suspend > 0) return;
			if (on)
			{
				if (!go.activeInHierarchy) return;
				foreach (Component c in go.m_Components.ToArray()) { if (!go.activeInHierarchy) return; Awaken(c); }
				foreach (Transform t in go.transform.m_Children.ToArray()) if (t.gameObject.m_ActiveSelf) ActivationChanged(t.gameObject, true);
			}
			else
			{
				foreach (Component c in go.m_Components.ToArray())
					if (c is Behaviour b && !b.m_Destroyed)
					{
						if (b.m_Awoken && b.m_Enabled) SendLifecycle(b, "OnDisable");
						if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
					}
				foreach (Transform t in go.transform.m_Children.ToArray()) if (t.gameObject.m_ActiveSelf) ActivationChanged(t.gameObject, false);
			}
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			if (t <= 0f) s_DestroyMarked.Add(obj);
		}
		static bool Marked(Behaviour b) => s_DestroyMarked.Count > 0 && (s_DestroyMarked.Contains(b) || s_DestroyMarked.Contains(b.m_GameObject));

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				DestroyTree(go);
				go.transform.m_Parent?.m_Children.Remove(go.transform);
			}
			else if (obj is Transform tr) Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					if (b.m_Awoken && b.m_Enabled && b.m_GameObject.activeInHierarchy) SendLifecycle(b, "OnDisable");
					if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
					if (b.m_Awoken) SendLifecycle(b, "OnDestroy");
				}
				else SendLifecycle(c, "OnDestroy");
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else
			{
				if (obj is ScriptableObject) { SendLifecycle(obj, "OnDisable"); SendLifecycle(obj, "OnDestroy"); }
				obj.m_Destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed) continue;
				if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
				if (c is Behaviour b ? b.m_Awoken : !(c is Transform)) SendLifecycle(c, "OnDestroy");
			}
			foreach (Transform t in go.transform.m_Children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
		}

		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 10 && s_PendingDestroy.Count > 0; pass++)
			{
				List<Object> due = new List<Object>();
				for (int i = 0; i < s_PendingDestroy.Count; i++)
					if (s_PendingDestroy[i].Value <= Time.time) { due.Add(s_PendingDestroy[i].Key); s_PendingDestroy.RemoveAt(i--); }
				if (due.Count == 0) break;
				foreach (Object o in due) { s_DestroyMarked.Remove(o); DestroyNow(o); }
			}
			Cleanup();
		}

		static void Cleanup()
		{
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_DestroyMarked.RemoveWhere(o => !Object.Alive(o));
		}

		// Scene unload: every root of the given scenes (or all), with callbacks.
		internal static void DestroyRoots(Func<GameObject, bool> which)
		{
			foreach (GameObject g in s_Objects.ToArray())
				if (!g.m_Destroyed && g.transform.m_Parent == null && which(g)) DestroyNow(g);
			s_PendingDestroy.RemoveAll(kv => !Object.Alive(kv.Key));
			Cleanup();
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = mb, m_Routine = routine, m_Method = method };
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (c.m_Done) return;
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.m_Done) return;   // stopped from inside
			if (!more) { Finish(c); return; }
			object y = c.m_Routine.Current;
			c.m_WaitOn = null; c.m_WaitOp = null; c.m_WaitUntil = 0f; c.m_WaitFrame = Time.frameCount;
			// WaitForFixedUpdate and WaitForEndOfFrame have no case in this stub, so they wait one
			// frame like null does; Unity resumes them after the next physics step and at the end
			// of the current frame.
			switch (y)
			{
				case WaitForSeconds w: c.m_WaitUntil = Time.time + w.m_Seconds; break;
				case Coroutine co: c.m_WaitOn = co; break;
				case IEnumerator ie: c.m_WaitOn = StartCoroutine(c.m_Owner, ie, null); break;
				case AsyncOperation op: c.m_WaitOp = op; break;
			}
			if (c.m_WaitOn != null && c.m_WaitOn.m_Done) c.m_WaitOn = null;
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			s_Coroutines.Remove(c);
			foreach (Coroutine p in s_Coroutines.ToArray())
				if (p.m_WaitOn == c && !p.m_Done && Object.Alive(p.m_Owner)) { p.m_WaitOn = null; Advance(p); }
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (!Object.Alive(c.m_Owner) || !c.m_Owner.m_GameObject.activeInHierarchy) { c.m_Done = true; s_Coroutines.Remove(c); continue; }
				if (Time.frameCount <= c.m_WaitFrame || Time.time < c.m_WaitUntil) continue;
				if (c.m_WaitOn != null && !c.m_WaitOn.m_Done || c.m_WaitOp != null && !c.m_WaitOp.isDone) continue;
				Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.m_Owner == (object)mb && match(c)) { c.m_Done = true; s_Coroutines.Remove(c); }
		}


		// ---- the frame ----
		static bool Runs(Behaviour b) => !b.m_Destroyed && b.m_Enabled && b.m_Awoken && b.m_GameObject.activeInHierarchy && !Marked(b);

		static void CallAll(string name)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
			{
				if (!b.m_Started || !Runs(b)) continue;
				MethodInfo m = FindMethod(b.GetType(), name, 0);
				if (m != null) Call(b, m, null);
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 5; pass++)
			{
				bool any = false;
				foreach (Behaviour b in s_Behaviours.ToArray())
				{
					if (b.m_Started || !Runs(b)) continue;
					b.m_Started = true; any = true;
					SendLifecycle(b, "Start");
				}
				if (!any) break;
			}
		}

		internal static void Frame(float dt)
		{
			s_InFrame = true;
			try
			{
				Time.BeginFrame(dt);
				Input.BeginFrame();
				RunStarts();
				float fdt = Time.fixedDeltaTime;
				s_FixedAccum += Math.Min(Time.deltaTime, Time.maximumDeltaTime);
				while (fdt > 0f && s_FixedAccum >= fdt)
				{
					s_FixedAccum -= fdt;
					Time.s_InFixed = true;
					try
					{
						CallAll("FixedUpdate");
						Physics.Simulate(fdt);
						Time.s_FixedTime += fdt;
					}
					finally { Time.s_InFixed = false; }
				}
				CallAll("Update");
				RunCoroutines();
				CallAll("LateUpdate");
				GUI.BeginFrame();
				// This stub calls OnGUI once per frame, while Unity calls it once for each GUI
				// event, so at least a layout pass and a repaint pass in every frame.
				CallAll("OnGUI");
				ProcessDestroys();
				SceneManager.ExecutePending();
				Input.EndFrame();
			}
			finally { s_InFrame = false; }
		}

		internal static void Reset()
		{
			s_Suspend = 0; s_InFrame = false;
			DestroyRoots(g => true);
			foreach (GameObject g in s_Objects.ToArray()) if (!g.m_Destroyed) DestroyNow(g);
			s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_PendingDestroy.Clear(); s_DestroyMarked.Clear();
			s_FixedAccum = 0f;
		}
	}
}
