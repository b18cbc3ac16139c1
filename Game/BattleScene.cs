/*
 * Battle builds every object of a fight in dependency order: first the shared prefabs and the
 * confirm dialog, then the cameras, grid and factories, then the GUI pieces, and only then the
 * BattleManager, CombatResolver and InputManager, which receive references to those objects
 * through their fields. The ship factory has to exist before the selector, because the selector's
 * sprites are read back from it by ShipType. The damage marker, confirm dialog, fader and
 * ActiveShipDisplay are each made once and shared by the components that use them. The build ends
 * with the campaign data, so every battle scene also holds a CampaignData object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the "battle" scene: the battle manager, the cameras, the 64x64 grid, the factories, the
/// battle GUI with its sliding panels, an AI overlord per team, the hints and the campaign data.
/// </summary>
public static class BattleScene
{
	/// <summary>
	/// Model names by ShipType, as ShipInfo.Description names the ships.
	/// </summary>
	static readonly string[] _shipName = { "Fighter", "HeavyFighter", "Corvette", "Destroyer", "Transport", "Krill", "Sentinel", "Guardian", "Warrior", "Hive", "NautilidTransport" };

	public static void Battle()
	{
		GUISkin skin = Art.Skin;
		GameObject confirmDialog = Prefabs.ConfirmDialog();
		// One marker prefab serves both the CombatResolver and the BattleManager below.
		GameObject damageMarker = Player.Prefab("DamageMarker");
		DamageMarker marker = damageMarker.AddComponent<DamageMarker>();
		marker.skin = skin;
		marker.duration = 1.5f;

		// The same four skybox materials go to both cameras; only the main camera's chooser is
		// built with chooseOnAwake set.
		Material[] skyboxes = { Art.Material(), Art.Material(), Art.Material(), Art.Material() };
		Camera mainCamera = BuildCamera("Main Camera", skyboxes, true);
		mainCamera.gameObject.AddComponent<CameraController>().movementRate = 0.5f;
		Camera pauseCamera = BuildCamera("Pause Camera", skyboxes, false);
		// Disabled from the start, so only the main camera renders until something enables this
		// one.
		pauseCamera.enabled = false;

		BuildGrid();

		GameObject spriteFactory = new GameObject("SpriteFactory");
		spriteFactory.AddComponent<SpriteFactory>().spriteMesh = BattlePrefabs.RenderedPrefab("SpriteMesh");
		new GameObject("PathFinder").AddComponent<PathFinder>();
		new GameObject("PubSub").AddComponent<PubSub>();
		IAPUnlocker unlocker = new GameObject("IAPUnlocker").AddComponent<IAPUnlocker>();
		unlocker.ConfirmDialogPrefab = confirmDialog;

		// Built before the selector, which reads each ship sprite back from this factory.
		ShipFactory shipFactory = BuildShipFactory();

		GameObject selectorObject = new GameObject("ShipSelector");
		Prefabs.Panel(selectorObject, new Vector2(212, 668), new Vector2(212, 768), 0.3f);
		ShipSelector selector = selectorObject.AddComponent<ShipSelector>();
		// Sized by _shipName, and index i is cast to ShipType, so the name list has to follow
		// ShipType's order and length.
		selector.ShipSprites = new Texture2D[_shipName.Length];
		for (int i = 0; i < _shipName.Length; i++)
		{
			selector.ShipSprites[i] = shipFactory.GetShipSprite((ShipType)i);
		}
		selector.backgroundTexture = Art.Texture("SelectorBackground", 600, 100);
		selector.bracketsTexture = Art.Texture("SelectorBrackets", 120, 100);

		ActiveShipDisplay display = BuildActiveShipDisplay(skin);

		GameObject fadeObject = new GameObject("FullScreenFade");
		FullScreenFade fade = fadeObject.AddComponent<FullScreenFade>();
		fade.blackTexture = Art.Texture("Black");
		fade.fadeSpeed = 1f;

		GameObject consoleObject = new GameObject("CombatConsole");
		// The console gets the same panel arguments as the ship selector, so the two share one
		// place on screen.
		Prefabs.Panel(consoleObject, new Vector2(212, 668), new Vector2(212, 768), 0.3f);
		CombatConsole console = consoleObject.AddComponent<CombatConsole>();
		console.skin = skin;
		console.backgroundTexture = Art.Texture("ConsoleBackground", 600, 100);

		GameObject obstacles = new GameObject("ObstacleFactory");
		ObstacleFactory obstacleFactory = obstacles.AddComponent<ObstacleFactory>();
		GameObject rock = BattlePrefabs.RenderedPrefab("Rock");
		obstacleFactory.smallAsteroidPrefab = BattlePrefabs.AsteroidPrefab("Asteroid", 1, rock);
		obstacleFactory.largeAsteroidPrefab = BattlePrefabs.AsteroidPrefab("LargeAsteroid", 2, rock);
		obstacleFactory.nautilidMinePrefab = BattlePrefabs.MinePrefab();

		GameObject managerObject = new GameObject("BattleManager");
		BattleManager battleManager = managerObject.AddComponent<BattleManager>();
		CombatResolver resolver = managerObject.AddComponent<CombatResolver>();
		resolver.damageMarkerPrefab = damageMarker;
		resolver.console = console;
		resolver.attackColor = Color.red;
		resolver.combatStatusRedTexture = Art.Texture("CombatStatusRed", 300, 12);
		resolver.combatStatusGreenTexture = Art.Texture("CombatStatusGreen", 300, 12);
		resolver.HumanLaserPrefab = BattlePrefabs.LaserPrefab("HumanLaser");
		resolver.NautilidLaserPrefab = BattlePrefabs.LaserPrefab("NautilidLaser");

		battleManager.ShipFactory = shipFactory;
		battleManager._statsPositionIntoperlator = new GameObject("FloatIntoperlator").AddComponent<FloatIntoperlator>();
		battleManager.obstacleFactory = obstacleFactory;
		battleManager.fullscreenFader = fade;
		battleManager._selector = selector;
		battleManager._activeShipDisplay = display;
		battleManager.skin = skin;
		battleManager._combatMessage = new GameObject("CombatMessage").AddComponent<CombatMessage>();
		battleManager._combatMessage.combatTexture = Art.Texture("Combat", 256, 64);
		GameObject pathEndMarker = Player.Prefab("PathEndMarker");
		pathEndMarker.AddComponent<PathEndMarker>();
		battleManager.pathEndMarkerPrefab = pathEndMarker;
		battleManager.damageMarkerPrefab = damageMarker;
		battleManager.cameraFadePrefab = Prefabs.Fader();
		// Above the pause menu's buttons, which start at y 200.
		battleManager.optionsPrefab = Prefabs.Options(100);
		battleManager._stopWatchTexture = Art.Texture("StopWatch", 48, 58);
		battleManager.asteroidsToGenerate = 24;
		battleManager.TurnLength = 60;
		battleManager.missileLaunchSound = Art.Clip();
		battleManager.missileExplosion = Art.Clip();
		battleManager.timerSound = Art.Clip();
		battleManager.mainCamera = mainCamera;
		battleManager.pauseCamera = pauseCamera;
		battleManager.iapUnlocker = unlocker;

		GameObject inputObject = new GameObject("InputManager");
		// The input panel is offset 20 pixels on x, off the left edge used by the active ship
		// display.
		Prefabs.Panel(inputObject, new Vector2(20, 0), new Vector2(20, -100), 0.3f);
		InputManager inputManager = inputObject.AddComponent<InputManager>();
		inputManager.skin = skin;
		inputManager.fader = fade;
		inputManager.activeShipDisplay = display;
		inputManager.crosshairTexture = Art.Texture("Crosshair");
		inputManager.confirmDialogPrefab = confirmDialog;
		inputManager.selectOptionSound = Art.Clip();
		inputManager.errorSound = Art.Clip();
		inputManager.lookAroundSpeed = 10f;
		inputManager.StartDragThreshold = 8f;

		// One overlord per team ID, 0 and 1, with identical missile settings.
		Overlord("Human Overlord", 0);
		Overlord("Nautilid Overlord", 1);

		TutorialSystem tutorial = new GameObject("Tutorial").AddComponent<TutorialSystem>();
		List<TextAsset> pages = new List<TextAsset>();
		// The hints file is cut at each >>> marker and every piece is trimmed, so "A >>> B" gives
		// the pages "A" and "B"; text before the first marker is its own page, so a file that
		// opens with a marker gets an empty first page.
		foreach (string page in Art.Text("battle_hints.txt").text.Split(">>>"))
		{
			pages.Add(new TextAsset(page.Trim()));
		}
		tutorial.tutorialInfo = pages.ToArray();
		// The PC hints are the same array object, so both fields always hold the same pages.
		tutorial.tutorialInfoPC = tutorial.tutorialInfo;
		tutorial.tutorialPosition = new Vector2[pages.Count];
		for (int i = 0; i < pages.Count; i++)
		{
			// Hints cycle through three heights 40 pixels apart: pages 0, 1 and 2 sit at y 160,
			// 200 and 240, and page 3 returns to 160.
			tutorial.tutorialPosition[i] = new Vector2(262, 160 + 40 * (i % 3));
		}
		tutorial.skin = skin;
		tutorial.battleManager = battleManager;
		tutorial.inputManager = inputManager;

		WaitIndicator wait = new GameObject("WaitIndicator").AddComponent<WaitIndicator>();
		wait.position = new Rect(984, 728, 30, 30);
		wait.skin = skin;
		new GameObject("RangeIndicator").AddComponent<RangeIndicator>().rangeTexture = Art.Texture("Range");

		// Called last, so the battle scene builds its own CampaignData object after everything
		// else.
		CampaignScenes.CampaignData();
	}

	static Camera BuildCamera(string name, Material[] skyboxes, bool chooseOnAwake)
	{
		GameObject go = new GameObject(name);
		// Ten units above the origin and pitched 90 degrees about X, so the camera looks straight
		// down onto the grid plane at y 0.
		go.transform.position = new Vector3(0, 10, 0);
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographicSize = 10;
		go.AddComponent<Skybox>();
		SkyboxChooser chooser = go.AddComponent<SkyboxChooser>();
		chooser.skyboxList = skyboxes;
		chooser.chooseOnAwake = chooseOnAwake;
		return camera;
	}

	/// <summary>
	/// The 64x64 cells: cell X,Y is centred at world X+0.5, 0, -(Y+0.5).
	/// </summary>
	static void BuildGrid()
	{
		GameObject grid = new GameObject("Grid");
		grid.AddComponent<Grid>();
		// Six materials are made once and shared by all 4096 squares, so every square refers to
		// these instances rather than holding its own.
		Material blue = Tinted(new Color(0.2f, 0.3f, 0.8f));
		Material green = Tinted(new Color(0.2f, 0.7f, 0.2f));
		Material yellow = Tinted(new Color(0.9f, 0.9f, 0.2f));
		Material red = Tinted(Color.red);
		Material brightGreen = Tinted(new Color(0.4f, 1f, 0.4f));
		Material orange = Tinted(new Color(1f, 0.6f, 0.1f));
		// Rows outer and columns inner, so squares become children row by row and child index is
		// y*64+x; cell 3,2 is child 131, centred at 3.5, 0, -2.5.
		for (int y = 0; y < 64; y++)
		{
			for (int x = 0; x < 64; x++)
			{
				GameObject go = new GameObject("Square");
				go.transform.parent = grid.transform;
				go.transform.position = new Vector3(x + 0.5f, 0, -(y + 0.5f));
				go.AddComponent<MeshRenderer>();
				GridSquare square = go.AddComponent<GridSquare>();
				square.X = x;
				square.Y = y;
				square.BlueMaterial = blue;
				square.GreenMaterial = green;
				square.YellowMaterial = yellow;
				square.RedMaterial = red;
				square.BrightGreenMaterial = brightGreen;
				square.OrangeMaterial = orange;
			}
		}
	}

	/// <summary>
	/// The factory with a sprite and a model per ShipType, each sized to the ship's footprint.
	/// </summary>
	static ShipFactory BuildShipFactory()
	{
		ShipFactory factory = new GameObject("ShipFactory").AddComponent<ShipFactory>();
		GameObject flare = BattlePrefabs.RenderedPrefab("ExplosionFlare");
		Material dead = Tinted(Color.gray);
		Texture2D[] sprites = new Texture2D[_shipName.Length];
		GameObject[] models = new GameObject[_shipName.Length];
		for (int i = 0; i < models.Length; i++)
		{
			// The footprint in cells comes from the factory, and the sprite gets 32 pixels per
			// cell, so a ship 2 cells wide and 1 high gets a 64 by 32 texture.
			Point size = factory.GetShipSize((ShipType)i);
			sprites[i] = Art.Texture(_shipName[i], 32 * size.X, 32 * size.Y);
			// The fourth flag is true for NautilidFighter and every later ShipType and false for
			// the human ships before it; all models share one flare prefab and one grey material
			// for wrecks.
			models[i] = BattlePrefabs.ShipPrefab(_shipName[i], size.X, size.Y, i >= (int)ShipType.NautilidFighter, flare, dead);
		}
		// Fixed indices follow ShipType order, 0 to 4 for the human ships and 5 to 10 for the
		// Nautilid ones; reordering _shipName would put these textures and models in the wrong
		// fields.
		factory.HumanFighterTexture = sprites[0];
		factory.HumanBomberTexture = sprites[1];
		factory.HumanCorvetteTexture = sprites[2];
		factory.HumanDestroyerTexture = sprites[3];
		factory.HumanTransportTexture = sprites[4];
		factory.NautilidFighterTexture = sprites[5];
		factory.NautilidBomberTexture = sprites[6];
		factory.NautilidGunshipTexture = sprites[7];
		factory.NautilidWarriorTexture = sprites[8];
		factory.NautilidHiveTexture = sprites[9];
		factory.NautilidTransportTexture = sprites[10];
		factory.HumanFighterModel = models[0];
		factory.HumanBomberModel = models[1];
		factory.HumanCorvetteModel = models[2];
		factory.HumanDestroyerModel = models[3];
		factory.HumanTransportModel = models[4];
		factory.NautilidFighterModel = models[5];
		factory.NautilidBomberModel = models[6];
		factory.NautilidGunshipModel = models[7];
		factory.NautilidWarriorModel = models[8];
		factory.NautilidHiveModel = models[9];
		factory.NautilidTransportModel = models[10];

		// One explosion prefab is shared by both missile prefabs.
		GameObject explosion = BattlePrefabs.ExplosionPrefab("MissileExplosion");
		factory.HumanMissile = BattlePrefabs.MissilePrefab("HumanMissile", explosion);
		factory.NautilidMissile = BattlePrefabs.MissilePrefab("NautilidMissile", explosion);
		factory.HumanFireSound = Art.Clip();
		factory.NautilidFireSound = Art.Clip();
		factory.HealthBarPrefab = BattlePrefabs.HealthBarPrefab();
		return factory;
	}

	/// <summary>
	/// The active ship's panel along the top of the screen, between the command buttons: status
	/// on the left, the attack/defence slider (372..652) in the middle, missiles on the right.
	/// </summary>
	static ActiveShipDisplay BuildActiveShipDisplay(GUISkin skin)
	{
		GameObject go = new GameObject("ActiveShipDisplay");
		Prefabs.Panel(go, new Vector2(0, 0), new Vector2(0, -100), 0.3f);
		ActiveShipDisplay display = go.AddComponent<ActiveShipDisplay>();
		display.skin = skin;
		// Index 0 holds the human missile icon and index 1 the Nautilid one; MissileIconSize gives
		// each the same 12 by 24 size its texture was requested at.
		display.MissileTexture = new Texture2D[] { Art.Texture("HumanMissileIcon", 12, 24), Art.Texture("NautilidMissileIcon", 12, 24) };
		display.MissileIconSize = new Vector2[] { new Vector2(12, 24), new Vector2(12, 24) };
		display.blackTexture = Art.Texture("Black");
		display.shieldTexture = Art.Texture("Shield", 32, 32);
		display.weaponTexture = Art.Texture("Weapon", 32, 32);
		display.repairTexture = Art.Texture("Repair", 32, 32);
		// Rects are in panel pixels: the description at 380 to 644 sits over the 372 to 652
		// slider, the status label and value stack at x 210 with the repair icon beside them at
		// 290, and the missiles start at 690.
		display.shipDescriptionRect = new Rect(380, 2, 264, 30);
		display.statusLabelRect = new Rect(210, 8, 80, 30);
		display.statusRect = new Rect(210, 38, 80, 30);
		display.missileAreaRect = new Rect(690, 8, 90, 60);
		display.repairIconRect = new Rect(290, 40, 32, 32);
		display.statusColor = new Color(0.6f, 0.9f, 1f);
		display.warningColor = Color.red;
		display.edgeTexture = Art.Texture("PanelEdge", 1024, 80);
		return display;
	}

	static void Overlord(string name, int team)
	{
		AIOverlord overlord = new GameObject(name).AddComponent<AIOverlord>();
		overlord.TeamID = team;
		overlord.maxMissilesInPlay = 2;
		overlord.MissileInterestFactorWhenHealthy = 0.5f;
	}

	static Material Tinted(Color color)
	{
		Material material = Art.Material();
		material.color = color;
		return material;
	}
}
