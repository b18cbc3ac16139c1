using UnityEngine;

public class NautilidMine : Obstacle 
{
	public Detonator		explosion;
	public GameObject		mesh;
	public AudioClip		explosionSound;
	
	// initialisation
	void Start () 
	{
		// minefield creation can have them slightly overlapping, because we can't have float locations
		Vector3 pos = transform.position;
		// Moves the mine half a square from the grid intersection it was placed on. location is
		// read after the shift, so it names that square.
		pos.x += 0.5f;
		pos.z -= 0.5f;
		pos.y = 0.5f;
		transform.position = pos;
		
		location = new Point(transform.position);
	}
	
	void Update () 
	{
		// Rotate takes degrees, so this spins about 3.14 degrees per second.
		transform.Rotate(Vector3.up, Mathf.PI * Time.deltaTime);
	}
			

	// start the explosion and play its sound
	public void Explode()
	{
		explosion.Explode();
		Manager<AudioManager>.Instance.Play(explosionSound);
		
		// hide the mesh and cleanup object
		Destroy(mesh, 0.2f);
		// The object lives 0.1 s past the explosion's duration.
		Destroy(gameObject, explosion.duration + 0.1f);
	}
}
