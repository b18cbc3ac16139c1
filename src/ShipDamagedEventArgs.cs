// When a ship takes damage, information about that event is published through the Pubsub system
// More info allows the UI to display more detail
public class ShipDamagedEventArgs 
{
	/// <summary>
	/// Payload for a ship damage event: the ship hit and details of that hit.
	/// </summary>
	public ShipInfo Ship { get; set; }
	public int		Damage { get; set; }
	public bool		CriticalHit { get; set; }
}
