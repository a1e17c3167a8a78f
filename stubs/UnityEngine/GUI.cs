// Stand-in of the Unity engine (UnityEngine): immediate-mode GUI (IMGUI). Nothing is drawn; the texts of
// labels drawn in a frame's OnGUI are recorded in EngineHost.GuiLabels, and each texture
// drawn as "texture", its rectangle and GUI.color.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static int depth { get; set; }
		public static GUISkin skin { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static void ResetStatics()
		{
			color = new Color(1f, 1f, 1f, 1f); depth = 0; skin = null; matrix = Matrix4x4.identity;
			EngineHost.GuiLabels.Clear();
		}

		internal static void BeginFrame() { EngineHost.GuiLabels.Clear(); }

		public static void Label(Rect position, string text) { EngineHost.GuiLabels.Add(text); }
		public static void DrawTexture(Rect position, Texture image) { EngineHost.GuiLabels.Add("texture " + position + " " + color); }
	}

	public sealed class GUISkin : ScriptableObject { }
}
