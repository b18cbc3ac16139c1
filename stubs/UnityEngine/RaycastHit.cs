// Stand-in for the Unity engine's RaycastHit (the engine is not part of this project): what a ray hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}
}
