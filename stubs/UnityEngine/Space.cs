// Stand-in for the Unity engine's Space (the engine is not part of this project).
namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}
}
