using UnityEngine;

public class StartUp :MonoBehaviour
{
	// Use this for initialization
	void Start () {
		// The analytics session starts before the main menu loads.
		FlurryBinding.startSession("YOUR_FLURRY_API_KEY");
		Application.LoadLevel("mainmenu");
	}
}
