using UnityEngine;

public static class RectUtils
{
	/// <summary>
	/// From the 1024x768 GUI space to screen pixels, as GUIEx.BeginScaling scales.
	/// </summary>
	public static Rect ScaleToScreen(Rect r)
	{
		float sx = (float)Screen.width / 1024;
		float sy = (float)Screen.height / 768;
		return new Rect(r.x * sx, r.y * sy, r.width * sx, r.height * sy);
	}
}
