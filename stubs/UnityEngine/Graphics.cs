// Stand-in for the Unity engine's Graphics (the engine is not part of this project): a texture drawn in OnGUI is recorded like GUI.DrawTexture.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
		{
			GUI.DrawTexture(screenRect, texture);
		}
	}
}
