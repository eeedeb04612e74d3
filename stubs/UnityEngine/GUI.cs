// Stand-in of the Unity engine: the legacy immediate-mode GUI, plain: nothing is drawn; the host sees
// the labels of the buttons and the texts of the text areas drawn in a frame, can click one of the
// buttons in the next frame and can type the text that the next text field gives back.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		static string guiClick, guiTyped;

		/// <summary>The labels of the GUI buttons drawn in the latest frame.</summary>
		public static readonly List<string> GuiButtons = new List<string>();

		/// <summary>The texts of the GUI text areas drawn in the latest frame.</summary>
		public static readonly List<string> GuiTexts = new List<string>();

		/// <summary>The GUI button with this label is clicked in the next frame, if drawn while GUI.enabled.</summary>
		public static void ClickGui(string label) { guiClick = label; }

		internal static bool GuiButton(string label)
		{
			GuiButtons.Add(label);
			return label == guiClick && GUI.enabled;
		}

		/// <summary>The next GUI text field gives back this text in place of its own.</summary>
		public static void TypeGui(string text) { guiTyped = text; }

		internal static string GuiTextField(string text)
		{
			if (guiTyped == null) return text;
			text = guiTyped;
			guiTyped = null;
			return text;
		}
	}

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

		public static bool Button(Rect position, string text) { return Host.GuiButton(text); }
		public static string TextField(Rect position, string text) { return Host.GuiTextField(text); }

		public static string TextArea(Rect position, string text)
		{
			Host.GuiTexts.Add(text);
			return text;
		}
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return Host.GuiButton(text); }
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
