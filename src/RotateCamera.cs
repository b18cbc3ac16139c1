using UnityEngine;

public class RotateCamera : MonoBehaviour 
{
	public float speed;
	
	// Use this for initialization
	void Start () 
	{
		// Resumes from the angle stored in GlobalData, so the spin carries on across scenes.
		Vector3 angle = new Vector3(0, Manager<GlobalData>.Instance.RotatingCameraY, 0);
		gameObject.camera.transform.eulerAngles = angle;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// speed is in degrees per second.
		gameObject.camera.transform.Rotate(Vector3.up, Time.deltaTime * speed);
		Manager<GlobalData>.Instance.RotatingCameraY = gameObject.camera.transform.eulerAngles.y;
	}
}
