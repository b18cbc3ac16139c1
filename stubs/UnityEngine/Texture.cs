// Stand-in for the Unity engine's Texture (the engine is not part of this project): a named size, no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}
}
