// Stand-in for the Unity engine's Shader (the engine is not part of this project): a name only.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}
}
