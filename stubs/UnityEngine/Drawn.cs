// Part of the stand-in engine's player (the engine is not part of this project): one thing the last Repaint pass drew.
namespace UnityEngine
{
	public class Drawn
	{
		public string Kind;
		public string Text;
		public Rect Rect;
		public bool Enabled;
		public int Depth;
		public Color Color;
		public string Style;
	}
}
