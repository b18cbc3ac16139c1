using UnityEngine;

/// <summary>
/// Prefabs that several scenes share: the camera fade, the confirm dialog and the options panel.
/// </summary>
public static class Prefabs
{
	public static GameObject Fader()
	{
		GameObject go = Player.Prefab("CameraFader");
		CameraFader fader = go.AddComponent<CameraFader>();
		fader.color = Color.black;
		fader.whiteTexture = Art.Texture("white", 4, 4);
		fader._fadeTime = 0.5f;
		return go;
	}

	public static GameObject ConfirmDialog()
	{
		GameObject go = Player.Prefab("ConfirmDialog");
		ConfirmDialog dialog = go.AddComponent<ConfirmDialog>();
		dialog.skin = Art.Skin;
		dialog.panel = Panel(go, new Vector2(312, 294), new Vector2(312, -200), 0.25f);
		return go;
	}

	/// <summary>
	/// The options panel, shown with its toggles at the given GUI height.
	/// </summary>
	public static GameObject Options(float y)
	{
		GameObject go = Player.Prefab("Options");
		Options options = go.AddComponent<Options>();
		options.skin = Art.Skin;
		options.selectedSound = Art.Clip();
		options.panel = Panel(go, new Vector2(0, y), new Vector2(0, -60), 0.3f);
		return go;
	}

	/// <summary>
	/// Adds a sliding panel to the object, moving between the hidden and shown GUI offsets.
	/// </summary>
	public static SlidingUIPanel Panel(GameObject go, Vector2 visible, Vector2 invisible, float time)
	{
		SlidingUIPanel panel = go.AddComponent<SlidingUIPanel>();
		panel.visiblePosition = visible;
		panel.invisiblePosition = invisible;
		panel.changeStateTime = time;
		panel.whooshAudio = Art.Clip();
		return panel;
	}
}
