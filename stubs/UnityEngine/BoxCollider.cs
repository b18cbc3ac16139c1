// Stand-in for the Unity engine's BoxCollider (the engine is not part of this project): a box; its world bounds enclose it as the transform turns it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class BoxCollider : Collider
	{
		internal static List<BoxCollider> all = new List<BoxCollider>();

		public Vector3 size = Vector3.one;
		public Vector3 center;

		public BoxCollider()
		{
			all.Add(this);
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 half = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2;
				Quaternion r = transform.rotation;
				Vector3 x = r * new Vector3(half.x, 0, 0), y = r * new Vector3(0, half.y, 0), z = r * new Vector3(0, 0, half.z);
				Vector3 extents = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
				return new Bounds(transform.TransformPoint(center), extents * 2);
			}
		}
	}
}
