// Stand-in for the game-service plug-in's GameCenterAchievementMetadata (no service here): an achievement as set up on the service.
public class GameCenterAchievementMetadata
{
	public string identifier;
	public string description;
	public int maximumPoints;
}
