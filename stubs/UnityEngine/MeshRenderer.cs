// Stand-in for the Unity engine's MeshRenderer (the engine is not part of this project): a mesh renderer that draws nothing.
namespace UnityEngine
{
	public sealed class MeshRenderer : Renderer
	{
	}
}
