/*
 * A value type over integer cells: X and Y are the top-left cell, and the edges and centre are
 * derived from them.
 */
using UnityEngine;

/// <summary>
/// A block of grid cells; Right and Bottom are exclusive.
/// </summary>
public struct Rectangle
{
	public int X;
	public int Y;
	private int _width;
	private int _height;

	public Rectangle(int x, int y, Point size) : this(x, y, size.X, size.Y)
	{
	}

	public Rectangle(int x, int y, int width, int height)
	{
		X = x;
		Y = y;
		_width = width;
		_height = height;
	}

	public int Width { get { return _width; } }
	public int Height { get { return _height; } }
	public int Left { get { return X; } }
	public int Top { get { return Y; } }
	/// <summary>
	/// Exclusive: X 2 with width 5 covers cells 2 to 6, and Right is 7.
	/// </summary>
	public int Right { get { return X + _width; } }
	public int Bottom { get { return Y + _height; } }
	/// <summary>
	/// Integer division rounds down, so 2,3 5x4 has its Center at 4,5.
	/// </summary>
	public Point Center { get { return new Point(X + _width / 2, Y + _height / 2); } }
	public Point Location { get { return new Point(X, Y); } }

	public override string ToString()
	{
		return string.Format("({0},{1} {2}x{3})", X, Y, _width, _height);
	}
}
