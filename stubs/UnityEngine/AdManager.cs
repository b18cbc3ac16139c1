// Stand-in for the ads plug-in's AdManager (no ad service here): whether the banner is showing.
public static class AdManager
{
	public static bool adViewIsShowing;
}
