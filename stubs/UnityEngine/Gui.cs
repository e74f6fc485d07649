// Plain stand-in of Unity's immediate-mode GUI: each label, button, field and texture of an OnGUI pass
// is recorded for the host (Host.Drawn); buttons and fields answer the host's clicks and typing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	[Serializable]
	public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }

	[Serializable]
	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; fontStyle = other.fontStyle; normal.textColor = other.normal.textColor; }
		/// <summary>
		/// The name is ignored and a default style is returned. Unity looks the style up by name in
		/// the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle box = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static int depth;
		static Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		internal static void BeginPass() { groups.Clear(); offset = Vector2.zero; }
		static Rect Place(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }
		static void Record(string kind, Rect r, string text)
		{
			if (Host.drawing != null) Host.drawing.Add(new GUIItem { Kind = kind, Rect = Place(r), Text = text });
		}

		public static void Label(Rect r, string text) { Record("Label", r, text); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text); }
		public static void Label(Rect r, Texture image) { Record("Texture", r, image ? image.name : ""); }
		public static void Box(Rect r, string text) { Record("Box", r, text); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("Box", r, text); }
		public static void DrawTexture(Rect r, Texture image) { Record("Texture", r, image ? image.name : null); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { DrawTexture(r, image); }

		public static bool Button(Rect r, string text) { return Button(r, text, skin.button); }
		public static bool Button(Rect r, Texture image) { return Button(r, "", skin.button); }
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			Record("Button", r, text);
			Rect at = Place(r);
			object hit = Host.clicks.FirstOrDefault(c => (c is string && (string)c == text && text != "") || (c is Vector2 && at.Contains((Vector2)c)));
			if (hit == null) return false;
			Host.clicks.Remove(hit);
			return true;
		}

		public static string TextField(Rect r, string text) { return Field("TextField", r, text); }
		public static string TextField(Rect r, string text, GUIStyle style) { return Field("TextField", r, text); }
		/// <summary>
		/// maxLength is ignored, so typed text is not cut. Unity limits the field to that length.
		/// </summary>
		public static string TextField(Rect r, string text, int maxLength) { return Field("TextField", r, text); }
		public static string PasswordField(Rect r, string text, char mask) { return Field("PasswordField", r, text); }
		public static string PasswordField(Rect r, string text, char mask, GUIStyle style) { return Field("PasswordField", r, text); }
		static string Field(string kind, Rect r, string text)
		{
			Rect at = Place(r);
			foreach (KeyValuePair<Vector2, string> t in Host.typed.ToList())
			{
				if (at.Contains(t.Key)) { Host.typed.Remove(t); text = t.Value; }
			}
			Record(kind, r, text);
			return text;
		}

		public static void BeginGroup(Rect r) { groups.Push(offset); offset = new Vector2(offset.x + r.x, offset.y + r.y); }
		public static void EndGroup() { if (groups.Count > 0) offset = groups.Pop(); }
	}

	public static class GUILayout
	{
		/// <summary>
		/// No automatic layout happens here; labels are recorded with an empty rect. Buttons sit at
		/// -1,-1, so only a click that names their text can hit them.
		/// </summary>
		public static void Label(string text, params object[] options) { GUI.Label(new Rect(0, 0, 0, 0), text); }
		public static bool Button(string text, params object[] options) { return GUI.Button(new Rect(-1, -1, 0, 0), text); }
	}
}
