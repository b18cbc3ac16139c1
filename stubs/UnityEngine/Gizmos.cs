// Stand-in for the Unity engine's Gizmos (the engine is not part of this project): editor drawing, never shown.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;

		public static void DrawIcon(Vector3 center, string name)
		{
		}
	}
}
