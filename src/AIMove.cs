/*
 * Plain data record tying an acting ship to its chosen action, path, destination and target ship.
 */
using UnityEngine;

public struct AIMove
{
	public ShipInfo Actor;
	public AIMoveAction Action;
	public Path Path;
	public Point Destination;
	public ShipInfo Target;
}
