using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* over the 64x64 battle grid with 8 neighbours. The cost delegate prices a step from one cell
/// to the next and a negative cost blocks it. searchLimit is the most steps a path may take.
/// </summary>
public class PathFinder : MonoBehaviour
{
	private const int GRID_SIZE = 64;
	private const byte OPEN = 1;
	private const byte CLOSED = 2;

	private static readonly int[] _stepX = { 0, 1, 1, 1, 0, -1, -1, -1 };
	private static readonly int[] _stepY = { -1, -1, 0, 1, 1, 1, 0, -1 };

	private PathGridNode[] _nodes = new PathGridNode[GRID_SIZE * GRID_SIZE];

	/// <summary>
	/// Returns null when the end is not reached within searchLimit steps.
	/// </summary>
	public Path FindPath(int startX, int startY, int endX, int endY, Func<int, int, int, int, float> cost, int searchLimit)
	{
		if (!OnGrid(startX, startY) || !OnGrid(endX, endY))
		{
			return null;
		}

		Array.Clear(_nodes, 0, _nodes.Length);
		PriorityQueue<uint, float> open = new PriorityQueue<uint, float>();

		uint start = (uint)(startY * GRID_SIZE + startX);
		_nodes[start] = new PathGridNode { Parrent = start, Pos = start, PosX = startX, PosY = startY, F = Estimate(startX, startY, endX, endY), OpenOrClosed = OPEN };
		open.Enqueue(start, _nodes[start].F);

		while (open.Count > 0)
		{
			uint pos = open.Dequeue();
			PathGridNode node = _nodes[pos];
			// A node opened again at a lower cost leaves its old entry in the queue.
			if (node.OpenOrClosed == CLOSED)
			{
				continue;
			}
			_nodes[pos].OpenOrClosed = CLOSED;

			if (node.PosX == endX && node.PosY == endY)
			{
				return MakePath(pos);
			}
			if (node.Gone >= searchLimit)
			{
				continue;
			}

			float spent = node.F - Estimate(node.PosX, node.PosY, endX, endY);
			for (int i = 0; i < 8; i++)
			{
				int x = node.PosX + _stepX[i];
				int y = node.PosY + _stepY[i];
				if (!OnGrid(x, y))
				{
					continue;
				}
				uint next = (uint)(y * GRID_SIZE + x);
				if (_nodes[next].OpenOrClosed == CLOSED)
				{
					continue;
				}
				float step = cost(node.PosX, node.PosY, x, y);
				if (step < 0)
				{
					continue;
				}
				float f = spent + step + Estimate(x, y, endX, endY);
				if (_nodes[next].OpenOrClosed == OPEN && _nodes[next].F <= f)
				{
					continue;
				}
				_nodes[next] = new PathGridNode { Parrent = pos, Pos = next, PosX = x, PosY = y, F = f, Gone = node.Gone + 1, OpenOrClosed = OPEN };
				open.Enqueue(next, f);
			}
		}
		return null;
	}

	private static bool OnGrid(int x, int y)
	{
		return x >= 0 && x < GRID_SIZE && y >= 0 && y < GRID_SIZE;
	}

	/// <summary>
	/// Octile distance at 8 a square, never above the real cost of the callers' step prices.
	/// </summary>
	private static float Estimate(int x, int y, int endX, int endY)
	{
		int dx = Math.Abs(endX - x);
		int dy = Math.Abs(endY - y);
		return 8f * (Math.Max(dx, dy) + 0.4142f * Math.Min(dx, dy));
	}

	private Path MakePath(uint end)
	{
		List<PathReturnNode> steps = new List<PathReturnNode>();
		uint pos = end;
		while (true)
		{
			PathGridNode node = _nodes[pos];
			steps.Add(new PathReturnNode { Pos = node.Pos, PosX = node.PosX, PosY = node.PosY, Parrent = node.Parrent });
			if (node.Parrent == node.Pos)
			{
				break;
			}
			pos = node.Parrent;
		}

		Point[] points = new Point[steps.Count];
		for (int i = 0; i < steps.Count; i++)
		{
			points[steps.Count - 1 - i] = new Point(steps[i].PosX, steps[i].PosY);
		}
		return new Path(points);
	}
}
