// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
// Immediate-mode GUI and gizmo calls draw nothing.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		// Size of the text laid out on one line, at a fixed 8 by 16 pixels per character.
		public Vector2 CalcSize(GUIContent content) => new Vector2((content.text ?? string.Empty).Length * 8f, 16f);
	}

	public class GUISkin
	{
		public GUIStyle label { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; } = new GUISkin();

		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Label(string text) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
	}
}
