// Stand-in for the Unity engine's Event (the engine is not part of this project): the GUI pass being run.
namespace UnityEngine
{
	public sealed class Event
	{
		public static Event current = new Event { type = EventType.Repaint };

		public EventType type;
		internal bool used;
	}
}
