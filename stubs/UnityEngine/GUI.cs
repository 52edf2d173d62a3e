// Stand-in for the Unity engine's immediate-mode GUI: each draw of a frame is recorded as a line for the player to show.
using System.Collections.Generic;

namespace UnityEngine {

	public static class GUI {

		public static readonly List<string> draws = new List<string>();

		public static void DrawTexture(Rect position, Texture image) {
			draws.Add("texture " + image.name + " " + position);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			draws.Add("label " + text + " " + position + " " + style.normal.textColor + " " + style.fontSize);
		}
	}

	public class GUIStyleState {

		public Color textColor;
	}

	public class GUIContent {

		public string text;

		public GUIContent(string text) {
			this.text = text;
		}
	}

	public class GUIStyle {

		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;

		public Vector2 CalcSize(GUIContent content) {
			return new Vector2(content.text.Length * 0.6f * fontSize, fontSize);
		}
	}
}
