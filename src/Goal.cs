/// <summary>
/// Goals a unit may pursue; None is set to -1, so Attack is 0.
/// </summary>
public enum Goal
{
	None = -1,
	Attack,
	Heal, 
	Distract,
	FireMissile,
	Swarm,
	SeekToDestination
}
