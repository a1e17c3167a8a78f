// Stand-in of the Unity engine (UnityEngine): a perspective (or orthographic) camera that looks along its
// transform's forward and maps world points to screen pixels and back; Camera.main.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f); // viewport part of the screen

		float setAspect;
		public float aspect { get { return setAspect > 0f ? setAspect : (float)pixelWidth / Mathf.Max(1, pixelHeight); } set { setAspect = value; } }

		public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		// Every camera made, in creation order, so that main and allCameras need not search every object.
		static readonly List<Camera> s_All = new List<Camera>();
		public Camera() { s_All.Add(this); }

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				s_All.RemoveAll(c => c.m_Destroyed);
				foreach (Camera c in s_All)
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				s_All.RemoveAll(c => c.m_Destroyed);
				foreach (Camera c in s_All) if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				return list.ToArray();
			}
		}

		internal static void ResetStatics() { s_All.Clear(); }

		float HalfHeight(float z) { return orthographic ? orthographicSize : MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

		// x, y in pixels, z = distance in front of the camera along its forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect pr = pixelRect;
			float h = HalfHeight(l.z), w = h * aspect;
			if (Mathf.Abs(h) < 1e-9f) return new Vector3(pr.x + pr.width * 0.5f, pr.y + pr.height * 0.5f, l.z);
			return new Vector3(pr.x + (l.x / w + 1f) * 0.5f * pr.width, pr.y + (l.y / h + 1f) * 0.5f * pr.height, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect pr = pixelRect;
			float nx = (position.x - pr.x) / pr.width * 2f - 1f, ny = (position.y - pr.y) / pr.height * 2f - 1f;
			float h = HalfHeight(position.z);
			return transform.position + transform.rotation * new Vector3(nx * h * aspect, ny * h, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(p, orthographic ? transform.rotation * new Vector3(0f, 0f, 1f) : p - transform.position);
		}

		// True when some corner of the box is in front of the camera and the box's screen rectangle meets pixelRect.
		internal bool Sees(Vector3 min, Vector3 max)
		{
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			bool front = false;
			for (int i = 0; i < 8; i++)
			{
				Vector3 s = WorldToScreenPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z));
				if (s.z < nearClipPlane || s.z > farClipPlane) continue;
				front = true;
				x0 = Mathf.Min(x0, s.x); y0 = Mathf.Min(y0, s.y); x1 = Mathf.Max(x1, s.x); y1 = Mathf.Max(y1, s.y);
			}
			Rect pr = pixelRect;
			return front && x1 >= pr.x && x0 <= pr.x + pr.width && y1 >= pr.y && y0 <= pr.y + pr.height;
		}
	}
}
