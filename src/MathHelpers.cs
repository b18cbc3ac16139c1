using UnityEngine;

public static class MathHelpers
{
	/// <summary>
	/// Whether the centre of cell x,y lies inside the circle of range around centre, as the grid's
	/// range test.
	/// </summary>
	public static bool RangeTest(Point centre, int x, int y, int range)
	{
		float dx = x + 0.5f - centre.X;
		float dy = y + 0.5f - centre.Y;
		return dx * dx + dy * dy < range * range;
	}

	public static float Distance(int x1, int y1, int x2, int y2)
	{
		return Mathf.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
	}
}
