/*
 * Calls FindPath with a cost callback over from and to cells plus a search limit. A negative cost
 * must block a step, and a too-small limit or an unreachable goal must give null.
 */
using UnityEngine;
using Xunit;

public class PathFinderTests
{
	private static float Step(int fromX, int fromY, int toX, int toY)
	{
		// Cost is 8 times the squared distance, so a straight step costs 8 and a diagonal one 16.
		return 8f * ((fromX - toX) * (fromX - toX) + (fromY - toY) * (fromY - toY));
	}

	private static PathFinder Make()
	{
		Session.Begin();
		return new GameObject("PathFinder").AddComponent<PathFinder>();
	}

	[Fact]
	public void NegativeCostBlocksTheStep()
	{
		// a wall at x 5 with one gap at the bottom row
		Path path = Make().FindPath(0, 0, 10, 0, (fx, fy, tx, ty) => tx == 5 && ty < 63 ? -1f : Step(fx, fy, tx, ty), 200);

		Assert.Equal(new Point(10, 0), path.EndPoint);
		for (int i = 0; i < path.Length; i++)
		{
			Assert.False(path[i].X == 5 && path[i].Y < 63);
		}
	}

	[Fact]
	public void SearchLimitBoundsTheSteps()
	{
		PathFinder finder = Make();

		// Twenty straight steps give a path of 21 points, which a limit of 10 can't reach but 50
		// can.
		Assert.Null(finder.FindPath(0, 0, 20, 0, Step, 10));
		Assert.Equal(21, finder.FindPath(0, 0, 20, 0, Step, 50).Length);
	}

	[Fact]
	public void UnreachableEndGivesNull()
	{
		// Only the goal cell is closed, so even a large limit gives null.
		Assert.Null(Make().FindPath(0, 0, 10, 10, (fx, fy, tx, ty) => tx == 10 && ty == 10 ? -1f : Step(fx, fy, tx, ty), 1000));
	}
}
