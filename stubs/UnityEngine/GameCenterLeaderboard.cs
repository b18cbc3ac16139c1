// Stand-in for the game-service plug-in's GameCenterLeaderboard (no service here): a leaderboard's id and title.
public class GameCenterLeaderboard
{
	public string leaderboardId;
	public string title;
}
