using UnityEngine;

public class FPS : MonoBehaviour 
{
    private float _fps;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Instantaneous rate from a single frame, e.g. 0.02 s gives 50. It is not averaged.
        _fps = Mathf.Round(1.0f / Time.deltaTime);
	}

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 100, 30), _fps.ToString() + " fps");
    }
}
