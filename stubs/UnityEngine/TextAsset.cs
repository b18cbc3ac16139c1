// Stand-in for the Unity engine's TextAsset (the engine is not part of this project): a text made in code.
namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}
}
