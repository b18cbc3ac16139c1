// Stand-in for the Unity engine's LineRenderer (the engine is not part of this project): a line renderer that draws nothing.
namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
	}
}
