// Stand-in for the game-service plug-in's GameCenterEventListener (no service here): keeps its name and stays across scenes.
using UnityEngine;

public class GameCenterEventListener : MonoBehaviour
{
	void Awake()
	{
		gameObject.name = "GameCenterEventListener";
		DontDestroyOnLoad(gameObject);
	}
}
