// Stand-in of the Unity engine (UnityEngine): blank art. Renderers with materials, bounds and visibility
// (no drawing), meshes, materials with named properties, shaders by name, textures that keep their pixels,
// sprites, Gizmos (no-op draws).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		Material[] shared = new Material[0];
		[NonSerialized] readonly HashSet<Material> own = new HashSet<Material>(); // copies made by .material(s)

		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value != null ? (Material[])value.Clone() : new Material[0]; } }
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}

		// Reading .material(s) gives this renderer its own copies of the shared materials, as Unity does.
		public Material[] materials
		{
			get { for (int i = 0; i < shared.Length; i++) shared[i] = Own(shared[i]); return (Material[])shared.Clone(); }
			set { sharedMaterials = value; if (value != null) foreach (Material m in value) if (m != null) own.Add(m); }
		}
		public Material material
		{
			get { if (shared.Length == 0) return null; shared[0] = Own(shared[0]); return shared[0]; }
			set { sharedMaterial = value; if (value != null) own.Add(value); }
		}

		Material Own(Material m)
		{
			if (m == null || own.Contains(m)) return m;
			Material c = new Material(m); c.name = m.name + " (Instance)";
			own.Add(c);
			return c;
		}

		// World box of the object's mesh (MeshFilter), else of a unit cube, through its transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Mesh mesh = mf != null ? mf.sharedMesh : null;
				Vector3 min, max;
				if (mesh != null) { Bounds b = mesh.bounds; Physics.BoxOf(transform, b.center, b.size, out min, out max); }
				else Physics.BoxOf(transform, Vector3.zero, new Vector3(1f, 1f, 1f), out min, out max);
				return Physics.MakeBounds(min, max);
			}
		}

		// In front of an active, enabled camera that draws this layer, and on its screen.
		public bool isVisible
		{
			// This stub works visibility out from camera layers and view on each read, while Unity
			// reports whether the renderer needed drawing by any camera in the last rendered
			// frame, which also counts shadows and the editor's scene view.
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return false;
				Bounds b = bounds;
				foreach (Camera c in Camera.allCameras)
					if ((c.cullingMask & (1 << gameObject.layer)) != 0 && c.Sees(b.min, b.max)) return true;
				return false;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Unity's MeshFilter.mesh getter gives the filter its own copy of the shared mesh on first
		/// read; this stub returns and sets the shared mesh itself, so edits through it reach every
		/// filter that uses that mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public Mesh() { }
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); } }
		public int vertexCount { get { return verts.Length; } }
		public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
		public void Clear() { verts = new Vector3[0]; uv = new Vector2[0]; normals = new Vector3[0]; colors = new Color[0]; triangles = new int[0]; bounds = default(Bounds); }
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = default(Bounds); return; }
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = Physics.MakeBounds(min, max);
		}
	}

	public class Shader : Object
	{
		internal readonly List<string> properties = new List<string> { "_Color", "_MainTex" };
		internal Shader(string name) { this.name = name; }
		/// <summary>
		/// Unity's Shader.Find gives null for a name it does not know; this stub gives a new shader
		/// for any name, always with only the _Color and _MainTex properties.
		/// </summary>
		public static Shader Find(string name) { return new Shader(name); }
	}

	// Properties by name; those of its shader and those set on it exist.
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; if (shader != null) name = shader.name; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			foreach (KeyValuePair<string, object> p in source.props) props[p.Key] = p.Value;
		}

		public bool HasProperty(string name) { return props.ContainsKey(name) || (shader != null && shader.properties.Contains(name)); }
		T Get<T>(string name, T dflt) { object v; return props.TryGetValue(name, out v) && v is T ? (T)v : dflt; }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return Get(name, new Color(1f, 1f, 1f, 1f)); }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// Keeps its pixels (row by row from the bottom left); Apply has nothing to upload.
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[Math.Max(0, width * height)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		Sprite() { }
		/// <summary>
		/// pixelsPerUnit is ignored in this stub, while Unity keeps it on the sprite and uses it to
		/// size the sprite in world units.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
	}
}
