/// <summary>
/// Obstacle kinds: two asteroid sizes and a mine.
/// </summary>
public enum ObstacleType
{
	SmallAsteroid,
	LargeAsteroid,
	NautilidMine
}
