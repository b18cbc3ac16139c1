/*
 * Scales immediate-mode GUI drawing to a 1024x768 virtual screen and draws labels with a one-pixel
 * black drop shadow, along with textures centred on a point.
 */
using UnityEngine;

public class GUIEx
{
	public static void BeginScaling()
	{
		// On a 2048x1536 screen both axes scale by 2.
		GUI.matrix = Matrix4x4.Scale(new Vector3((float)Screen.width / 1024, (float)Screen.height/768, 1));
	}
	
	public static void EndScaling()
	{
		GUI.matrix = Matrix4x4.identity;	
	}
	
	// 1024 virtual width
	
	public static void LabelDropShadow(Rect rc, string text, GUIStyle style, Color color)
	{
		Rect rcOffset = rc;
		rcOffset.x++;
		rcOffset.y++;
		
		GUI.color = Color.black;
		// A null style falls back to the skin's Label style.
		if(style == null) style = GUI.skin.GetStyle("Label");
		GUI.Label(rcOffset, text, style);
		GUI.color = color;
		GUI.Label(rc, text, style);
		// Resets the tint so later GUI calls are not coloured.
		GUI.color = Color.white;
	}

	public static void LabelDropShadowCentered(int y, string text, GUIStyle style, Color color)
	{
		if(style == null) style = GUI.skin.GetStyle("Label");
		Vector2 sz = style.CalcSize(new GUIContent(text));
		
		// Centres on the 1024 virtual width: a 200-wide label gets x 412, and 413 for its shadow.
		Rect rcOffset = new Rect(1+(1024-sz.x)/2, y+1, sz.x, sz.y);
		
		GUI.color = Color.black;
		GUI.Label(rcOffset, text, style);
		
		rcOffset.x--;
		rcOffset.y--;
		
		GUI.color = color;
		GUI.Label(rcOffset, text, style);
		GUI.color = Color.white;
	}
	
	// x and y use our virtual coordinates
	public static void DrawTextureCentred(int x, int y, Texture2D tex)
    {
        // Integer halves: a 65x33 texture at (100,100) is drawn at (68,84).
        int w = tex.width/2;
        int h = tex.height/2;
		GUI.DrawTexture(new Rect(x-w, y-h, tex.width, tex.height), tex);	
    }
}
