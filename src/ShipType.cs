/// <summary>
/// Kind of ship; the values index ShipFactory's costs and ShipSelector's sprites, so the order is fixed.
/// </summary>
public enum ShipType
{
	HumanFigher,
	HumanHeavyFighter,
	HumanCorvette,
	HumanDestroyer,
	HumanTransport,
	NautilidFighter,
	NautilidBomber,
	NautilidGunship,
	NautilidWarrior,
	NautilidHive,
	NautilidTransport
}
