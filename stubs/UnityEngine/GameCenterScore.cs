// Stand-in for the game-service plug-in's GameCenterScore (no service here): a player's score on one leaderboard.
public class GameCenterScore
{
	public string category;
	public int value;
	public string formattedValue;
}
