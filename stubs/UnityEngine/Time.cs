// Stand-in for the Unity engine's Time (the engine is not part of this project): simulated time in fixed frames of 1/30 s.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30;
		internal static float levelLoadTime;

		public static float deltaTime { get { return Step; } }
		public static float time { get { return (float)(Player.frame / 30.0); } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
	}
}
