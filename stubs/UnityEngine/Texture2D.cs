// Stand-in for the Unity engine's Texture2D (the engine is not part of this project): a blank placeholder of a size.
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
