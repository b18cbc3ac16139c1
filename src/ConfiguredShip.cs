using UnityEngine;

/// <summary>
/// A ship deployed on the strike-group grid; area is in cells.
/// </summary>
public class ConfiguredShip
{
	public ShipType shipType;
	public Rect area;
	public Texture2D sprite;
}
