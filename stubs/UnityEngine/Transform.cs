// Stand-in for the Unity engine's Transform (the engine is not part of this project): position, rotation and scale in a parent/child hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				Attach(value);
				position = p;
				rotation = r;
				localScale = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		/// <summary>Sets the parent keeping the local values; a child of a prefab becomes part of the prefab.</summary>
		internal void Attach(Transform value)
		{
			if (_parent != null)
			{
				_parent.children.Remove(this);
			}
			_parent = value;
			if (value != null)
			{
				value.children.Add(this);
				if (value.gameObject.template && !gameObject.template)
				{
					MakeTemplate();
				}
			}
		}

		void MakeTemplate()
		{
			gameObject.template = true;
			Player.objects.Remove(gameObject);
			foreach (Transform child in children)
			{
				child.MakeTemplate();
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Multiplies the scales axis by axis and ignores rotation, unlike Unity, whose
			// lossyScale is taken from the world rotation-and-scale matrix and so differs under
			// rotated, non-uniformly scaled parents.
			get { return _parent == null ? localScale : Multiply(_parent.lossyScale, localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Multiply(lossyScale, p);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
			}
			else
			{
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			}
		}

		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			Rotate(axis, angle * 180f / Mathf.PI, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		/// <summary>Turns forward to the target with world up as up; looking straight up or down, +z is up.</summary>
		public void LookAt(Vector3 target)
		{
			Vector3 f = target - position;
			Vector3 up = Vector3.Cross(f, Vector3.up).sqrMagnitude < 1e-8f * f.sqrMagnitude ? Vector3.forward : Vector3.up;
			rotation = Quaternion.LookRotation(f, up);
		}

		static Vector3 Multiply(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
		}
	}
}
