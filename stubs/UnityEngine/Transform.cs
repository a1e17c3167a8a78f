// Stand-in of the Unity engine (UnityEngine): Transform (hierarchy, local/world position, rotation, scale) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Vector3? m_EulerHint;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		protected Transform() { }

		/// <summary>
		/// Only this transform's own setters set the flag. Moving a parent does not flag its
		/// children here, whereas Unity marks them as changed too.
		/// </summary>
		public bool hasChanged { get; set; } = true;
		void Changed() { hasChanged = true; }

		// ---- local ----
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; Changed(); } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; m_EulerHint = null; Changed(); } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; Changed(); } }
		public Vector3 localEulerAngles
		{
			get { return m_EulerHint ?? m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); m_EulerHint = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); Changed(); }
		}
		static float Wrap(float a) { a %= 360f; return a < 0f ? a + 360f : a; }

		// ---- world ----
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		// Product of the scales up the chain (exact without rotated non-uniform scales).
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
		public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint3x4(p);
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		// ---- moves ----
		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);

		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) axis = TransformDirection(axis);
			rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		// ---- hierarchy ----
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent || m_Destroyed) return;
			for (Transform a = p; a != null; a = a.m_Parent) if (a == this) { Debug.LogError("Cannot make a transform a child of itself"); return; }
			bool before = m_GameObject.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) { p.m_Children.Add(this); m_GameObject.SetSceneRecursive(p.m_GameObject.m_Scene); }
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Changed();
			if (m_GameObject.activeInHierarchy != before && Runtime.s_Suspend == 0) Runtime.ActivationChanged(m_GameObject, !before);
		}
		static float Div(float a, float b) => b == 0f ? a : a / b;

		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public void DetachChildren() { foreach (Transform c in m_Children.ToArray()) c.SetParent(null, true); }

		// Direct child by name, or a path "a/b" (inactive children included).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_Children) if (c.m_GameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		[Obsolete("FindChild has been deprecated. Use Find instead (UnityUpgradable) -> Find([mscorlib] System.String)", false)]
		public Transform FindChild(string name) => Find(name);

		// Index-based, as Unity: children destroyed with Destroy stay until the frame ends.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
		}

		// Swaps this Transform for a RectTransform with the same place in the hierarchy (AddComponent<RectTransform>).
		internal RectTransform ReplaceWithRect()
		{
			GameObject go = m_GameObject;
			RectTransform r = (RectTransform)go.AddComponentRaw(typeof(RectTransform));
			go.m_Components.Remove(r);
			go.m_Components[go.m_Components.IndexOf(this)] = r;
			r.m_LocalPosition = m_LocalPosition; r.m_LocalRotation = m_LocalRotation; r.m_LocalScale = m_LocalScale;
			r.m_Parent = m_Parent;
			if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = r;
			foreach (Transform c in m_Children) { c.m_Parent = r; r.m_Children.Add(c); }
			m_Children.Clear(); m_Parent = null; m_Destroyed = true;
			return r;
		}
	}

	// UI transform: anchors, pivot and size kept as plain values. anchoredPosition is the localPosition's x,y;
	// offsets and rect follow Unity's formulas from sizeDelta, pivot and the parent's rect.
	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f), m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 off = value - offsetMin;
				m_SizeDelta -= off;
				anchoredPosition += Vector2.Scale(off, Vector2.one - m_Pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 off = value - offsetMax;
				m_SizeDelta += off;
				anchoredPosition += Vector2.Scale(off, m_Pivot);
			}
		}
		public Rect rect
		{
			get
			{
				Vector2 ps = m_Parent is RectTransform p ? p.rect.size : Vector2.zero;
				Vector2 size = m_SizeDelta + Vector2.Scale(m_AnchorMax - m_AnchorMin, ps);
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		internal void CopyFrom(RectTransform o) { m_AnchorMin = o.m_AnchorMin; m_AnchorMax = o.m_AnchorMax; m_Pivot = o.m_Pivot; m_SizeDelta = o.m_SizeDelta; }
	}
}
