using UnityEngine;

/// <summary>
/// One live T for the whole game: the cached one, else one found in the scene, else a new object
/// named after T that is kept across scene loads.
/// </summary>
public class Manager<T> where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (Find() == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				_instance = go.AddComponent<T>();
				Object.DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	public static bool Exists
	{
		get { return Find() != null; }
	}

	private static T Find()
	{
		if (_instance == null)
		{
			Object[] found = Object.FindObjectsOfType(typeof(T));
			_instance = found.Length > 0 ? (T)found[0] : null;
		}
		return _instance;
	}
}
