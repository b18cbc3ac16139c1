// Stand-in for the Unity engine's Bounds (the engine is not part of this project).
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size / 2;
		}

		public Vector3 max { get { return center + extents; } }
	}
}
