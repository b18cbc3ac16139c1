/// <summary>
/// Kinds of move an AI-planned action can take, from holding to firing a missile.
/// </summary>
public enum AIMoveAction
{
	Hold,
	Move,
	Adjust,
	FireMissile
}
