// Stand-in for the Unity engine's Behaviour (the engine is not part of this project): a component that can be switched off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		public bool enabled = true;
	}
}
