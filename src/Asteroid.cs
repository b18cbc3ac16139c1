/*
 * Adds one randomly chosen model as a child, scaled to the obstacle's size and randomly turned. It
 * then moves the object by half that size along x and against z, and spins it every frame about a
 * random unit axis at a random speed.
 */
using UnityEngine;

public class Asteroid : Obstacle
{
	public GameObject[] models;
	
	Vector3 rotationVector;
	float rotationSpeed;
	
	#region MonoBehaviour
	
	void Start ()
	{
		// This is read before the half-size shift below, so it keeps the unshifted position.
		location		= new Point(transform.position);
	
		GameObject model = (GameObject)GameObject.Instantiate(models[Random.Range(0,models.Length)]);
		model.transform.parent = gameObject.transform;
		model.transform.localScale = new Vector3(size,size,size);
		model.transform.localPosition = Vector2.zero;
		model.transform.localRotation = Quaternion.Euler(Random.Range(0,360),Random.Range(0,360),Random.Range(0,360));
		
		Vector3 pos = transform.position;
		pos.x += size/2f;
		pos.z -= size/2f;
			
		transform.position = pos;
		
		rotationVector = new Vector3(Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f));
		rotationVector.Normalize();
		rotationSpeed = Random.Range(0.5f,2.0f);
	}
	
	void Update ()
	{
		transform.RotateAroundLocal(rotationVector,Time.deltaTime * rotationSpeed);
	}
	#endregion
}
