// Stand-in for the game-service plug-in's GameCenterAchievement (no service here): a player's progress on one achievement.
public class GameCenterAchievement
{
	public string identifier;
	public bool completed;
	public float percentComplete;
}
