// Stand-in for the Unity engine's Application (the engine is not part of this project): scene loading, quitting, URLs and the log callback.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static string pendingLevel;

		public static string loadedLevelName { get; internal set; }

		public static bool isLoadingLevel { get { return pendingLevel != null; } }

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static void LoadLevel(string name)
		{
			pendingLevel = name;
		}

		public static void LoadLevelAsync(string name)
		{
			pendingLevel = name;
		}

		public static void Quit()
		{
			Player.quit = true;
		}

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine(url);
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			Debug.callback = handler;
		}
	}
}
