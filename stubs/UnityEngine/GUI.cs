// Stands in for the Unity engine's immediate-mode GUI: it draws nothing, but keeps what a frame drew for the host to print.
using System.Globalization;

namespace UnityEngine {
	public static class GUI {
		public static Matrix4x4 matrix;

		public static void DrawTexture(Rect position, Texture image) {
			if (image != null) Host.drawn.Add("texture " + image.name + " " + position + (matrix.angle != 0 ? " rotated " + matrix.angle.ToString("0.0", CultureInfo.InvariantCulture) : ""));
		}
		public static void Label(Rect position, string text, GUIStyle style) {
			Host.drawn.Add("label \"" + text + "\" " + position + " " + style.normal.textColor);
		}
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, image.name, style); }
		// the host's click for this frame makes the first button that holds it return true, once
		public static bool Button(Rect position, string text, GUIStyle style) {
			Host.drawn.Add("button \"" + text + "\" " + position);
			if (Host.click == null || !position.Contains(Host.click.Value)) return false;
			Host.click = null;
			return true;
		}
	}

	public static class GUIUtility {
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.matrix.angle += angle; }
	}

	public enum TextAnchor { MiddleCenter }
	public enum FontStyle { Bold }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public static GUIStyle none { get { return new GUIStyle(); } }
		public TextAnchor alignment;
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState(), focused = new GUIStyleState();
	}
}
