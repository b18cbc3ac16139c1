// Stand-in for the Unity engine's AudioClip (the engine is not part of this project): a silent placeholder.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}
}
