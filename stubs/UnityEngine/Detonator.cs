// Stand-in for the explosion-effects asset's Detonator (no particle effects here): an explosion that only removes its object when told to.
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public float duration;
	public float destroyTime;

	public void Explode()
	{
		if (destroyTime > 0f)
		{
			Destroy(gameObject, destroyTime);
		}
	}
}
