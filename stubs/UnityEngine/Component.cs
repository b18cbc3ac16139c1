// Stand-in for the Unity engine's Component (the engine is not part of this project): a part of a GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
			internal set { _gameObject = value; }
		}

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public Transform transform { get { return _gameObject.transform; } }
		public Renderer renderer { get { return _gameObject.renderer; } }
		public Camera camera { get { return _gameObject.camera; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			_gameObject.Collect(found);
			return found.ToArray();
		}
	}
}
