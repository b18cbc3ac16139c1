// Stand-in for the Unity engine's ParticleEmitter (the engine is not part of this project): emits nothing.
namespace UnityEngine
{
	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
