// Stand-in for the Unity engine's LogType (the engine is not part of this project): the kinds of log message.
namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Warning,
		Log,
		Exception
	}
}
