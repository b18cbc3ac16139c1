/*
 * Each public builder fills one screen's UI component with the shared skin, a background and a
 * sound from Art, then hands it that screen's scanline effect. Every builder starts with
 * ScreenObject, which makes the turning camera and the screen object and adds the ScanlineEffect
 * to it, so the GetComponent lookups that follow find that same effect. The arrays of labels,
 * texts, textures and rects are filled in parallel, so one index names the same button, page or
 * ship in each of them.
 */
using UnityEngine;

/// <summary>
/// Builds the data archives, their four files, the help pages and the leaderboards screen: each a
/// screen object with its scanline renderer, over a menu camera that keeps turning.
/// </summary>
public static class ArchiveScenes
{
	public static void DataArchives()
	{
		GameObject go = ScreenObject("DataArchives");
		DataArchivesUI ui = go.AddComponent<DataArchivesUI>();
		ui.skin = Art.Skin;
		ui.backgroundTexture = Art.Texture("archives_background", 1024, 768);
		ui.blipSound = Art.Clip();
		ui.scanlineRenderer = go.GetComponent<ScanlineEffect>();
		ui.buttonText = new string[] { "Story", "Timeline", "Alliance Ships", "Nautilid Intel" };
		// Icons and rects are sized from buttonText, so adding a label adds a button; index i
		// pairs the label, the texture archive_icon plus i, and the rect.
		ui.buttonIconTextures = new Texture2D[ui.buttonText.Length];
		ui.buttonRect = new Rect[ui.buttonText.Length];
		for (int i = 0; i < ui.buttonText.Length; i++)
		{
			ui.buttonIconTextures[i] = Art.Texture("archive_icon" + i);
			// Buttons step 230 pixels apart and are 200 wide: x is 72, 302, 532 and 762, so the
			// last ends at 962 on the 1024-wide background.
			ui.buttonRect[i] = new Rect(72 + i * 230, 250, 200, 200);
		}
	}

	public static void Story()
	{
		GameObject go = ScreenObject("Story");
		StoryUI ui = go.AddComponent<StoryUI>();
		ui.skin = Art.Skin;
		ui.backgroundTexture = Art.Texture("story_background", 1024, 768);
		ui.blipSound = Art.Clip();
		ui.lightOn = Art.Texture("light_on", 24, 24);
		ui.lightOff = Art.Texture("light_off", 24, 24);
		ui.lineSpacing = 30;
		ui._scanlineRenderer = go.GetComponent<ScanlineEffect>();
		ui.pageText = new TextAsset[4];
		ui.imageTexture = new Texture2D[4];
		ui.imagePositionRect = new Rect[4];
		for (int i = 0; i < 4; i++)
		{
			// Files are numbered from 1 while the arrays start at 0, so page 0 reads story1.txt
			// and story_image1.
			ui.pageText[i] = Art.Text("story" + (i + 1) + ".txt");
			ui.imageTexture[i] = Art.Texture("story_image" + (i + 1), 384, 256);
			// Every page's image gets the same rect, so only the picture changes between pages,
			// never its place.
			ui.imagePositionRect[i] = new Rect(560, 380, 384, 256);
		}
	}

	public static void Timeline()
	{
		GameObject go = ScreenObject("Timeline");
		TimelineUI ui = go.AddComponent<TimelineUI>();
		ui.skin = Art.Skin;
		ui.backgroundTexture = Art.Texture("timeline_background", 1024, 768);
		ui.blipSound = Art.Clip();
		ui.scanlineRenderer = go.GetComponent<ScanlineEffect>();
		ui.timelineText = Art.Text("timeline.txt");
	}

	public static void ShipsInfo()
	{
		GameObject go = ScreenObject("ShipsInfo");
		ShipsUI ui = go.AddComponent<ShipsUI>();
		ui.skin = Art.Skin;
		ui.backgroundTexture = Art.Texture("ships_background", 1024, 768);
		ui.blipSound = Art.Clip();
		ui.lightOn = Art.Texture("light_on", 24, 24);
		ui.lightOff = Art.Texture("light_off", 24, 24);
		ui.scanlineRenderer = go.GetComponent<ScanlineEffect>();
		// Each name keys both the text file and the texture, so corvette gives ship_corvette.txt
		// and ship_corvette; both arrays put them at the same index.
		string[] ships = { "fighter", "heavy_fighter", "corvette", "destroyer" };
		ui.shipInfoText = new TextAsset[ships.Length];
		ui.shipImageTexture = new Texture2D[ships.Length];
		for (int i = 0; i < ships.Length; i++)
		{
			ui.shipInfoText[i] = Art.Text("ship_" + ships[i] + ".txt");
			ui.shipImageTexture[i] = Art.Texture("ship_" + ships[i], 256, 192);
		}
	}

	public static void NautilidIntel()
	{
		GameObject go = ScreenObject("NautilidIntel");
		NautilidUI ui = go.AddComponent<NautilidUI>();
		ui.skin = Art.Skin;
		ui.backgroundTexture = Art.Texture("nautilid_background", 1024, 768);
		ui.blipSound = Art.Clip();
		ui.scanlineEffect = go.GetComponent<ScanlineEffect>();
		ui.nautilidInfoText = Art.Text("nautilid_intel.txt");
	}

	public static void Help()
	{
		GameObject go = ScreenObject("Help");
		HelpUI ui = go.AddComponent<HelpUI>();
		ui.skin = Art.Skin;
		ui.selectedSound = Art.Clip();
		ui.scanlineEffect = go.GetComponent<ScanlineEffect>();
		// Two pages, in this order: how to play at index 0, combat at index 1.
		ui.helpPageTexturePC = new Texture2D[] { Art.Texture("help_how_to_play", 1024, 768), Art.Texture("help_combat", 1024, 768) };
	}

	public static void Leaderboards()
	{
		GameObject go = ScreenObject("Leaderboards");
		LeaderboardsUI ui = go.AddComponent<LeaderboardsUI>();
		ui.skin = Art.Skin;
		ui.selectedSound = Art.Clip();
		ui.headerTexture = Art.Texture("header", 1024, 128);
		ui.footerTexture = Art.Texture("footer", 1024, 128);
		ui.scanlineEffect = go.GetComponent<ScanlineEffect>();
		ui.leaderboardButtonRect = new Rect(312, 280, 400, 80);
		ui.achievementsButtonRect = new Rect(312, 400, 400, 80);
		// Both panel objects are made at the scene root, not under the screen object; their
		// offsets mirror each other, -128 and 128, the height of the header and footer textures.
		GameObject top = new GameObject("TopPanel");
		ui.topPanel = Prefabs.Panel(top, Vector2.zero, new Vector2(0, -128), 0.5f);
		GameObject bottom = new GameObject("BottomPanel");
		ui.bottomPanel = Prefabs.Panel(bottom, Vector2.zero, new Vector2(0, 128), 0.5f);
	}

	/// <summary>
	/// The turning menu camera and the screen's object with its scanline renderer.
	/// </summary>
	static GameObject ScreenObject(string name)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		// Speed 2 matches MenuScenes.MenuCamera, so archive screens turn their camera at the
		// menus' rate.
		cam.AddComponent<RotateCamera>().speed = 2f;
		GameObject go = new GameObject(name);
		ScanlineEffect scanline = go.AddComponent<ScanlineEffect>();
		// A green tint, unlike the blue-grey one that MenuScenes.Scanline gives the menu screens.
		scanline.imageTintColor = new Color(0.8f, 1f, 0.8f, 0.9f);
		scanline.dimColor = new Color(0.5f, 0.7f, 0.5f);
		return go;
	}
}
