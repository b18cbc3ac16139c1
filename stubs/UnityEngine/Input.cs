// Stand-in for the Unity engine's Input (the engine is not part of this project): the mouse as the player sets it.
namespace UnityEngine
{
	public static class Input
	{
		internal static bool held;
		internal static bool wasHeld;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && held && !wasHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !held && wasHeld;
		}
	}
}
