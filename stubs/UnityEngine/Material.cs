// Stand-in for the Unity engine's Material (the engine is not part of this project): a colour and a texture.
namespace UnityEngine
{
	public sealed class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader)
		{
		}

		public void SetColor(string propertyName, Color color)
		{
			this.color = color;
		}
	}
}
