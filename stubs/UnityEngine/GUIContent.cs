// Stand-in for the Unity engine's GUIContent (the engine is not part of this project): a control's text and image.
namespace UnityEngine
{
	public sealed class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}
	}
}
