/// <summary>
/// Kind of battle being set up or played.
/// </summary>
public enum GameType
{
	Skirmish,
	Campaign,
	Test
}
