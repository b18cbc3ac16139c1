// Stand-in for the Unity engine's Camera (the engine is not part of this project): an orthographic camera looking along its transform's forward.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		internal static List<Camera> all = new List<Camera>();
		const float Aspect = 1024f / 768f;

		public float orthographicSize = 5;

		public Camera()
		{
			all.Add(this);
		}

		/// <summary>The enabled camera on the scene object named "Main Camera".</summary>
		public static Camera main
		{
			get
			{
				all.RemoveAll(c => c.destroyed);
				return all.Find(c => c.enabled && !c.gameObject.template && c.name == "Main Camera");
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * orthographicSize * Aspect;
			float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
			return new Ray(transform.position + transform.right * x + transform.up * y, transform.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (orthographicSize * Aspect) + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
		}
	}
}
