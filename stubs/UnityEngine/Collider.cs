// Stand-in for the Unity engine's Collider (the engine is not part of this project): a shape that rays can hit.
namespace UnityEngine
{
	public class Collider : Component
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
}
