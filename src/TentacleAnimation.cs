/*
 * Stops the assigned Animation component on request and does nothing when none is assigned.
 */
using UnityEngine;

public class TentacleAnimation : MonoBehaviour 
{
	public Animation animation;
	
	public void StopAnimation()
	{
		if (animation != null)
		{
			animation.Stop();
		}
	}
}
