/*
 * Checks ConfigGrid's drag-and-drop rules on a grid built directly, without a scene. A palette
 * drag is started by ship index and ended at a screen position, and EndDrag reports whether the
 * ship was placed. A placed ship can be picked up again by position, which also hands back the
 * index it came from.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ConfigGridTests
{
	private static readonly Vector2 Origin = new Vector2(100, 100);

	// as ConfigStrikeGroup sets up a grid: a 1x1 fighter and a 2x2 corvette
	private static ConfigGrid Make()
	{
		ConfigGrid grid = new ConfigGrid();
		grid.gridSquareTexture = new Texture2D(64, 64);
		grid.origin = Origin;
		grid.shipSize = new Vector2[] { new Vector2(1, 1), new Vector2(2, 2) };
		grid.shipType = new List<ShipType> { ShipType.HumanFigher, ShipType.HumanCorvette };
		grid.Active = true;
		return grid;
	}

	/// <summary>
	/// Gives the centre of cell (x, y), so a drop lands well inside that cell rather than on a
	/// border; for example, cell (3, 3) is at Origin plus 3.5 squares on each axis.
	/// </summary>
	private static Vector3 CellPos(int x, int y)
	{
		return new Vector3(Origin.x + (x + 0.5f) * ConfigGrid.SQUARE_SIZE, Origin.y + (y + 0.5f) * ConfigGrid.SQUARE_SIZE, 0);
	}

	[Fact]
	public void OverlappingDropIsRefused()
	{
		ConfigGrid grid = Make();
		grid.StartDrag(0, new Texture2D(64, 64));
		Assert.True(grid.EndDrag(CellPos(3, 3)));

		grid.StartDrag(1, new Texture2D(64, 64));
		// The 2x2 corvette at cell (3, 3) would cover the fighter already there, so the drop is
		// refused and only one ship stays.
		Assert.False(grid.EndDrag(CellPos(3, 3)));
		Assert.Single(grid.Ships);
	}

	[Fact]
	public void PickedUpShipDroppedOffTheGridIsGone()
	{
		ConfigGrid grid = Make();
		grid.StartDrag(1, new Texture2D(64, 64));
		grid.EndDrag(CellPos(4, 4));

		ConfiguredShip pickedUp = null;
		int paletteIndex = -1;
		// Picking up at the corvette's cell returns palette index 1 through the ref argument, the
		// index it was dragged from.
		Assert.True(grid.StartDrag(CellPos(4, 4), ref pickedUp, ref paletteIndex));
		Assert.Equal(1, paletteIndex);
		// A point 50 units left of the origin is off the grid, so the drop fails and the picked-up
		// ship is not put back.
		Assert.False(grid.EndDrag(new Vector3(Origin.x - 50, Origin.y, 0)));
		Assert.Empty(grid.Ships);
	}
}
