// Stand-in for the analytics plug-in's FlurryBinding (the real service isn't available here): writes what it is given to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryBinding
{
	public static void startSession(string apiKey)
	{
		Debug.Log("Analytics session: " + apiKey);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("Analytics event: " + eventName);
	}

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Debug.Log("Analytics event: " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}
