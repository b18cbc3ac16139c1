// Stand-in for the Unity engine's Physics (the engine is not part of this project): casts rays against the world boxes of the scene's BoxColliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			RaycastHit[] hits = RaycastAll(ray, float.PositiveInfinity);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		/// <summary>Every hit within the distance, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			BoxCollider.all.RemoveAll(b => b.destroyed);
			foreach (BoxCollider box in BoxCollider.all)
			{
				if (!box.gameObject.template && Hit(ray, box.bounds, out float d) && d <= distance)
				{
					hits.Add(new RaycastHit { collider = box, distance = d });
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		static bool Hit(Ray ray, Bounds b, out float distance)
		{
			float near = 0, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z - b.extents.z };
			float[] max = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}
}
