/*
 * Cross-fades a full-screen background through its texture list in a loop, holding each image for
 * five seconds and then blending into the next over transitionTime seconds, wrapping from the last
 * texture back to the first.
 */
using UnityEngine;

public class CyclingBackground : MonoBehaviour 
{
	public Texture2D[] backgroundTexture;
	public float transitionTime;

	float alpha;
	int currentBackground;
	float timer;

	// Use this for initialization
	void Start () 
	{
		currentBackground = 0;
		alpha = 1.0f;
		timer = 5.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (timer > 0)
		{
			timer -= Time.deltaTime;
			if (timer < 0)
			{
				timer = 0;
			}
			return;
		}
		// Alpha falls from 1 to 0 over transitionTime seconds while OnGUI draws the next texture
		// at 1 − alpha on top.
		alpha -= Time.deltaTime / transitionTime;
		if (alpha < 0)
		{
			currentBackground++;
			// With three textures, index 2 wraps back to 0.
			currentBackground = currentBackground % backgroundTexture.Length;
			alpha = 1.0f;
			timer = 5;
		}
	}

	void OnGUI()
	{
		Rect screen = new Rect(0, 0, Screen.width, Screen.height);
		GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		GUI.DrawTexture(screen, backgroundTexture[currentBackground]);
		// While holding, alpha is exactly 1, so only the current texture is drawn.
		if (alpha != 1.0f)
		{
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f - alpha);
			GUI.DrawTexture(screen, backgroundTexture[(currentBackground + 1) % backgroundTexture.Length]);
		}
	}
}
