/// <summary>
/// Gesture kinds an input command can represent, with None as the zero default.
/// </summary>
public enum InputCommand
{
	None,
	Press,
	Tap,
	StartDrag,
	Drag,
	DragReleased,
	DoubleTap
}
