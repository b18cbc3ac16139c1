// Stand-in for the Unity engine's NetworkReachability (the engine is not part of this project): whether the network can be reached.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}
}
