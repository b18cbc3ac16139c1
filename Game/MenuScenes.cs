/*
 * Each public builder makes one menu scene's objects and fills its component with the shared skin,
 * textures, clips and prefabs from Art and Prefabs. Most menus share three helpers: MenuCamera for
 * the turning camera, Child for panel objects parented under the scene's main object, and Scanline
 * for the blue-grey scanline effect on that same object. StartUp is different: it makes the music
 * mixer, which carries the audio listener, and the exception logger. ConfigStrikeGroup and
 * BattleSceneLoader make no MenuCamera, and the loader orbits a focal point instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builders of the menu scenes: startup, the main menu, campaign setup, skirmish and strike-group
/// setup, and the loading screen before a battle.
/// </summary>
public static class MenuScenes
{
	public static void StartUp()
	{
		new GameObject("StartUp").AddComponent<StartUp>();

		GameObject mixer = new GameObject("MusicMixer");
		mixer.AddComponent<AudioSource>();
		// The listener sits on the mixer object, while the cameras these builders make get only a
		// Camera component.
		mixer.AddComponent<AudioListener>();
		MusicMixer music = mixer.AddComponent<MusicMixer>();
		music.themeMusic = Art.Clip();
		music.gameplayMusic = Art.Clip();

		ExceptionLogger logger = new GameObject("ExceptionLogger").AddComponent<ExceptionLogger>();
		// The address comes from EXCEPTION_LOGGER_URL when that variable is set; otherwise a fixed
		// local default is used.
		logger.url = Environment.GetEnvironmentVariable("EXCEPTION_LOGGER_URL") ?? "http://localhost:8080/exceptions";
		logger.productId = "game";
	}

	public static void MainMenu()
	{
		MenuCamera();
		new GameObject("Novus").AddComponent<Novus>();

		GameObject go = new GameObject("MainMenu");
		MainMenu menu = go.AddComponent<MainMenu>();
		menu.logoTexture = Art.Texture("logo", 700, 154);
		menu.skin = Art.Skin;
		menu.fadePrefab = Prefabs.Fader();
		// Both panels are children of the menu object and slide with the same 0.15 timing, the
		// logo from above and the buttons from below.
		menu.logoPanel = Prefabs.Panel(Child(go, "LogoPanel"), Vector2.zero, new Vector2(0, -260), 0.15f);
		menu.buttonPanel = Prefabs.Panel(Child(go, "ButtonPanel"), Vector2.zero, new Vector2(0, 560), 0.15f);
		menu.campaignButtonPos = new Rect(412, 270, 200, 50);
		menu.skirmishButtonPos = new Rect(412, 380, 200, 50);
		menu.storyButtonPos = new Rect(412, 500, 200, 50);
		menu.howtoplayButtonPos = new Rect(412, 570, 200, 50);
		menu.leaderboardsButtonPos = new Rect(412, 640, 200, 50);
		menu.optionsPos = new Rect(884, 20, 120, 40);
		menu.selectedSound = Art.Clip();
		menu.optionText = new string[] { "Fight the Nautilid invasion, scenario by scenario", "A single battle against the computer or a friend" };
		menu.gameCenterManagerPrefab = Player.Prefab("GameCenterManager");
		menu.gameCenterManagerPrefab.AddComponent<GameCenterManager>();
		menu.gameCenterManagerPrefab.AddComponent<GameCenter>();
		menu.gameCenterEventListenerPrefab = Player.Prefab("GameCenterEventListener");
		menu.gameCenterEventListenerPrefab.AddComponent<GameCenterEventListener>();
		// Options are placed at 210 here, against 100 in the battle's pause menu.
		menu.optionsPrefab = Prefabs.Options(210);
		menu._iapUnlocker = go.AddComponent<IAPUnlocker>();
		menu._scanlineEffect = Scanline(go);
		menu.feedbackURL = Art.Text("feedback_url.txt");

		Credits credits = new GameObject("Credits").AddComponent<Credits>();
		credits.skin = Art.Skin;
		credits.credits = Art.Text("credits.txt");
		credits.whiteTexture = Art.Texture("white", 4, 4);
		credits.textColor = new Color(0.27f, 0.5f, 0.7f);
		credits.timeForEachCredit = 3;
	}

	public static void CampaignSetup()
	{
		MenuCamera();
		GameObject go = new GameObject("CampaignSetupUI");
		CampaignSetupUI ui = go.AddComponent<CampaignSetupUI>();
		ui.skin = Art.Skin;
		// The main and campaign-type panels get identical arguments, so both use the same spot and
		// timing.
		ui._mainPanel = Prefabs.Panel(Child(go, "MainPanel"), new Vector2(0, 250), new Vector2(0, 800), 0.3f);
		ui._campaignTypePanel = Prefabs.Panel(Child(go, "CampaignTypePanel"), new Vector2(0, 250), new Vector2(0, 800), 0.3f);
		ui._headerPanel = Prefabs.Panel(Child(go, "HeaderPanel"), Vector2.zero, new Vector2(0, -128), 0.3f);
		ui.selectedSound = Art.Clip();
		ui.confirmPrefab = Prefabs.ConfirmDialog();
		ui.iapManager = go.AddComponent<IAPUnlocker>();
		ui.headerTexture = Art.Texture("header", 1024, 128);
		ui.footerTexture = Art.Texture("footer", 1024, 128);
		ui.hudDisplayText = Art.Text("hud.txt");
		ui.fader = Prefabs.Fader();
		ui._scanlineEffect = Scanline(go);
	}

	public static void ConfigSkirmish()
	{
		MenuCamera();
		GameObject go = new GameObject("ConfigSkirmish");
		ConfigSkirmish config = go.AddComponent<ConfigSkirmish>();
		config.skin = Art.Skin;
		config.selectedSound = Art.Clip();
		config.cameraFadePrefab = Prefabs.Fader();
		config.iapUnlocker = go.AddComponent<IAPUnlocker>();
		config.headerTexture = Art.Texture("header", 1024, 128);
		config.footerTexture = Art.Texture("footer", 1024, 128);
		config.topPanel = Prefabs.Panel(Child(go, "TopPanel"), Vector2.zero, new Vector2(0, -128), 0.3f);
		config.bottomPanel = Prefabs.Panel(Child(go, "BottomPanel"), Vector2.zero, new Vector2(0, 768), 0.3f);
		config.scanlineEffect = Scanline(go);
		// Each Desc array pairs by index with its Details array, so battleSizeDesc 1, Medium, goes
		// with 100 points for each strike group.
		config.turnLengthDesc = new string[] { "30 sec", "45 sec", "60 sec", "90 sec", "No Limit" };
		config.player2Desc = new string[] { "Computer", "Human" };
		config.player2Details = new string[] { "The computer commands the Nautilids", "A second player commands the Nautilids on this device" };
		config.battleSizeDesc = new string[] { "Small", "Medium", "Large" };
		config.battleSizeDetails = new string[] { "75 points for each strike group", "100 points for each strike group", "150 points for each strike group" };
		config.difficultyDesc = new string[] { "Easy", "Standard", "Hard" };
	}

	public static void ConfigStrikeGroup()
	{
		GameObject go = new GameObject("ConfigStrikeGroup");
		ConfigStrikeGroup config = go.AddComponent<ConfigStrikeGroup>();
		config.backgroundTexture = Art.Texture("strikegroup_background", 1024, 768);
		config.gridSquareTexture = Art.Texture("grid_square", 24, 24);
		// Sprites, screen rects, cell sizes and ShipTypes form four parallel lists per side: human
		// index 3 is the human_destroyer sprite drawn in Rect(40, 450, 200, 100), 5 by 3 cells,
		// ShipType.HumanDestroyer.
		config._humanShipSprites = Sprites("human_fighter", "human_bomber", "human_corvette", "human_destroyer");
		config._nautilidShipSprites = Sprites("nautilid_krill", "nautilid_sentinel", "nautilid_guardian", "nautilid_warrior");
		config._humanShipPos = new Rect[] { new Rect(40, 220, 48, 48), new Rect(130, 220, 64, 64), new Rect(40, 330, 160, 80), new Rect(40, 450, 200, 100) };
		config._nautilidShipPos = new Rect[] { new Rect(830, 220, 48, 48), new Rect(920, 220, 64, 64), new Rect(830, 330, 160, 80), new Rect(820, 450, 180, 100) };
		config._humanShipSize = new Vector2[] { new Vector2(1, 1), new Vector2(2, 2), new Vector2(4, 2), new Vector2(5, 3) };
		// The two sides differ only in their largest ship: 5 by 3 cells for the humans, 5 by 4 for
		// the Nautilids.
		config._nautilidShipSize = new Vector2[] { new Vector2(1, 1), new Vector2(2, 2), new Vector2(4, 2), new Vector2(5, 4) };
		config.humanShipType = new List<ShipType> { ShipType.HumanFigher, ShipType.HumanHeavyFighter, ShipType.HumanCorvette, ShipType.HumanDestroyer };
		config.nautilidShipType = new List<ShipType> { ShipType.NautilidFighter, ShipType.NautilidBomber, ShipType.NautilidGunship, ShipType.NautilidWarrior };
		config.cameraFadePrefab = Prefabs.Fader();
		config.confirmPrefab = Prefabs.ConfirmDialog();
		config.blipSound = Art.Clip();
		config.deploySound = Art.Clip();
		config.errorSound = Art.Clip();
		config.scanlineEffect = Scanline(go);
		config.skin = Art.Skin;
		// The two deployment grids share a top at y 100 and start 248 pixels apart on x.
		config.humanGridOrigin = new Vector2(270, 100);
		config.nautilidGridOrigin = new Vector2(518, 100);
	}

	public static void BattleSceneLoader()
	{
		// The loader's camera orbits this object's transform, at distance 10 and elavation 3, with
		// rotationTime 20.
		GameObject focus = new GameObject("FocalPoint");
		focus.AddComponent<MeshRenderer>().material = Art.Material();

		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		RotateAroundFocalPoint orbit = cam.AddComponent<RotateAroundFocalPoint>();
		orbit.distance = 10;
		orbit.elavation = 3;
		orbit.target = focus.transform;
		orbit.rotationTime = 20;

		GameObject go = new GameObject("LoadBattleScene");
		CyclingBackground background = go.AddComponent<CyclingBackground>();
		// Three loading images, in the order listed, with a transitionTime of 1.
		background.backgroundTexture = Sprites("loading_1", "loading_2", "loading_3");
		background.transitionTime = 1;
		go.AddComponent<LoadBattleScene>().skin = Art.Skin;
	}

	/// <summary>
	/// The slowly turning camera of the menus; its angle carries over between them.
	/// </summary>
	static void MenuCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<RotateCamera>().speed = 2;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Parenting to the scene object keeps each panel under it in the hierarchy.
		child.transform.parent = parent.transform;
		return child;
	}

	static ScanlineEffect Scanline(GameObject go)
	{
		ScanlineEffect scanline = go.AddComponent<ScanlineEffect>();
		// Blue-grey tint for the menus, against the green that ArchiveScenes uses.
		scanline.imageTintColor = new Color(0.6f, 0.8f, 1, 0.9f);
		scanline.dimColor = new Color(0.7f, 0.7f, 0.7f, 1);
		return scanline;
	}

	static Texture2D[] Sprites(params string[] names)
	{
		// ConvertAll keeps the argument order, so Sprites("a", "b") returns a's texture at index
		// 0; no size is passed for any of them.
		return Array.ConvertAll(names, name => Art.Texture(name));
	}
}
