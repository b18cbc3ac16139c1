using UnityEngine;

/// <summary>
/// Base for grid blockers. location is the grid square, size the number of squares covered.
/// </summary>
public class Obstacle : MonoBehaviour 
{
	public Point	location;
	public int		size;		// number of square it occupies
}
