// Stand-in for the Unity engine's AudioListener (the engine is not part of this project): hears nothing.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
	}
}
