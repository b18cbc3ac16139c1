using UnityEngine;

/// <summary>
/// A grid cell; grid y runs along world -z.
/// </summary>
public struct Point
{
	public static readonly Point Zero = new Point(0, 0);

	public int X;
	public int Y;

	public Point(int x, int y)
	{
		X = x;
		Y = y;
	}

	/// <summary>
	/// The cell of a world position, truncated like ShipInfo.Area.
	/// </summary>
	public Point(Vector3 position)
	{
		X = (int)position.x;
		Y = (int)(-position.z);
	}

	public Vector2 ToVector2()
	{
		return new Vector2(X, Y);
	}

	public static Point operator +(Point a, Point b)
	{
		return new Point(a.X + b.X, a.Y + b.Y);
	}

	public static Point operator -(Point a, Point b)
	{
		return new Point(a.X - b.X, a.Y - b.Y);
	}

	public static bool operator ==(Point a, Point b)
	{
		return a.X == b.X && a.Y == b.Y;
	}

	public static bool operator !=(Point a, Point b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is Point && (Point)obj == this;
	}

	public override int GetHashCode()
	{
		return X * 64 + Y;
	}

	public override string ToString()
	{
		return string.Format("({0},{1})", X, Y);
	}
}
