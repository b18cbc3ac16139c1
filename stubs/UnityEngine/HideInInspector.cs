// Stand-in for the Unity engine's HideInInspector (the engine is not part of this project): an editor hint, ignored.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute
	{
	}
}
