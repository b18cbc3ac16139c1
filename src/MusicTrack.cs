/// <summary>
/// Music tracks that can be chosen, with None as the zero value.
/// </summary>
public enum MusicTrack
{
	None,
	Theme,
	Gameplay
}
