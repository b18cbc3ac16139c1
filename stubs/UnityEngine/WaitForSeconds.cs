// Stand-in for the Unity engine's WaitForSeconds (the engine is not part of this project): a coroutine waits that many simulated seconds.
namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
