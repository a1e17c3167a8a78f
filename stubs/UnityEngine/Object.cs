// Stand-in of the Unity engine (UnityEngine): Object — identity, fake null, Destroy/DestroyImmediate,
// DontDestroyOnLoad, Instantiate (deep clone of a hierarchy with references remapped), FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		[NonSerialized] internal int m_InstanceID = ++s_NextId;
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] string m_Name = "";

		public virtual string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : m_Name; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else m_Name = value; }
		}
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() => m_InstanceID;
		public override int GetHashCode() => m_InstanceID;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
		public override string ToString() => Alive(this) ? name + " (" + GetType().FullName + ")" : "null";

		internal static bool Alive(Object o) => (object)o != null && !o.m_Destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);

		// ---- destruction ----
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			Runtime.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) => Runtime.DestroyNow(obj);
		/// <summary>
		/// The allowDestroyingAssets argument is ignored in this stub, so assets are destroyed as
		/// well. Unity refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Runtime.DestroyNow(obj);

		// Keeps a root GameObject (or the root object of a component) across scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!Alive(go)) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.SetSceneRecursive(SceneManagement.SceneManager.DontDestroyScene);
		}

		// ---- lookups (objects on active GameObjects) ----
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> r = new List<T>();
			foreach (Object o in Runtime.FindAll(typeof(T))) r.Add((T)o);
			return r.ToArray();
		}
		public static Object FindObjectOfType(Type type)
		{
			List<Object> l = Runtime.FindAll(type);
			return l.Count > 0 ? l[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type) => Runtime.FindAll(type).ToArray();

		// ---- Instantiate ----
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);
		public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// A plain asset (material, scriptable object…): field copy.
				Object c = (Object)CreateBare(original.GetType());
				Dictionary<Object, Object> m = new Dictionary<Object, Object> { { original, c } };
				CopyFields(original, c, m, true);
				c.m_Name = original.name + "(Clone)";
				if (c is ScriptableObject so) Runtime.SendLifecycle(so, "Awake");
				return c;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone;
			Runtime.s_Suspend++;
			try
			{
				clone = CloneTree(srcGo, map);
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map, false);
				clone.name = srcGo.name + "(Clone)";
				Transform t = clone.transform, st = srcGo.transform;
				if (pos.HasValue)
				{
					t.SetParent(parent, false);
					t.position = pos.Value;
					t.rotation = rot.Value;
				}
				else if (parent != null)
				{
					// worldStays: same world placement as the original, else its local values under the new parent
					t.SetParent(parent, false);
					if (worldStays) { t.position = st.position; t.rotation = st.rotation; }
				}
				else { t.localPosition = st.position; t.localRotation = st.rotation; }
			}
			finally { Runtime.s_Suspend--; }
			if (clone.activeInHierarchy) Runtime.ActivationChanged(clone, true);
			return original is Component oc ? map[oc] : clone;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer; go.m_ActiveSelf = src.m_ActiveSelf;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			if (st is RectTransform sr) ((RectTransform)t).CopyFrom(sr);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component nc = go.AddComponentRaw(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				map[c] = nc;
			}
			foreach (Transform ch in st.m_Children)
			{
				GameObject cc = CloneTree(ch.gameObject, map);
				cc.transform.SetParent(t, false);
			}
			return go;
		}

		internal static object CreateBare(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		// Fields that Unity would copy: public or [SerializeField], not [NonSerialized]; for engine types every field
		// declared below Object/Component/Behaviour/MonoBehaviour except [NonSerialized] ones.
		static FieldInfo[] SerializedFields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
				List<FieldInfo> l = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) break;
					bool engine = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !engine) continue;
						if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						if (!engine && !Serializable(f.FieldType)) continue;
						l.Add(f);
					}
				}
				return s_Fields[type] = l.ToArray();
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Jagged arrays and lists of lists pass this check, because only the element type is
			// tested. Unity does not serialize such nested collections, so here they are copied
			// where Unity would leave them out.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			if (all && src is Object so) ((Object)dst).hideFlags = so.hideFlags;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			if (depth > 8) return null;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
			if (!t.IsValueType && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			if (t.Assembly.FullName.StartsWith("System") || t.Assembly == typeof(object).Assembly) return v;
			object n = t.IsValueType ? v : CreateBare(t);
			if (t.IsValueType) n = RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
			return n;
		}
	}
}
