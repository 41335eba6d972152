// Stand-in for Unity 4's immediate-mode GUI and touch and key input (part of the UnityEngine
// stand-in). Each draw is recorded as a line of text, in the coordinates the script passed; a
// Button is true when this frame's touch release lies in its rect under GUI.matrix.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUISkin : Object { }

	public class GUIContent
	{
		public string text;

		public GUIContent (string text) { this.text = text; }
	}

	public enum ScaleMode { StretchToFill }

	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix;
		public static Color backgroundColor;
		/// <summary>What the last frame drew, a line each (stand-in only).</summary>
		public static readonly List<string> drawn = new List<string> ();
		internal static bool used;
		private static bool inScroll;
		private static Rect scrollView;
		private static Vector2 scrollOffset;

		internal static string F (float f) { return f.ToString ("0.##", CultureInfo.InvariantCulture); }

		private static void Draw (string what, Rect r)
		{
			if (inScroll) {
				r.x += scrollView.x - scrollOffset.x;
				r.y += scrollView.y - scrollOffset.y;
				if (!scrollView.Overlaps (r))
					return;
			}
			drawn.Add (what + " " + F (r.x) + "," + F (r.y) + "," + F (r.width) + "," + F (r.height));
		}

		public static void DrawTexture (Rect position, Texture image) { Draw ("texture " + image.name, position); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode mode, bool alphaBlend, float aspect) { DrawTexture (position, image); }

		public static void Label (Rect position, string text, string style) { Draw ("label \"" + text + "\" " + style, position); }
		public static void Label (Rect position, GUIContent content, string style) { Label (position, content.text, style); }
		public static void Label (Rect position, Texture image) { DrawTexture (position, image); }

		public static bool Button (Rect position, string text, string style)
		{
			Draw ("button " + style, position);
			if (used || Input.touchCount == 0 || Input.GetTouch (0).phase != TouchPhase.Ended)
				return false;
			Vector2 p = Input.GetTouch (0).position;
			used = position.Contains ((p.x - matrix.t.x) / matrix.s.x, (Screen.height - p.y - matrix.t.y) / matrix.s.y);
			return used;
		}

		public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Mathf.Max (0, Mathf.Min (scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = Mathf.Max (0, Mathf.Min (scrollPosition.y, viewRect.height - position.height));
			inScroll = true;
			scrollView = position;
			scrollOffset = scrollPosition;
			return scrollPosition;
		}

		public static void EndScrollView () { inScroll = false; }
	}

	public static class GUILayout
	{
		public static void BeginVertical () { }
		public static void EndVertical () { }
	}

	public enum TouchPhase { Began, Moved, Ended }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	/// <summary>Touch positions are screen pixels from the bottom left, as in Unity.</summary>
	public static class Input
	{
		private static KeyCode? keyDown;

		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) { return touches[index]; }
		public static bool GetKeyDown (KeyCode key) { return keyDown == key; }

		/// <summary>Stand-in setters: the start's input for the next frame.</summary>
		public static void SetTouch (TouchPhase phase, Vector2 position, Vector2 delta)
		{
			touches = new[] { new Touch { phase = phase, position = position, deltaPosition = delta } };
		}

		public static void SetKeyDown (KeyCode key) { keyDown = key; }

		internal static void Clear ()
		{
			touches = new Touch[0];
			keyDown = null;
		}
	}
}
