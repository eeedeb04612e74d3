// Stand-in of the Unity engine: the legacy immediate-mode GUI, plain: nothing is drawn and no control
// is ever clicked or edited (buttons give false, text fields give their text back).
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		MiddleCenter = 4
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1
	}

	public static class GUI
	{
		public static int depth { get; set; }
		public static bool enabled { get; set; } = true;
		public static Color color { get; set; } = Color.white;

		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text) { return false; }
		public static string TextField(Rect position, string text) { return text; }
		public static string TextArea(Rect position, string text) { return text; }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public sealed class GUIText : Behaviour
	{
		public string text { get; set; } = "";
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
	}

	public sealed class GUISkin : ScriptableObject { }
}
