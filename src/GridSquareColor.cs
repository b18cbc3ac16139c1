/// <summary>
/// Highlight colours a grid square can take, with None as the zero default.
/// </summary>
public enum GridSquareColor
{
	None,
	Blue,
	Yellow,
	Green,
	Red,
	BrightGreen,
	Orange,
	Teal
}
