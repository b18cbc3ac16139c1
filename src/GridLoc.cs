/*
 * Per-square grid record holding ship and hulk occupants, tile, range flag, highlight colour and
 * obstacle.
 */
using UnityEngine;

public struct GridLoc
{
	public ShipInfo Ship;
	public ShipInfo Hulk;
	public GridSquare Tile;
	public bool InRange;
	public GridSquareColor Color;
	public Obstacle Obstacle;
}
