// Stand-in for the Unity engine: immediate-mode GUI (draws nothing; buttons and text fields answer the host's GuiClick and TypedText).
namespace UnityEngine
{
	public class GUISkin : Object {}

	public static class GUI
	{
		public static GUISkin skin { get; set; }
		public static bool Button(Rect position, string text) => text != null && text.Trim() == EngineHost.GuiClick;
		public static void Label(Rect position, string text) {}
		public static void Box(Rect position, string text) {}
		public static string TextField(Rect position, string text, int maxLength) => Typed(text, maxLength);

		/// <summary>
		/// The typed text goes to the first field that asks and is then cleared; with none, the
		/// field's own text comes back unchanged.
		/// </summary>
		internal static string Typed(string text, int maxLength = int.MaxValue)
		{
			string t = EngineHost.TypedText;
			if (t == null) return text;
			EngineHost.TypedText = null;
			return t.Length > maxLength ? t.Substring(0, maxLength) : t;
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text) => text != null && text.Trim() == EngineHost.GuiClick;
		public static void Label(string text) {}
		public static void Box(Texture image) {}
		public static string TextArea(string text) => GUI.Typed(text);
		public static string TextArea(string text, int maxLength) => GUI.Typed(text, maxLength);
		public static void Space(float pixels) {}
		public static void FlexibleSpace() {}
		public static void BeginArea(Rect screenRect) {}
		public static void EndArea() {}
		public static void BeginHorizontal() {}
		public static void EndHorizontal() {}
		public static void BeginVertical() {}
		public static void EndVertical() {}
	}
}
