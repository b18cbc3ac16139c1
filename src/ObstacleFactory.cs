using UnityEngine;

public class ObstacleFactory : MonoBehaviour 
{
	public GameObject smallAsteroidPrefab;
	public GameObject largeAsteroidPrefab;
	public GameObject nautilidMinePrefab;
	
	// obstacles are placed at the intersections of the grid, so x and y are amounts, not indices
	public GameObject CreateObstacle(int gridX, int gridY, ObstacleType obstacleType)
	{
		// An ObstacleType not listed leaves this null, and setting the position then throws.
		GameObject obstacle = null;
		
		switch (obstacleType)
		{
		case ObstacleType.SmallAsteroid:
			obstacle = (GameObject)Instantiate(smallAsteroidPrefab);
			break;
			
		case ObstacleType.LargeAsteroid:
			obstacle = (GameObject)Instantiate(largeAsteroidPrefab);
			break;
			
		case ObstacleType.NautilidMine:
			obstacle = (GameObject)Instantiate(nautilidMinePrefab);
			break;
		}
		
		// the origin of the grid is in the center square
		obstacle.transform.position = new Vector3(gridX, 0.5f, -gridY);
		
		return obstacle;
	}
}
