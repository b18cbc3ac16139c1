// Stand-in for the ads plug-in's AdBinding (no ad service here): writes the banner calls to the log and marks the banner shown or gone.
using UnityEngine;

public static class AdBinding
{
	public static void createAdBanner(bool bannerOnBottom)
	{
		Debug.Log("Ad banner created");
		AdManager.adViewIsShowing = true;
	}

	public static void fireHideShowEvents(bool fire)
	{
		Debug.Log("Ad banner events: " + fire);
	}

	public static void destroyAdBanner()
	{
		Debug.Log("Ad banner destroyed");
		AdManager.adViewIsShowing = false;
	}
}
