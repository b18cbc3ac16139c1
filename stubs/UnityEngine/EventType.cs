// Stand-in for the Unity engine's EventType (the engine is not part of this project): the GUI passes.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown,
		MouseUp,
		MouseDrag,
		Repaint
	}
}
