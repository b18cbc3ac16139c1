/// <summary>
/// A campaign ship carried to the next battle.
/// </summary>
public class SavedShip
{
	public ShipType ShipType;
	public int LifePoints;
}
