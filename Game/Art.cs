using System.IO;
using UnityEngine;

/// <summary>
/// Blank placeholder art made in code, in place of the engine's imported assets, and the plain text
/// files of Game/data.
/// </summary>
public static class Art
{
	static GUISkin _skin;

	public static GUISkin Skin
	{
		get
		{
			if (_skin == null)
				_skin = new GUISkin();
			return _skin;
		}
	}

	public static Texture2D Texture(string name)
	{
		return Texture(name, 64, 64);
	}

	public static Texture2D Texture(string name, int width, int height)
	{
		Texture2D texture = new Texture2D(width, height);
		texture.name = name;
		return texture;
	}

	public static AudioClip Clip()
	{
		return new AudioClip();
	}

	public static Material Material()
	{
		return new Material(Shader.Find("Diffuse"));
	}

	public static TextAsset Text(string file)
	{
		return new TextAsset(File.ReadAllText(DataPath(file)));
	}

	public static string[] Lines(string file)
	{
		return File.ReadAllLines(DataPath(file));
	}

	static string DataPath(string file)
	{
		return System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", file);
	}
}
