/*
 * Each frame places the main camera on a circle of radius distance around target, raised by
 * elavation, and aims it at target lifted by the same height, going once round every rotationTime
 * seconds.
 */
using UnityEngine;

public class RotateAroundFocalPoint : MonoBehaviour 
{
	public float		distance;
	public float		elavation;
	public Transform	target;
	public float		rotationTime;
	
	private float		angle;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		angle += ((2 * Mathf.PI) / rotationTime) * Time.deltaTime;
		if (angle > (2 * Mathf.PI))
		{
			angle -= (2 * Mathf.PI);
		}
		Vector3 pos = target.transform.position + new Vector3(Mathf.Sin(angle) * distance, elavation, Mathf.Cos(angle) * distance);
		Camera.main.transform.position = pos;
		Vector3 look = target.position;
		look.y += elavation;
		Camera.main.transform.LookAt(look);
	}
}
