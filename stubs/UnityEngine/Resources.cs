// Stand-in for the Unity engine's Resources (the engine is not part of this project): nothing to unload.
namespace UnityEngine
{
	public static class Resources
	{
		public static void UnloadUnusedAssets()
		{
		}
	}
}
