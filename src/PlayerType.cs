/// <summary>
/// Who plays a side; Human comes first, as BattleManager leaves team 0 at the default outside test mode.
/// </summary>
public enum PlayerType
{
	Human,
	AI,
	None
}
