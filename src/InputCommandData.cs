using UnityEngine;


//this gets processed by a hierarchy of classes, each class calling the next
public struct InputCommandData {
	public InputCommand Command;
	public Vector2 Position;
	public Vector2 PositionDelta;
	
	/// <summary>
	/// Used for logging the command as it passes through the handlers.
	/// </summary>
	public override string ToString() {
		return string.Format("[InputCommandData] {0} {1} {2}", Command, Position, PositionDelta);
	}
}
