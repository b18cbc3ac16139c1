/// <summary>
/// Holds a destroyed ship together with its IsAttacker flag.
/// </summary>
public class ShipDestroyedEventArgs
{
	public ShipInfo DeadShip { get; set; }
	public bool		IsAttacker {get; set; }
}
