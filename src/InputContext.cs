/// <summary>
/// Named input contexts, ranging from choosing an action or dragging a ship to paused.
/// </summary>
public enum InputContext
{
	ChooseAction,
	DragShip,
	LookAround,
	MoveSelector,
	ChooseTarget,
	GetTap,
	Paused
}
