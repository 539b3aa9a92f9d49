/*
 * Draws outlined text: the label is drawn four times in the outline colour, shifted 2 px left,
 * right, up and down, then once at the original position in the fill colour. The four-argument
 * overload uses the style's own normal text colour as fill and puts it back afterwards; the
 * five-argument one leaves the style's normal colour set to inColor. Rect is a struct, so the
 * caller's rectangle is not moved.
 */
using UnityEngine;

public class OGUI {
	public static void DrawOutline(Rect position, string text, GUIStyle style, Color outColor) {
		var textColor = style.normal.textColor;
		style.normal.textColor = outColor;

		// Each net shift returns to zero, so the final label sits exactly at the requested
		// position.
		var i = 2;
		
		position.x -= i;
		GUI.Label(position, text, style);
		position.x += i * 2;
		GUI.Label(position, text, style);
		position.x -= i;
		
		position.y -= i;
		GUI.Label(position, text, style);
		position.y += i * 2;
		GUI.Label(position, text, style);
		position.y -= i;
		
		
		style.normal.textColor = textColor;
		GUI.Label(position, text, style);
	}
	
	public static void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, Color inColor) {
		style.normal.textColor = outColor;

		var i = 2f;
		
		position.x -= i;
		GUI.Label(position, text, style);
		position.x += i * 2;
		GUI.Label(position, text, style);
		position.x -= i;
		
		position.y -= i;
		GUI.Label(position, text, style);
		position.y += i * 2;
		GUI.Label(position, text, style);
		position.y -= i;
		
		style.normal.textColor = inColor;
		
		GUI.Label(position, text, style);
	}
}
