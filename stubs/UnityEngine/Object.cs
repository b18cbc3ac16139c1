// Stand-in for the Unity engine's Object (the engine is not part of this project): names, copying, destroying, and null for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, t =>
			{
				t.position = position;
				t.rotation = rotation;
			});
		}

		/// <summary>Copies the hierarchy into the scene, places it, then wakes the copy.</summary>
		static Object Instantiate(Object original, Action<Transform> place)
		{
			GameObject template = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(template, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			copy.name = template.name + "(Clone)";
			place?.Invoke(copy.transform);
			Player.AwakeAll(copy);
			return map[original];
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(g.name);
			map[g] = copy;
			map[g.transform] = copy.transform;
			copy.transform.Attach(parent);
			copy.transform.localPosition = g.transform.localPosition;
			copy.transform.localRotation = g.transform.localRotation;
			copy.transform.localScale = g.transform.localScale;
			foreach (Component c in g.components)
			{
				if (!(c is Transform))
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.gameObject = copy;
					copy.components.Add(cc);
					map[c] = cc;
				}
			}
			foreach (Transform child in g.transform.children)
			{
				Copy(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>Copies the public fields, pointing references into the template at the copy's own objects.</summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!f.IsInitOnly)
				{
					f.SetValue(to, Repoint(f.GetValue(from), map));
				}
			}
		}

		static object Repoint(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				if (a.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
				{
					for (int i = 0; i < a.Length; i++)
					{
						copy.SetValue(Repoint(a.GetValue(i), map), i);
					}
				}
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list)
				{
					copy.Add(Repoint(item, map));
				}
				return copy;
			}
			return v;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj != null)
			{
				Player.destroys.Add((obj, Time.time + t));
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
			while (t.parent != null)
			{
				t = t.parent;
			}
			t.gameObject.kept = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Player.objects)
			{
				if (!g.destroyed)
				{
					foreach (Component c in g.components)
					{
						if (type.IsInstanceOfType(c))
						{
							found.Add(c);
						}
					}
				}
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}
}
