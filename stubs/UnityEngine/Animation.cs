// Stand-in for the Unity engine's Animation (the engine is not part of this project): plays nothing.
namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		public void Stop()
		{
		}
	}
}
