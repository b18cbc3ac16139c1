using UnityEngine;
using System.Collections;

public class Orientation : MonoBehaviour 
{
	// transform is specified instead of using 'gameObject' so that we can specify the parent node
	public Transform 	transformToOrientate;	// published variable
	
	private float		defaultOrientation;	
	private bool		reversed;
	
	// initialisation
	void Start()
	{
		defaultOrientation = Mathf.Round(transformToOrientate.rotation.eulerAngles.y);
		reversed = false;
	}
	
	public void ReverseOrientation()
	{
		StartCoroutine(_ReverseOrientation());
	}
	
	private IEnumerator _ReverseOrientation()
	{
		// Eighteen steps of 10 degrees, 0.05 s apart: a half-turn in about 0.9 s.
		for (int i = 0; i < 180; i += 10)
		{
			transformToOrientate.Rotate(Vector3.up, 10.0f, Space.World);
			
			yield return new WaitForSeconds(0.05f);
		}
		
		// The flag flips only when the half-turn ends. A call made mid-turn starts a second
		// coroutine alongside the first.
		reversed = !reversed;
	}
	
	public void ResetOrientation()
	{
		// One more half-turn brings the transform back to its starting facing. Nothing happens
		// when it is not reversed.
		if (reversed)
		{
			StartCoroutine(_ReverseOrientation());
		}
	}
}
