using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cells from the start (index 0) to EndPoint; a path of one point does not move.
/// </summary>
public class Path
{
	private List<Point> _points;

	public Path(IEnumerable<Point> points)
	{
		_points = new List<Point>(points);
	}

	public int Length { get { return _points.Count; } }
	public Point this[int i] { get { return _points[i]; } }
	public Point EndPoint { get { return _points[_points.Count - 1]; } }

	/// <summary>
	/// Interpolates between points floor(i) and floor(i)+1, holding at the last point.
	/// </summary>
	public Vector2 GetPosition(float i)
	{
		int a = Mathf.FloorToInt(i);
		if (a >= _points.Count - 1)
		{
			return EndPoint.ToVector2();
		}
		Vector2 from = _points[a].ToVector2();
		return from + (_points[a + 1].ToVector2() - from) * (i - a);
	}

	/// <summary>
	/// Keeps points 0 to pos.
	/// </summary>
	public void Truncate(int pos)
	{
		_points.RemoveRange(pos + 1, _points.Count - pos - 1);
	}
}
