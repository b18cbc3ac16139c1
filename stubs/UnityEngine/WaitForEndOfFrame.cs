// Stand-in for the Unity engine's WaitForEndOfFrame (the engine is not part of this project): a coroutine waits until after this frame's OnGUI.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame
	{
	}
}
