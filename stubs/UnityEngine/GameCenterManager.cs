// Stand-in for the game-service plug-in's GameCenterManager (no service here): holds the events the service answers through and raises GameCenterBinding's answers a frame later.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action<List<GameCenterScore>> scoresForPlayerIdLoaded;
	public static event Action<string> retrieveScoresForPlayerIdFailed;
	public static event Action<string> reportScoreFailed;
	public static event Action<List<GameCenterLeaderboard>> categoriesLoaded;
	public static event Action<string> loadCategoryTitlesFailed;
	public static event Action<List<GameCenterAchievement>> achievementsLoaded;
	public static event Action<string> loadAchievementsFailed;
	public static event Action<List<GameCenterAchievementMetadata>> achievementMetadataLoaded;
	public static event Action<string> reportAchievementFailed;

	static GameCenterManager _driver;

	void Awake()
	{
		// Keeps its name and stays across scenes, as the plug-in's manager does
		gameObject.name = "GameCenterManager";
		DontDestroyOnLoad(gameObject);
		_driver = this;
	}

	internal static void Authenticated()
	{
		Later(delegate { Raise(playerAuthenticated); });
	}

	internal static void Loaded(List<GameCenterScore> scores)
	{
		Later(delegate { Raise(scoresForPlayerIdLoaded, scores); });
	}

	internal static void Loaded(List<GameCenterLeaderboard> leaderboards)
	{
		Later(delegate { Raise(categoriesLoaded, leaderboards); });
	}

	internal static void Loaded(List<GameCenterAchievement> achievements)
	{
		Later(delegate { Raise(achievementsLoaded, achievements); });
	}

	internal static void Loaded(List<GameCenterAchievementMetadata> achievements)
	{
		Later(delegate { Raise(achievementMetadataLoaded, achievements); });
	}

	/// <summary>
	/// Answers on the next frame, from a manager made here when no scene has one.
	/// </summary>
	static void Later(Action answer)
	{
		if (_driver == null)
		{
			_driver = new GameObject("GameCenterManager").AddComponent<GameCenterManager>();
		}
		_driver.StartCoroutine(Answer(answer));
	}

	static IEnumerator Answer(Action answer)
	{
		yield return null;
		answer();
	}

	static void Raise(Delegate handlers, params object[] args)
	{
		if (handlers == null)
		{
			return;
		}
		foreach (Delegate handler in handlers.GetInvocationList())
		{
			// Listeners destroyed since they subscribed (a new start in the same process) hear nothing
			if (!(handler.Target is UnityEngine.Object) || (UnityEngine.Object)handler.Target != null)
			{
				handler.DynamicInvoke(args);
			}
		}
	}
}
