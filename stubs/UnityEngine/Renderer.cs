// Stand-in for the Unity engine's Renderer (the engine is not part of this project): draws nothing; holds a material, its bounds come from the transform.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material;

		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
}
