// Stand-in for the Unity engine's GUIStyle (the engine is not part of this project): a named style; text measures 8 pixels a character, 20 high.
namespace UnityEngine
{
	public sealed class GUIStyle
	{
		public string name = "";

		public static implicit operator GUIStyle(string name)
		{
			return GUI.skin.GetStyle(name);
		}

		public Vector2 CalcSize(GUIContent content)
		{
			return new Vector2(8 * (content.text ?? "").Length, 20);
		}
	}
}
