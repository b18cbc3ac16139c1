// Stand-in for the Unity engine's Skybox (the engine is not part of this project): holds the sky material.
namespace UnityEngine
{
	public sealed class Skybox : Behaviour
	{
		public Material material;
	}
}
