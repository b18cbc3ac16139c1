// Stand-in for the game-service plug-in's GameCenterBinding (the real service isn't available here): signs in one local player, keeps the scores and achievements reported during the run and, when shown, prints each leaderboard and achievement with what was reported; answers come through GameCenterManager.
using System;
using System.Collections.Generic;

public static class GameCenterBinding
{
	// The game's leaderboards and achievements as set up on the service
	static readonly string[] Leaderboards = { "SkirmishWinsEasy", "SkirmishWinsStandard", "SkirmishWinsHard", "FastestCampaignCompletionTime", "FastestCampaignCompletionTimeClassic" };
	static readonly string[] Achievements = { "KillNautilid", "KillWarrior", "KillNautilid2", "KillNautilid3", "FriendlyFire", "MissileMaster", "WarHero", "WinSkirmishEasy", "WinSkirmishStandard", "WinSkirmishHard", "Win10Battles", "Win25Battles", "Win50Battles" };
	static readonly Dictionary<string, int> _scores = new Dictionary<string, int>();
	static readonly Dictionary<string, float> _achievements = new Dictionary<string, float>();

	public static void authenticateLocalPlayer()
	{
		GameCenterManager.Authenticated();
	}

	public static string playerAlias()
	{
		return "Local Player";
	}

	public static string playerIdentifier()
	{
		return "G:1";
	}

	public static void loadLeaderboardTitles()
	{
		List<GameCenterLeaderboard> leaderboards = new List<GameCenterLeaderboard>();
		foreach (string id in Leaderboards)
		{
			leaderboards.Add(new GameCenterLeaderboard { leaderboardId = id, title = id });
		}
		GameCenterManager.Loaded(leaderboards);
	}

	public static void retrieveScoresForPlayerId(string playerId, string leaderboardId)
	{
		List<GameCenterScore> scores = new List<GameCenterScore>();
		if (_scores.ContainsKey(leaderboardId))
		{
			scores.Add(new GameCenterScore { category = leaderboardId, value = _scores[leaderboardId], formattedValue = _scores[leaderboardId].ToString() });
		}
		GameCenterManager.Loaded(scores);
	}

	public static void reportScore(int score, string leaderboardId)
	{
		_scores[leaderboardId] = score;
	}

	public static void retrieveAchievementMetadata()
	{
		List<GameCenterAchievementMetadata> metadata = new List<GameCenterAchievementMetadata>();
		foreach (string id in Achievements)
		{
			metadata.Add(new GameCenterAchievementMetadata { identifier = id, description = id });
		}
		GameCenterManager.Loaded(metadata);
	}

	public static void getAchievements()
	{
		List<GameCenterAchievement> achievements = new List<GameCenterAchievement>();
		foreach (KeyValuePair<string, float> a in _achievements)
		{
			achievements.Add(new GameCenterAchievement { identifier = a.Key, percentComplete = a.Value, completed = a.Value >= 100f });
		}
		GameCenterManager.Loaded(achievements);
	}

	public static void reportAchievement(string identifier, float percentComplete)
	{
		_achievements[identifier] = percentComplete;
	}

	public static void resetAchievements()
	{
		_achievements.Clear();
	}

	public static void showLeaderboards()
	{
		foreach (string id in Leaderboards)
		{
			Console.WriteLine("Leaderboard " + id + ": " + (_scores.ContainsKey(id) ? _scores[id].ToString() : "no score yet"));
		}
	}

	public static void showAchievements()
	{
		foreach (string id in Achievements)
		{
			Console.WriteLine("Achievement " + id + ": " + (_achievements.ContainsKey(id) ? _achievements[id] + "%" : "no progress yet"));
		}
	}
}
