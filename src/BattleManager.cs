/*
 * Runs one turn-based battle between team 0 (humans) and team 1 (Nautilids) as a state machine:
 * Update dispatches on _stage each frame while the camera is still, and each handler moves on
 * through NextStage, which checks for victory before choosing the next stage. Long visible actions
 * such as ship moves, missile flights, mine blasts and healing run as coroutines that hold a busy
 * flag the per-frame handlers poll, so a stage only advances once its animation ends. Live ships
 * are tracked in _ships, _shipInfo and the two _team lists, dead ones move to _hulks, and each
 * ShipInfo.ShipIndex mirrors its place in its team list. Start subscribes to PubSub input, drag
 * and damage events, and the private On... methods carry the same names as those events. After
 * each team moves, CheckForCombat hands groups of touching ships to CombatResolver and switches
 * _view to Combat until it reports them resolved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleManager : MonoBehaviour 
{
	/// <summary>
	/// Blast inputs for Detonate: the attack rating is the dice value rolled against the target's
	/// defence, the damage is the most a blast can deal before attenuation, and the range is the
	/// distance at which attenuation falls to zero. Mines reach farther and roll higher than
	/// missiles but cap damage lower.
	/// </summary>
	private const int MISSILE_ATTACK_RATING = 100;
	private const int MINE_ATTACK_RATING = 120;
	private const int MAX_MISSILE_DAMAGE = 12;
	private const int MAX_MISSILE_RANGE = 3;
	private const int MAX_MINE_DAMAGE = 10;
	private const int MAX_MINE_RANGE = 8;

	public ShipFactory ShipFactory;
	public FloatIntoperlator _statsPositionIntoperlator;
	public ObstacleFactory obstacleFactory;
	public FullScreenFade fullscreenFader;
	public ShipSelector _selector;
	public ActiveShipDisplay _activeShipDisplay;
	public GUISkin skin;
	public CombatMessage _combatMessage;
	public GameObject pathEndMarkerPrefab;
	public GameObject damageMarkerPrefab;
	public GameObject cameraFadePrefab;
	public GameObject optionsPrefab;
	
	private Options _options;

	public Texture2D _stopWatchTexture;

	public int asteroidsToGenerate;
	public AudioClip missileLaunchSound;
	public AudioClip missileExplosion;
	public AudioClip timerSound;

	public Camera mainCamera;
	public Camera pauseCamera;

	/// <summary>
	/// -1 while undecided (set in Start), 0 when humans win and 1 when Nautilids win; GameOver sets
	/// it, and OnGUI, the finish analytics event and HumansWin read it.
	/// </summary>
	[HideInInspector]
	public int Winner;

	/// <summary>
	/// Seconds per turn; zero or less means untimed, because OnGUI draws the clock and
	/// DoTeamUpdates forces the end of a turn only when it is above zero. Skirmish takes it from
	/// _turnLength, classic campaign sets 0, and other modes keep the inspector value.
	/// </summary>
	public int TurnLength;
	public string GameOverMessage;

	public IAPUnlocker iapUnlocker;

	private Grid Grid;

	/// <summary>
	/// Player kind per team index. Initialise writes slot 1 on every path but writes slot 0 only
	/// for test games and test mode, so otherwise team 0 keeps the array's default element.
	/// </summary>
	private PlayerType[] _playerType;

	public ShipInfo ActiveShip;

	/// <summary>
	/// Index of the team whose turn it is (0 or 1) and the active ship's position in that team's
	/// list; _lastActiveShip keeps the latter per team so a human team resumes on the ship it last
	/// used.
	/// </summary>
	private int _activeTeamIndex;
	private int _activeShipIndex;
	/// <summary>
	/// Live ships of both teams; _shipInfo holds their ShipInfo components in the same order, which
	/// lets MissileCooldown walk _ships by count while indexing _shipInfo. KillShip removes a ship
	/// from both and from _team, then appends it to _hulks.
	/// </summary>
	private List<GameObject> _ships;
	private List<ShipInfo> _shipInfo;
	private List<GameObject>[] _team;
	private List<GameObject> _hulks;

	private int[] _lastActiveShip;

	/// <summary>
	/// Set by an end-turn request and consumed on the next TeamUpdates frame, which then calls
	/// CheckForCombat in place of DoTeamUpdates.
	/// </summary>
	private bool _checkCombat;

	
	private enum GameScreenView
	{
		TheatreOfWar,
		Combat,
	}

	private enum GameStage
	{
		Initialize,
		CampaignScenerioStart,
		Cinematics,
		ShowPlayerPrompt,
		TeamUpdates,
		Autopilot,
		Obstacles,
		Missiles,
		Regeneration,
		Repairs,
		GameOver,
	}

	/// <summary>
	/// Texts drawn by OnGUI: the stage caption, and one message line where a non-empty _errorMsg
	/// hides _infoMsg.
	/// </summary>
	private string _gameStageDescription = string.Empty;
	private string _errorMsg = string.Empty;
	private string _infoMsg = string.Empty;
	
	private CameraController _cameraController;
	
	private PathFinder _pathFinder;
	private int _autopilotIndex;
	
	private Path _path;
	
	private InputManager _inputManager;
	
	private CombatResolver _combatResolver;  
	
	/// <summary>
	/// True while _MoveActiveShip runs; DoTeamUpdates and DoAutopilot return early on it so no new
	/// move starts mid-animation.
	/// </summary>
	private bool _movingShip;
	private Path _movementPath;
	
	/// <summary>
	/// Starts at TurnLength in StartTurn and drops by the frame time on every unpaused TeamUpdates
	/// frame, even in untimed games; EndTurn turns what was used into human battle time.
	/// </summary>
	private float _turnTimeCountdown;
	private float _totalHumanBattleTime;
	
	/// <summary>
	/// Round counter, raised once per round by NextStage after Regeneration; SpawnShips matches it
	/// against each Nautilid's appearance round, and it is published with OnBeforeStartRound.
	/// </summary>
	private int _rounds;
	
	/// <summary>
	/// Position in _missiles of the missile being flown; SetStageMissiles sets it to -1 and
	/// DoMissileUpdates increments before use, so the first missile looked at is index 0.
	/// </summary>
	private int _activeMissileIndex;
	private bool _missileMoving;
	
	private List<ShipInfo> _attackersList;
	private List<ShipInfo> _defendersList;
	/// <summary>
	/// Passed to Grid.HitTestAroundShip during combat scans and emptied at the start of each turn.
	/// </summary>
	private List<ShipInfo> _beenInCombat;
	
	private List<GameObject> _sortedShipList;
	
	private List<GameObject> _mines;
	
	private List<Missile> _missiles;
	
	private ScenarioData _scenarioData;
	private IScenarioScript _scenarioScript;
	
	private GameStage _stage;
	private GameScreenView _view;
	
	private PathEndMarker _pathEndMarker;
	
	private Point _dragOffset;
	
	/// <summary>
	/// The whole-second value for which the timer tick last played, so each second ticks only once.
	/// </summary>
	private int _lastTurnTimeCountdown;
	private bool _hotseat;
	
	private int[] _casualties;
	
	/// <summary>
	/// Seconds before the game-over continue button appears; SetStateGameOver sets it and Update
	/// counts it down.
	/// </summary>
	private float _continueButtonCountdown;
	private bool _showingAd;
	/// <summary>
	/// Set by StartFadeOut so the fade prefab is created just once.
	/// </summary>
	private bool _fadingOut;
	
	/// <summary>
	/// Computed from the screen size when the component is built; StartTurn reads only its yMin, 5%
	/// of the screen height.
	/// </summary>
	private readonly Rect _titleSafeArea = new Rect(Screen.width * 0.05f, Screen.height * 0.05f, Screen.width * 0.01f, Screen.height * 0.1f);

	/// <summary>
	/// Indexed by GlobalData.TurnLengthIndex: index 2 gives 60-second turns, and index 4 gives -1,
	/// an untimed turn.
	/// </summary>
	private int[] _turnLength = new int[] {30, 45, 60, 90, -1};

	/// <summary>
	/// Tallies of cells rejected and accepted by the path cost callbacks; DoAutopilot zeroes them
	/// before its search and logs them after.
	/// </summary>
	private static int invalidCount = 0;
	private static int validCount = 0;

	private bool _updatingObstacles;

	private bool _repairing;

	/// <summary>
	/// Set in Awake; the static path cost callbacks and the distance comparer reach Grid and
	/// ActiveShip through it, so they read the most recently awoken BattleManager.
	/// </summary>
	private static BattleManager _instance = null;

	/// <summary>
	/// Finds collaborators by scene object name, so "Main Camera", "Grid", "PathFinder" and
	/// "InputManager" must each exist with its component, and CombatResolver must sit on this same
	/// object.
	/// </summary>
	private void Awake( )
	{
		_instance = this;

		_cameraController = GameObject.Find("Main Camera").GetComponent<CameraController>();
		Grid = GameObject.Find("Grid").GetComponent<Grid>();
		_pathFinder = GameObject.Find("PathFinder").GetComponent<PathFinder>();
		_inputManager = GameObject.Find("InputManager").GetComponent<InputManager>();
		_combatResolver = GetComponent<CombatResolver>();
		
		// Every per-team array and list has two slots, one per team.
		_playerType = new PlayerType[2];
		_lastActiveShip = new int[2];
		
		_casualties = new int[2];
		
		_team = new List<GameObject>[2];
		_team[0] = new List<GameObject>();
		_team[1] = new List<GameObject>();
		_ships = new List<GameObject>( );
		_hulks = new List<GameObject>();
	
		_attackersList = new List<ShipInfo>();
		_defendersList = new List<ShipInfo>();
		_beenInCombat = new List<ShipInfo>();

		GameOverMessage = "The battle is over!";
	}

	/// <summary>
	/// Setup of ships and terrain is deferred: _stage starts at Initialize so the first Update
	/// calls Initialise, after the objects loaded with the scene have run their Start.
	/// </summary>
	private void Start()
	{
		ActiveShip = null;
		 
		Winner = -1;

		Manager<PubSub>.Instance.Subscribe(GameEvent.OnDragStart, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnDragShipDestinationChanged, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnDragEnd, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnShipDamaged, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnShipDestroyed, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnMissileTargetSelected, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnRequestLaunchMissile, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnShipSelectorShipChanged, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnRequestEndTurn, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnRequestAdjustStats, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnRequestRepairs, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnRequestUndoMovement, gameObject);

		_stage = GameStage.Initialize;
	}

	/// <summary>
	/// Builds both teams for the chosen game type, then sets who plays each team and the first
	/// stage. Campaign games stop at CampaignScenerioStart and their first turn begins once the
	/// scenario script is ready; other games start team 0's turn here. In both cases asteroids are
	/// placed after the ships are already on the grid.
	/// </summary>
	private void Initialise()
	{
		GameType gameType = Manager<GlobalData>.Instance.GameType;
		if (gameType == GameType.Test)
		{
			Debug.Log("Create test ships...");
			CreateTestShips();
			_playerType[0] = PlayerType.Human;
		}
		else if (gameType == GameType.Skirmish)
		{
			ConfigureSkirmishShips();
			TurnLength = _turnLength[Manager<GlobalData>.Instance.TurnLengthIndex];
		}
		else if (gameType == GameType.Campaign)
		{
			if (Manager<GlobalData>.Instance.CampaignMode == GlobalData.CAMPAIGN_MODE_CLASSIC)
			{
				// Classic campaign mode plays untimed turns; other campaign modes keep TurnLength
				// from the inspector.
				TurnLength = 0;
			}
			ConfigureCampaignShips();
		}

		// Test mode makes both teams AI and goes straight to TeamUpdates, overriding the hotseat
		// and single-player choices below.
		if (Manager<GlobalData>.Instance.TestMode)
		{
			_playerType[0] = PlayerType.AI;
			_playerType[1] = PlayerType.AI;
			_stage = GameStage.TeamUpdates;
		}
		else
		{
			_hotseat = Manager<GlobalData>.Instance.NoOfPlayers == 2;
			// In hotseat both teams are human and the game opens on the team 0 prompt; for
			// non-campaign games the StartTurn below then keeps input off, because the stage is
			// still ShowPlayerPrompt.
			if (_hotseat)
			{
				_playerType[1] = PlayerType.Human;
				
				SetStageShowPrompt(0);
			}
			else
			{
				_playerType[1] = PlayerType.AI;
				_stage = GameStage.TeamUpdates;
			}
		}

		_mines = new List<GameObject>();
		
		_missiles = new List<Missile>();
		Grid.Missiles = _missiles;

		_activeTeamIndex = 0;
		// Both teams start on their first ship.
		_lastActiveShip[0] = _lastActiveShip[1] = 0;

		if (Manager<GlobalData>.Instance.GameType == GameType.Campaign)
		{
			_stage = GameStage.CampaignScenerioStart;

			StartCampaignScenario();
			// A scenario asteroid count of 0 keeps the inspector's asteroidsToGenerate; regions,
			// when given, confine placement to those rectangles.
			if (_scenarioData.AsteroidCount != 0)
			{
				asteroidsToGenerate = _scenarioData.AsteroidCount;
			}
			if (_scenarioData.AsteroidRegions == null || _scenarioData.AsteroidRegions.Length == 0)
			{
				GenerateAsteroids();
			}
			else
			{
				
				GenerateAsteroids(_scenarioData.AsteroidRegions);
			}

			GenerateMines();
		}
		else
		{
			_gameStageDescription = "Humans Move";
			StartTurn();
			GenerateAsteroids();
		}
		
		// Logs a battle-start analytics event tagged with the game type and whether team 1 is
		// human or AI.
		Dictionary<string,string> dict = new Dictionary<string, string>();
		dict.Add("GameType",Manager<GlobalData>.Instance.GameType.ToString());
		dict.Add("2ndPlayer", _playerType[1].ToString());
		FlurryBinding.logEventWithParameters("BattleStarted", dict, false );


	}

	/// <summary>
	/// Unsubscribes only while the PubSub manager still exists.
	/// </summary>
	private void OnDestroy()
	{
		if (Manager<PubSub>.Exists)
		{
			Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}
	}

	private void Update()
	{
		// Combat view only waits for CombatResolver; on resolution it returns the camera overhead
		// and scans again, so several separate fights in one turn are fought one after another
		// until CheckForCombat finds none and ends the turn.
		if (_view == GameScreenView.Combat)
		{
			if (_combatResolver.Resolved)
			{
				_view = GameScreenView.TheatreOfWar;
				Manager<PubSub>.Instance.Publish(GameEvent.OnEndCombat, null );
				_cameraController.UseOverheadMode();
				
				CheckForCombat();
			}
		}
		else
		{
			// No stage handler runs while the camera scrolls, so each stage acts on a settled
			// view.
			if (!_cameraController.Scrolling)
			{
				switch(_stage)
				{
				case GameStage.Initialize:
					Initialise();
					break;
				case GameStage.CampaignScenerioStart:
					if (_scenarioScript == null || _scenarioScript.ReadyToStart)
					{
						NextStage();
					}
					break;
				case GameStage.Cinematics:
					DoCinematics();
					break;
				case GameStage.ShowPlayerPrompt:
					if (_inputManager.GetPlayerTap())
					{
						_inputManager.IsPrompting = false;
						NextStage();
					}
					break;
				case GameStage.TeamUpdates:
					// An end-turn request skips the team's remaining clock and AI work and goes
					// straight to the combat scan.
					if (_checkCombat)
					{
						CheckForCombat();
					}
					else
					{
						DoTeamUpdates();
					}
					break;
				case GameStage.Autopilot:
					DoAutopilot();
					break;
				case GameStage.Missiles:
					DoMissileUpdates();
					break;
				case GameStage.Obstacles:
					DoObstaclesUpdates();
					break;
				case GameStage.Regeneration:
					Regenerate();
					break;
				case GameStage.Repairs:
					DoRepairs();
					break;
				}
			}

			// The continue delay counts down on every frame, even while the camera scrolls.
			if (_stage == GameStage.GameOver && _continueButtonCountdown > 0f)
			{
				_continueButtonCountdown -= Time.deltaTime;
			}
		}
	}

	// only a test method, will cause player loss, only for AI team
	public void Cheat()
	{
		Debug.Log ("killing all enemy ships...now");
		// KillShip removes the ship from _team[1], so index 0 moves on to the next ship; the loop
		// stops at the first NautilidHive, leaving it and every ship after it alive.
		while (_team[1].Count > 0)
		{
			if (_team[1][0].GetComponent<ShipInfo>().ShipType != ShipType.NautilidHive)
			{
				KillShip(_team[1][0].GetComponent<ShipInfo>());
			}
			else
			{
				break;
			}
		}
	}

	private void OnGUI()
	{
		GUI.skin = skin;
		GUIEx.BeginScaling();

		if (Manager<GlobalData>.Instance.TestMode)
		{
			string winLabel = string.Format("Human Wins : {0}  Nautilid Wins {1}",Manager<GlobalData>.Instance.HumanTestWins, Manager<GlobalData>.Instance.NautilidTestWins);
			GUI.Label(new Rect(0f,80f,600,30), winLabel, skin.GetStyle("InfoMessageLabel"));
			GUI.Label(new Rect(0f,110f,200,30), Time.timeSinceLevelLoad.ToString(),skin.GetStyle("InfoMessageLabel"));

			if (GUI.Button(new Rect(0f,140f,60f,60f), "Abort"))
			{
				AbortBattle();
			}
		}

		if (_view == GameScreenView.TheatreOfWar)
		{
			// The clock rounds up: 9.2 seconds left shows 10 in the normal colour, while 8.7 shows
			// 9 in red and ticks once when the shown value changes; 0 never ticks.
			if (TurnLength > 0)
			{
				GUI.color = new Color(0.35f,0.5f,0.58f,1.0f);
				GUI.DrawTexture(new Rect(20f,704f,48f,58f), _stopWatchTexture);

				int countdown = Mathf.CeilToInt(_turnTimeCountdown);
				// Below 10 seconds the timer turns red and ticks once per second.
				if (countdown < 10)
				{
					GUI.color = Color.red;
					if (countdown != _lastTurnTimeCountdown && countdown != 0)
					{
						Manager<AudioManager>.Instance.Play(timerSound);
						_lastTurnTimeCountdown = countdown;
					}
				}
				GUI.Label(new Rect(72f,704f,100,64), countdown.ToString(), skin.GetStyle("TimerLabel"));
			}

			// Campaign games show the scenario script's objective, or a default objective when the
			// scenario has no script.
			if (Manager<GlobalData>.Instance.GameType == GameType.Campaign)
			{
				GUIEx.LabelDropShadow(new Rect(830f,700f,100,20), "Objective:", skin.GetStyle("ObjectiveLabel"), Color.white);
				if (_scenarioScript != null)
				{
					GUIEx.LabelDropShadow(new Rect(830f,720f,190,70), _scenarioScript.ObjectiveDescription, skin.GetStyle("ObjectiveLabel"), Color.white);
				}
				else
				{
					GUIEx.LabelDropShadow(new Rect(830f,720f,190,70), "Destroy all Nautilids", skin.GetStyle("ObjectiveLabel"), Color.white);
				}
			}
		}

		GUI.color = Color.white;
		if (_gameStageDescription.Length > 0)
		{
			GUI.Label(new Rect(20f,688f,200,20), _gameStageDescription, skin.GetStyle("GameStageLabel"));
		}

		// Only one message line shows; an error hides any info message until it clears.
		if (_errorMsg.Length > 0)
		{
			GUI.Label(new Rect(0f,96f,1024,30), _errorMsg, skin.GetStyle("ErrorMessageLabel"));
		}
		else if (_infoMsg.Length > 0)
		{
			GUI.Label(new Rect(0f,96f,1024,30), _infoMsg, skin.GetStyle("InfoMessageLabel"));
		}
		
		string msg = string.Empty;
		switch(_stage)
		{
		case GameStage.ShowPlayerPrompt:
			msg = (_activeTeamIndex == 0) ? "Humans Turn" : "Nautilids Turn";
			GUIEx.LabelDropShadowCentered(300, msg, skin.GetStyle("Label"), Color.white);
			GUIEx.LabelDropShadowCentered(360, "Click to continue", skin.GetStyle("Label"), Color.white );
			break;
		case GameStage.GameOver:
			// Test mode skips the results screen and fades out at once; StartFadeOut ignores the
			// repeat calls from later GUI passes.
			if (Manager<GlobalData>.Instance.TestMode)
			{
				StartFadeOut ();
			}
			else
			{
				GUIEx.LabelDropShadowCentered(300, GameOverMessage, skin.GetStyle("Label"), Color.white );
				msg = (Winner == 0) ? "Humans Win!" : "Nautilids Win!";
				GUIEx.LabelDropShadowCentered(360, msg, skin.GetStyle("WinnerLabel"), new Color(0.54f,0.93f,0.54f) );
				
				GUIEx.LabelDropShadowCentered(450, "Casualties", null, Color.white );
				GUIEx.LabelDropShadow(new Rect(394f,500f, 150, 30), "Alliance : " + _casualties[0], skin.GetStyle("CasualtyLabel"), Color.white );
				GUIEx.LabelDropShadow(new Rect(540f,500f, 150, 30), "Nautilid : " + _casualties[1], skin.GetStyle("CasualtyLabel"), Color.white );
				
				
				// The continue button appears once the delay set in SetStateGameOver runs out, and
				// it is disabled while a level loads.
				if (_continueButtonCountdown <= 0f)
				{
					GUI.enabled = !Application.isLoadingLevel;
					
					if (GUI.Button(new Rect(352f,570f,320f,80f), "Click to continue")) 
					{
						StartFadeOut();
					}
				}
				
				if (AdManager.adViewIsShowing)
				{
					GUI.Label(new Rect(0f,675f, 300, 20), "This battle was bought to you by:", skin.GetStyle("AdLabel"));
				}
			}
			break;
		}
		
		GUIEx.EndScaling();
	}

	/// <summary>
	/// Starts the walk back to the turn's starting cell and clears the undo flag at once, before
	/// the walk finishes.
	/// </summary>
	private void OnRequestUndoMovement()
	{
		StartCoroutine(_UndoShipPosition());
		ActiveShip.CanUndoMovement = false;
	}

	/// <summary>
	/// Moves the active ship back to InitialPosition, snapshotted in StartTurn, one cell per axis
	/// every 0.03 seconds, so it steps diagonally until one axis matches. From (10,8) back to (7,5)
	/// takes three diagonal steps; from (10,5) to (7,5) takes three straight ones. It then clears
	/// Moved so the ship may move again this turn, and recalculates the grid.
	/// </summary>
	private IEnumerator _UndoShipPosition()
	{
		while (ActiveShip.Position != ActiveShip.InitialPosition)
		{
			Point p = ActiveShip.Position;
			
			if (ActiveShip.Position.X < ActiveShip.InitialPosition.X)
			{
				p.X++;
			}
			else if (ActiveShip.Position.X > ActiveShip.InitialPosition.X)
			{
				p.X--;
			}
			
			if (ActiveShip.Position.Y < ActiveShip.InitialPosition.Y)
			{
				p.Y++;
			}
			else if (ActiveShip.Position.Y > ActiveShip.InitialPosition.Y)
			{
				p.Y--;
			}
			
			ActiveShip.Position = p;
			

			yield return new WaitForSeconds(0.03f);
		}
		ActiveShip.Moved = false;
		Grid.ReCalculate();
	}

	private void OnRequestEndTurn()
	{
		// Only flags the request; the scan itself runs on the next TeamUpdates frame.
		_inputManager.EndTurn();
		_checkCombat = true;
	}

	private void OnRequestRepairs()
	{
		// A repair costs the ship its move for the turn: RepairCountdown 1 marks it for the
		// Repairs stage at the end of the round, which restores 2 or 3 life points and clears the
		// mark.
		if (ActiveShip != null && ActiveShip.CanDoRepairs)
		{
			ActiveShip.RepairCountdown = 1;
			ActiveShip.Moved = true;
			DoTimedMsg("Repair-bots initiated", 4f);
			FlurryBinding.logEvent("DoRepairs",false);
			
		}
	}

	public void ShowCinematic()
	{
		_stage = GameStage.Cinematics;
	}

	public bool CurrentPlayerIsHuman
	{
		get
		{
			return (_playerType[_activeTeamIndex] == PlayerType.Human);
		}
	}

	public int Rounds
	{
		get
		{
			return _rounds;
		}
	}

	/// <summary>
	/// While true, DoTeamUpdates returns early, freezing both the turn clock and AI moves.
	/// </summary>
	public bool PauseTimer
	{
		get;
		set;
	}

	/// <summary>
	/// Swaps to the pause camera, disables the HUD and creates the options screen; Resume closes
	/// the Options instance created here, so it relies on Pause having run first.
	/// </summary>
	public void Pause()
	{
		mainCamera.enabled = false;
		pauseCamera.enabled = true;
		
		pauseCamera.GetComponent<SkyboxChooser>().SetSkybox();

		_activeShipDisplay.enabled = false;
		_selector.enabled = false;

		GameObject g = Instantiate(optionsPrefab) as GameObject;
		_options = g.GetComponent<Options>();

		PauseTimer = true;
	}

	public void Resume()
	{
		pauseCamera.enabled = false;
		mainCamera.enabled = true;
		_activeShipDisplay.enabled = true;
		_selector.enabled = true;

		_options.Close();

		PauseTimer = false;
	}

	/// <summary>
	/// Registers a ship created outside the setup methods; it needs _shipInfo from
	/// InitialiseShipInfo and does not set ShipIndex.
	/// </summary>
	public void AddShip( GameObject ship )
	{
		_ships.Add( ship );
		ShipInfo info = ship.GetComponent<ShipInfo>();
		_shipInfo.Add(info);
		_team[info.Team].Add(ship);
	}

	public void AbortBattle()
	{
		StartFadeOut();
	}

	/// <summary>
	/// Animates the active ship along _path. The loop variable i is a fractional position on the
	/// path, raised by frame time times MovementRate after each short wait, and the loop ends when
	/// its whole part reaches the path length: a 5-node path with MovementRate 10 at 0.02-second
	/// frames advances 0.2 per step and takes about 25 steps. Grid y maps to world -z at a fixed
	/// height of 0.5.
	/// </summary>
	private IEnumerator _MoveActiveShip(bool scrollToTarget)
	{
		_movingShip = true;
		Debug.Log("Following Path to " + _path.EndPoint);

		if (scrollToTarget)
		{
			_cameraController.ScrollTo(ActiveShip.Position);
			
			while (_cameraController.Scrolling)
			{
				yield return new WaitForSeconds(0.05f);
			}
		}

		float i = 0f;
		while(Mathf.FloorToInt(i) < _path.Length)
		{
			Vector2 v = _path.GetPosition(i);
			float x = v.x;
			float y = v.y;
			ActiveShip.transform.position = new Vector3(x, 0.5f, -y);

			_cameraController.LookAtTarget(ActiveShip.gameObject);
			
			yield return new WaitForSeconds(Time.deltaTime * 0.25f);
			i += Time.deltaTime * ActiveShip.MovementRate;
		}
		// Finishing restores input for human teams and the ship selector; clearing _movingShip
		// last lets DoTeamUpdates or DoAutopilot carry on from the next frame.
		ActiveShip.Moved = true;
		Grid.Path = null;
		_inputManager.CheckInput = CurrentPlayerIsHuman;
		_selector.Show(_team[_activeTeamIndex], _activeShipIndex, true, CurrentPlayerIsHuman);
		_activeShipDisplay.Show();
		_movingShip = false;

	}

	/// <summary>
	/// A bad team or ship index is logged and leaves the active ship and _activeShipIndex
	/// unchanged.
	/// </summary>
	private void SetActiveShip(int team, int shipIndex, bool focusOnShip)
	{
		try
		{
			SetActiveShip(_team[team][shipIndex], focusOnShip);
			_activeShipIndex = shipIndex;
		}
		catch (ArgumentOutOfRangeException ex)
		{
			Debug.LogError(string.Format("Out of range exception : Team {0} ShipIndex {1} Stack : {2}", team, shipIndex, ex.StackTrace ));
		}
	}

	public void SetActiveShip(GameObject shipObject, bool focusOnShip)
	{
		// clear the CanUndo flag for the _previous_ ship
		if (ActiveShip != null)
		{
			ActiveShip.CanUndoMovement = false;
		}

		// A null ship publishes ShipInfo.NoShip so listeners clear their display; CheckForCombat
		// relies on this before a fight starts.
		if (shipObject != null)
		{
			ShipInfo ship = shipObject.GetComponent<ShipInfo>();
			ActiveShip = ship;
			
			if (focusOnShip)
			{
				_cameraController.LookAtTarget(shipObject);
			}

			Manager<PubSub>.Instance.Publish(GameEvent.OnChangeActiveShip, ActiveShip);

			_selector.ChangeActiveShip(ship.ShipIndex);
			_activeShipIndex = ship.ShipIndex;
			// Remembered under the current team index, which StartTurn uses to resume a human team
			// on this ship.
			_lastActiveShip[_activeTeamIndex] = _activeShipIndex;

			Grid.ActiveShip = ship;
		}
		else
		{
			Debug.LogWarning ("Active ship is null");
			ActiveShip = null;
			Grid.ActiveShip = null;
			Manager<PubSub>.Instance.Publish(GameEvent.OnChangeActiveShip, ShipInfo.NoShip );
		}
	}

	/// <summary>
	/// Fires only when the ship has missiles left and its cooldown is 0; otherwise the call just
	/// restores the normal view. A null missile from FireMissile means the launch path is blocked,
	/// and nothing is spent.
	/// </summary>
	public void MissileTargetSelected()
	{
		GameObject target = _selector.SelectedShip;
		if (ActiveShip == null)
		{
			return;
		}
		if (target == null)
		{
			return;
		}
		if (ActiveShip.Missiles > 0 && ActiveShip.MissileCountdown == 0)
		{
			Missile m = ActiveShip.FireMissile(target);

			if (m != null)
			{
				_missiles.Add(m);
				ActiveShip.Missiles--;
				// A cooldown of 3 drops by one per round in MissileCooldown: fired in round 1, it
				// reads 2, 1 and 0 after rounds 1, 2 and 3, so the ship may fire again in round 4.
				ActiveShip.MissileCountdown = 3;
				
				Manager<AudioManager>.Instance.Play(missileLaunchSound);
				FlurryBinding.logEvent("PlayerLaunchMissile",false);
			}
			else
			{
				DoTimedError("Unable to launch...the path is blocked!", 3f);
			}
		}
		_cameraController.LookAtTarget(ActiveShip.gameObject);
		_selector.Show(_team[_activeTeamIndex], _activeShipIndex, true, true);
		_activeShipDisplay.Show();
	}

	public void CancelFireMissile()
	{
		_selector.Show(_team[_activeTeamIndex], _activeShipIndex, true, true);
		_activeShipDisplay.Show();
		_cameraController.LookAtTarget(ActiveShip.gameObject);
	}
	
	/// <summary>
	/// Unlike SetActiveShip(null), it resets the tint and hides the ship display but publishes no
	/// change event.
	/// </summary>
	private void CancelActiveShip()
	{
		if (ActiveShip != null)
		{
			ActiveShip.TintColor = Color.white;
		}
		ActiveShip = null;
		Grid.ActiveShip = null;
		_activeShipDisplay.Hide();
	}

	/// <summary>
	/// Steps forward without wrapping; on the last ship it does nothing. SetActiveShip already
	/// moves the selector, so the call after it repeats that with the same index.
	/// </summary>
	public void ActivateNextShip()
	{
		if (_activeShipIndex < _team[_activeTeamIndex].Count - 1)
		{
			_activeShipIndex++;
		}
		else
		{
			return;
		}

		SetActiveShip(_activeTeamIndex, _activeShipIndex, true);

		_selector.ChangeActiveShip(_activeShipIndex);
	}

	public void ActivatePreviousShip()
	{
		if (_activeShipIndex > 0)
		{
			_activeShipIndex--;
		}
		else
		{
			return;
		}
		
		SetActiveShip(_activeTeamIndex, _activeShipIndex, true);
		
		_selector.ChangeActiveShip(_activeShipIndex);
	}

	public int CurrentTeamIndex
	{
		get
		{
			return _activeTeamIndex;
		}
	}

	/// <summary>
	/// Distance from v to the centre of the nearest ship on the active team, where a centre is
	/// Position plus half of Size; direction is the unit vector from that centre toward v. A ship
	/// at (10,10) of size (2,2) has centre (11,11), so v = (14,15) gives 5 and (0.6, 0.8). With no
	/// ships it returns 10000 and a zero direction.
	/// </summary>
	public float DistanceToNearestShip(Vector2 v, out Vector2 direction)
	{
		float dist = 10000f;
		direction = Vector2.zero;

		foreach(GameObject go in _team[_activeTeamIndex])
		{
			ShipInfo s = go.GetComponent<ShipInfo>();
			Vector2 v1 = s.Position.ToVector2() + s.Size.ToVector2() / 2f;
			float d = Vector2.Distance(v, v1);
			if (d < dist)
			{
				direction = v - v1;
				direction.Normalize();
				dist = d;
			}
		}

		return dist;
	}

	/// <summary>
	/// The payload is a grid position held in a Vector2. _dragOffset records which cell of the ship
	/// was grabbed, so later drag positions steer the ship's origin rather than the grabbed cell:
	/// grabbing (11,12) on a ship at (10,10) gives (1,2), and dragging to (20,20) aims the origin
	/// at (19,18).
	/// </summary>
	private void OnDragStart(object obj)
	{
		Vector2 v = (Vector2)obj; 
		
		Point p = new Point(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y));
		_dragOffset = p - ActiveShip.Position;
			
		_pathEndMarker = ((GameObject)Instantiate(pathEndMarkerPrefab)).GetComponent<PathEndMarker>();
		_pathEndMarker.ActiveShip = ActiveShip;
		
		_selector.Hide();
		_activeShipDisplay.Hide();
	}

	private void OnDragShipDestinationChanged(object obj)
	{
		Vector2 v = (Vector2)obj;
		
		_errorMsg = string.Empty;

		// Re-plans on every drag update with PathTestFunc as the step cost and mirrors the result
		// to the grid and the end marker; a null path is stored as it is.
		_path = _pathFinder.FindPath(ActiveShip.Position.X, ActiveShip.Position.Y, (int)v.x-_dragOffset.X, (int)v.y-_dragOffset.Y, PathTestFunc, 50);
		
		Grid.Path = _path;
		_pathEndMarker.Path = _path;
		_pathEndMarker.EndPoint = new Point((int)v.x-_dragOffset.X, (int)v.y-_dragOffset.Y);
	}

	private void OnDragEnd(object obj)
	{
		// A path of one node or less means the ship never left its cell, and the end cell is
		// checked again with range; either failure restores the selector and ship display instead
		// of moving. On success input stays off until _MoveActiveShip finishes, and undo becomes
		// available for this ship.
		_errorMsg = string.Empty;

		bool success = true;
		if (_path == null || _path.Length <= 1)
		{
			success = false;
		}
		else
		{
			Point p = _path.EndPoint; 
			if (!Grid.ValidTargetLocation(p, ActiveShip, true))
			{
				Debug.Log("not a valid target location");
				success = false;
			}
		}
		
		if (!success)
		{
			if (_pathEndMarker != null)
			{
				Destroy(_pathEndMarker.gameObject);
			}
			
			Grid.Path = null;
			
			_activeShipDisplay.Show();
			_selector.Show(_team[_activeTeamIndex], _activeShipIndex, true, true);
			_inputManager.CheckInput = CurrentPlayerIsHuman;
			
			return;
		}
		
		_inputManager.CheckInput = false;
		StartCoroutine(_MoveActiveShip(false));
		
		ActiveShip.CanUndoMovement = true;
		
		Destroy(_pathEndMarker.gameObject);
	}

	private void OnShipDamaged()
	{
		// Damage gives a short shake and destruction a longer one, both after CameraShake's
		// 0.25-second delay.
		StartCoroutine(CameraShake(0.25f)); 
	}

	private void OnShipDestroyed(object obj)
	{
		ShipDestroyedEventArgs args = obj as ShipDestroyedEventArgs;
		
		Debug.Log("OnShipDestroyed event received");
		
		if (args.DeadShip.Team == 1)
		{
			Manager<GameCenter>.Instance.RecordAchievement("KillNautilid");
		}
		if (args.DeadShip.ShipType == ShipType.NautilidWarrior)
		{
			Manager<GameCenter>.Instance.RecordAchievement("KillWarrior");
		}

		// Only single-player games add Nautilid kills to the stored total and the progress
		// achievements, and that total is saved straight away.
		if (Manager<GlobalData>.Instance.NoOfPlayers == 1 && args.DeadShip.Team == 1)
		{
			// store this for achievements


			Manager<GlobalData>.Instance.NautilidKills++;
			Manager<GameCenter>.Instance.RecordAchievementProgress("KillNautilid2", 2);
			Manager<GameCenter>.Instance.RecordAchievementProgress("KillNautilid3", 1);
			Manager<GlobalData>.Instance.Save();
		}

		StartCoroutine(CameraShake(0.75f)); 

		// this zooms the camera into the dying ship, since it may have
		// been destroyed by a missile somewhere else on the screen
		
		Collider first = args.DeadShip.gameObject.GetComponentInChildren<Collider>();
		// Zooms to the dead ship's first collider, framed from its bounds; a ship without
		// colliders gets no cut.
		if (first != null)
		{
			_cameraController.CutToCombatTarget(first.bounds.center, 2.5f, first.bounds.extents.magnitude * 2f ); 
		}
		
		KillShip(args.DeadShip);
	}
	
	private IEnumerator CameraShake(float duration)
	{
		yield return new WaitForSeconds(0.25f);

		_cameraController.Shake(duration);
	}

	private void OnRequestLaunchMissile()
	{
		if (ActiveShip != null && ActiveShip.CanFireMissile)
		{
			StartSelectMissileTarget();
		}
	}

	public void DoTimedMsg(string msg, float time)
	{
		StartCoroutine(_DoTimedMsg(msg, time));
	}

	public void DoTimedError(string error, float time)
	{
		StartCoroutine(_DoTimedError(error, time));
	}

	/// <summary>
	/// Posting the same error again while it shows does nothing. A different error replaces it, and
	/// the older coroutine then leaves the newer text in place: error A posted for 3 seconds and B
	/// one second later means B stays until its own time runs out.
	/// </summary>
	private IEnumerator _DoTimedError(string error, float time)
	{
		// Only write a message if one isn't currently being displayed
		if (_errorMsg != error)
		{
			_errorMsg = error;
			
			yield return new WaitForSeconds(time);
			
			// check again that the same message is up...if not
			// don't erase it
			if (_errorMsg == error)
			{
				_errorMsg = string.Empty;
			}
		}
	}

	/// <summary>
	/// Same rules as _DoTimedError, applied to the info line.
	/// </summary>
	private IEnumerator _DoTimedMsg(string msg, float time)
	{
		// Only write a message if one isn't currently being displayed
		if (_infoMsg != msg)
		{
			_infoMsg = msg;
			
			yield return new WaitForSeconds(time);

			// check again that the same message is up...if not
			// don't erase it
			if (_infoMsg == msg)
			{
				_infoMsg = string.Empty;
			}
		}
	}

	private void OnShipSelectorShipChanged(object obj)
	{

		ShipInfo ship = obj as ShipInfo;
		// Selector changes are ignored while a missile target is being picked, since the selector
		// then lists enemy ships.
		if (!_inputManager.IsSelectingTarget && ship != null)
		{
			SetActiveShip(ship.gameObject, true);
		}
	}

	/// <summary>
	/// Step cost for the path finder: -1 marks the target cell as impassable, otherwise the cost is
	/// 8 times the squared step length, so a straight step costs 8 and a diagonal one 16. It is
	/// static to serve as a callback and reads Grid and ActiveShip through _instance.
	/// </summary>
	private static float PathTestFunc(int fromX, int fromY, int toX, int toY)
	{

		if (!_instance.Grid.ValidTargetLocation(toX, toY, _instance.ActiveShip, true))
		{
			invalidCount++;
			return -1f;
		}
		validCount++;
		
		Vector2 v = new Vector2(fromX - toX, fromY - toY);
		return 8f*v.sqrMagnitude;
	}
	
	/// <summary>
	/// Same cost as PathTestFunc but calls ValidTargetLocation with false where that one passes
	/// true; DoAutopilot uses it for its long search, and TrimPath then re-checks the end cell with
	/// true.
	/// </summary>
	private static float PathTestFuncIgnoreRange(int fromX, int fromY, int toX, int toY)
	{						
		if (!_instance.Grid.ValidTargetLocation(toX, toY, _instance.ActiveShip, false))
		{
			invalidCount++;
			return -1f;
		}
		validCount++;
		Vector2 v = new Vector2(fromX - toX, fromY - toY);
		
		return 8f*v.sqrMagnitude;
	}

	/// <summary>
	/// Brings in campaign Nautilids whose appearance round equals the current round, adds them to
	/// every live list, initialises their AI and renumbers team 1. It returns null, not an empty
	/// list, when no ship appears.
	/// </summary>
	public List<GameObject> SpawnShips()
	{
		Debug.Log ("Look for ships to spawn");

		List<GameObject> spawnedShips = new List<GameObject>();

		foreach (NautilidData n in _scenarioData.nautilids )
		{
			if (n.appearanceRound == _rounds)
			{
				GameObject go = ShipFactory.CreateShip(n.shipType, n.position.x, n.position.y, true);
				_ships.Add(go);
				
				ShipInfo info = go.GetComponent<ShipInfo>();
				info.Team = 1;
				
				_shipInfo.Add(info);
				
				_team[1].Add(go);
				AIBrain brain = go.GetComponent<AIBrain>();
				brain.Initialise(Grid, _team);
				spawnedShips.Add(go);
			}
		}

		if (spawnedShips.Count > 0)
		{
			UpdateShipIndexes(_team[1]);

			return spawnedShips;
		}
		else
		{
			return null;
		}
	}

	private void CreateTestShips()
	{
		// Each roster of six is placed in random order by drawing without replacement; humans
		// stand at x 22 and Nautilids at x 42, at y 20, 24, up to 40, with ShipIndex set to the
		// slot.
		ShipType[] humans = new ShipType[]{ShipType.HumanFigher, ShipType.HumanFigher,ShipType.HumanHeavyFighter,ShipType.HumanHeavyFighter,ShipType.HumanDestroyer,ShipType.HumanCorvette }; 
		ShipType[] nautilids = new ShipType[]{ShipType.NautilidFighter, ShipType.NautilidFighter, ShipType.NautilidBomber, ShipType.NautilidBomber, ShipType.NautilidGunship, ShipType.NautilidWarrior}; 
		
		List<ShipType> list = new List<ShipType>(humans);
		GameObject go = null;
		
		for (int i = 0; i < humans.Length; i++)
		{
			int randIndex = UnityEngine.Random.Range(0, list.Count);
			int shipIndex = (int)list[randIndex];
			
			list.RemoveAt(randIndex);
			
			int yPos = (20 + i * 4);
			go = ShipFactory.CreateShip((ShipType)shipIndex, 22, yPos, false);
			_team[0].Add(go);
			go.GetComponent<ShipInfo>().ShipIndex = i;
			go.GetComponent<ShipInfo>().Team = 0;
		}

		list.Clear();
		list.AddRange(nautilids);
		for (int i = 0; i < nautilids.Length; i++)
		{
			int randIndex = UnityEngine.Random.Range(0, list.Count);
			int shipIndex = (int)list[randIndex];
			
			list.RemoveAt(randIndex);
			
			go = ShipFactory.CreateShip((ShipType)shipIndex, 42, 20 + i * 4, true);
			_team[1].Add(go);
			go.GetComponent<ShipInfo>().ShipIndex = i;
			go.GetComponent<ShipInfo>().Team = 1;
			
			AIBrain brain = go.GetComponent<AIBrain>();
			brain.Initialise(Grid, _team);
		}
		
		InitialiseShipInfo();
	}

	private void ConfigureSkirmishShips()
	{
		// only in test mode does the computer control the humans...
		
		bool _ai = Manager<GlobalData>.Instance.TestMode;
		// Team 0 positions are offsets from (12,22) and team 1 offsets from (36,22). Humans get AI
		// only in test mode; Nautilids get it in test mode or when one player plays.
		int shipIndex = 0;
		
		foreach (ConfigShip s in Manager<GlobalData>.Instance.ShipConfig[0].Ships)
		{
			GameObject go = ShipFactory.CreateShip(s.Type, 12+s.Position.X, 22+s.Position.Y, _ai);
			_team[0].Add(go);

			ShipInfo shipInfo = go.GetComponent<ShipInfo>();
			shipInfo.ShipIndex = shipIndex;
			shipInfo.Team = 0;

			shipIndex++;
		}

		if (_ai)
		{
			foreach (GameObject go in _team[0])
			{
				AIBrain brain = go.GetComponent<AIBrain>();
				if (brain != null)
				{
					brain.Initialise(Grid, _team);
				}
			}
		}


     
		shipIndex = 0;

		// but if we are in test-mode, computer also controls the nautilids
		if (!Manager<GlobalData>.Instance.TestMode)
		{
			_ai = Manager<GlobalData>.Instance.NoOfPlayers == 1;
		}

		foreach (ConfigShip s in Manager<GlobalData>.Instance.ShipConfig[1].Ships)
		{
			GameObject go = ShipFactory.CreateShip(s.Type, 36+s.Position.X, 22+s.Position.Y, _ai);
			_team[1].Add(go);
			
			ShipInfo shipInfo = go.GetComponent<ShipInfo>();
			shipInfo.ShipIndex = shipIndex;
			shipInfo.Team = 1;
			
			if (_ai)
			{
				AIBrain brain = go.GetComponent<AIBrain>();
				brain.Initialise(Grid, _team);
			}
			shipIndex++;
		}

		InitialiseShipInfo();
	}

	private void ConfigureCampaignShips()
	{
		// put enemy ships in first
		GameObject go =GameObject.Find("CampaignData");
		// Scenario data is chosen by CampaignBattleNo. Starting Nautilids are those due in round
		// 0, but the value total counts every listed Nautilid, including those that arrive later.
		CampaignData campaignData = go.GetComponent<CampaignData>();
		_scenarioData = campaignData.scenarioData[Manager<GlobalData>.Instance.CampaignBattleNo];
		int shipIndex = 0;
		int nautilidValue = 0;
		foreach (NautilidData n in _scenarioData.nautilids)
		{
			if (n.appearanceRound == 0)
			{
				GameObject nautilid = ShipFactory.CreateShip(n.shipType, n.position.x, n.position.y, true);
				_team[1].Add(nautilid);
				
				ShipInfo info = nautilid.GetComponent<ShipInfo>();
				info.ShipIndex = shipIndex;
				info.Team = 1;
				
				AIBrain brain = nautilid.GetComponent<AIBrain>();
				brain.Initialise(Grid, _team);
				shipIndex++;
			}
			nautilidValue += ShipFactory.Cost(n.shipType);
		}

		// The human budget is the Nautilid value scaled by 1.5 minus 0.03 per battle number: value
		// 200 in battle 5 allows 200 × 1.35 = 270.
		int maxHumanValue = (int)(nautilidValue * (1.5f - Manager<GlobalData>.Instance.CampaignBattleNo * 0.03f));

		Debug.Log(string.Format("Scenario {2} : Nautilid Value is {0}. Max HumanValue is  {1}", nautilidValue, maxHumanValue, _scenarioData.scenarioNo));

		// and then create human ships
		shipIndex = 0;

		// A null result, from no save or a failed load, just means no ships carry over.
		SavedShip[] savedShips = LoadHumanShips();

		// add ships manually first
		int shipsSoFar = 0;
		if (savedShips != null)
		{
			shipsSoFar += savedShips.Length;
		}
		
		// only in test mode does the computer control the humans...
		bool _ai = Manager<GlobalData>.Instance.TestMode;

		int humanValue = 0;
		if (savedShips != null && savedShips.Length > 0)
		{

			foreach(SavedShip s in savedShips)
			{
				if (s != null)
				{
					// just create them at the origin for now..position added later
					go = ShipFactory.CreateShip(s.ShipType, 0,0, _ai);
					_team[0].Add(go);

					// if we are carrying the ships from run-to-run..we must also carry lifepoints too!
					ShipInfo shipInfo = go.GetComponent<ShipInfo>();
					shipInfo.ShipIndex = shipIndex;
					shipInfo.Team = 0;
					int shipCost = ShipFactory.Cost(s.ShipType);
					// Carried life points also lower the ship's budget cost in proportion: cost 40
					// at 6 of 10 life points counts as 24.
					if (_scenarioData.carryoverLifePoints)
					{
						shipInfo.LifePoints = s.LifePoints;
						shipCost = Mathf.RoundToInt(shipCost * ((float)shipInfo.LifePoints / (float)shipInfo.MaxLifePoints));
					}
					shipIndex++;
					humanValue+= shipCost;
				}
			}
		}
		Debug.Log(string.Format("Added {0} saved ships...current value is {1}", savedShips != null ? savedShips.Length : 0, humanValue));

		// add in reinforcements
		// note that the first reinforcement will be 
		// added always - needed for the first scenario
		int reinforcementCount = 0;
		// Beyond the budget check, scenario 1 takes every reinforcement. A rejection does not stop
		// the loop: with 250 of 270 used, a 30-cost ship is skipped but a later 15-cost one still
		// fits.
		foreach (ShipType reinforcement in _scenarioData.reinforcements)
		{
			int reinforcementCost = ShipFactory.Cost(reinforcement);
			if (humanValue + reinforcementCost <= maxHumanValue || (reinforcementCount == 0) || _scenarioData.scenarioNo == 1)
			{
					GameObject newShip = ShipFactory.CreateShip(reinforcement, 0, 0, _ai);
					_team[0].Add(newShip);
					
					ShipInfo shipInfo = newShip.GetComponent<ShipInfo>();
					shipInfo.ShipIndex = shipIndex;
					shipInfo.Team = 0;
					humanValue += reinforcementCost;
					shipIndex++;
					reinforcementCount++;
			}
		}

		Debug.Log(string.Format("Finished making ships. There are {0}, costing {1}", shipIndex, humanValue));
		
		// display ships in a nice pattern
		int rowSize = 4;
		int numInRow = 0;
		int rowNo = 0;
		int numRowsLeft = _team[0].Count;
		// Ten ships, for example, form rows of 4, 5 and 1: after the first row 6 remain and the
		// size grows to 5, and after the second 1 remains, which is below 6, so the last row holds
		// 1. Rows sit at 20, 15 and 10, and with a grid size of 64 the first row starts at (64 −
		// 24) / 2 = 20 and steps to 26, 32 and 38. The row value goes into the Point's first
		// coordinate and the column value into its second.
		foreach (GameObject ship in _team[0])
		{
			// Ships are laid out in rows that start at 4 wide and grow by one each row, capped at
			// the ships left. Rows step 5 cells and columns 6 cells, centred on the grid's width.
			int yp = 20 - (rowNo * 5);
			int xp = ((Grid.Size - rowSize * 6 ) / 2) + (numInRow * 6); 
			numRowsLeft--;
			numInRow++;
			if (numInRow == rowSize)
			{
				numInRow = 0;
				rowNo++;
				rowSize++;
				if (numRowsLeft < rowSize)
				{
					rowSize = numRowsLeft;
				}
			}
			ship.GetComponent<ShipInfo>().Position = new Point(yp, xp);
		}

		// if in test mode, the computer controls the humans
		if (_ai)
		{
			foreach (GameObject go2 in _team[0])
			{
				AIBrain brain = go2.GetComponent<AIBrain>();
				if (brain != null)
				{
					brain.Initialise(Grid, _team);
				}
			}
		}
		
		InitialiseShipInfo();
	}

	/// <summary>
	/// Puts both teams on the grid and fills _ships and a fresh _shipInfo in the same order, team 0
	/// first. Every setup method ends here, and AddShip, SpawnShips and KillShip keep the two lists
	/// aligned afterwards.
	/// </summary>
	private void InitialiseShipInfo()
	{
		// scan the grid to find ship positions...
		Grid.AddShips(0, _team[0]);
		_ships.AddRange(_team[0]);
		Grid.AddShips(1, _team[1]);
		_ships.AddRange(_team[1]);
		
		// save ship info components for ease of use
		_shipInfo = new List<ShipInfo>();
		foreach(GameObject go in _ships)
		{
			_shipInfo.Add(go.GetComponent<ShipInfo>());
		}
		
	}

	/// <summary>
	/// Any load exception is logged and turned into null.
	/// </summary>
	private SavedShip[] LoadHumanShips()
	{
		SavedShip[] savedShips;
		try
		{
			savedShips = Prefs.Load<SavedShip[]>("HumanShips");
		}
		catch (Exception ex)
		{
			Debug.LogError("Error loading human ships : " + ex.GetType().Name + " : " + ex.Message);
			return null;
		}
		
		return savedShips;
	}

	/// <summary>
	/// Only surviving team 0 ships are saved, since KillShip has already taken the dead out of
	/// _team; autopilot ships and those marked DontCarryForward are left out. Each keeps just its
	/// type and life points, which ConfigureCampaignShips reads back in the next battle.
	/// </summary>
	private void SaveHumanShips()
	{
		List<SavedShip> list = new List<SavedShip>();
		foreach (GameObject go in _team[0])
		{
			ShipInfo ship = go.GetComponent<ShipInfo>();
			if (!ship.IsOnAutopilot && !ship.DontCarryForward)
			{
				SavedShip s  = new SavedShip();
				s.ShipType = ship.ShipType;
				s.LifePoints = ship.LifePoints;
				
				list.Add(s);
			}
		}

		Prefs.Save<SavedShip[]>("HumanShips", list.ToArray());
	}

	/// <summary>
	/// Without a scenario prefab _scenarioScript stays null, which the scenario-start and
	/// cinematics stages, OnGUI and GameOver all treat as having no script.
	/// </summary>
	private void StartCampaignScenario()
	{
		if (_scenarioData.scenerioScriptPrefab != null)
		{
			Debug.Log ("creating a scenario  script ");
			GameObject go = (GameObject)Instantiate(_scenarioData.scenerioScriptPrefab);
			_scenarioScript = go.GetComponent<IScenarioScript>();
			_scenarioScript.ScenarioData = _scenarioData;
			_scenarioScript.InitialiseScenario();
		}
	}
	 
	/// <summary>
	/// Picks a random corner cell from 1 to Grid.Size - 3, since the integer Range excludes its
	/// upper bound, and a large 2×2 or small 1×1 asteroid at even odds, retrying until every cell
	/// it would cover is clear.
	/// </summary>
	private void GenerateAsteroids()
	{
		// spread the asteroids out
		Debug.Log ("Generating asteroids without regions");
		for (int i = 0; i < asteroidsToGenerate; i++)
		{
			int x = 0;
			int y = 0;
			int size;
			ObstacleType asteroidType;

			// try to calculate another position if this one interferes with an existing asteroid
			// or ship start location
			bool tryNewPosition = true;
			
			do
			{
				tryNewPosition = false;
				x = UnityEngine.Random.Range(1, Grid.Size - 2);
				y = UnityEngine.Random.Range(1, Grid.Size - 2);
				asteroidType = (UnityEngine.Random.Range(0, 100) < 50 ? ObstacleType.LargeAsteroid : ObstacleType.SmallAsteroid);
				size = (asteroidType == ObstacleType.SmallAsteroid ? 1 : 2);
				
				for (int ix = 0; ix < size; ix++)
				{
					for (int iy = 0; iy < size; iy++)
					{
						if (!Grid.IsLocationClear(x + ix, y + iy))
						{
							Debug.Log ("FYI...invalid asteroid location");
							tryNewPosition = true;
							break;
						}
					}
				}
			}
			while (tryNewPosition);
			
			GameObject go = obstacleFactory.CreateObstacle(x, y, asteroidType);
			Obstacle asteroid = go.GetComponent<Obstacle>();
			asteroid.location = new Point(x,y);
			
			Grid.AddObstacle(go);
		}
	}

	/// <summary>
	/// Regions are taken in turn on every attempt, retries included, and the turn order continues
	/// across asteroids: with three regions the attempts use 0, 1, 2, 0 and so on. The float Range
	/// gives a corner from xMin to xMax − 2, cut to an int.
	/// </summary>
	private void GenerateAsteroids( Rect[] regions )
	{
		Debug.Log ("Generating asteroids using regions");
		int regionIndex = 0;
		for (int i = 0; i < asteroidsToGenerate; i++)
		{
			int x;
			int y;
			ObstacleType asteroidType;
			int size;
		
			bool positionClear;


			do
			{
				positionClear = true;
				Rect rect = regions[regionIndex++];
				regionIndex %= regions.Length;
				x = (int)UnityEngine.Random.Range(rect.xMin, rect.xMax - 2);
				y = (int)UnityEngine.Random.Range(rect.yMin, rect.yMax - 2);
				asteroidType = (UnityEngine.Random.Range(0, 100) < 50 ? ObstacleType.LargeAsteroid : ObstacleType.SmallAsteroid);
				size = (asteroidType == ObstacleType.SmallAsteroid ? 1 : 2);
				
				for (int ix = 0; ix < size; ix++)
				{
					for (int iy = 0; iy < size; iy++)
					{
						if (!Grid.IsLocationClear(x + ix, y + iy))
						{
							Debug.Log ("FYI...invalid asteroid location");
							positionClear = false;
						}
					}
				}
			}
			while (!positionClear);
			
			GameObject go = obstacleFactory.CreateObstacle(x, y, asteroidType);
			Obstacle asteroid = go.GetComponent<Obstacle>();
			asteroid.location = new Point(x,y);
			
			Grid.AddObstacle(go);
		}

	}

	/// <summary>
	/// Each mine centre is drawn from 5 to Grid.Size - 6 and needs all nine cells around and
	/// including it clear. Mines go into _mines, whose count decides whether the Obstacles stage
	/// runs.
	/// </summary>
	private void GenerateMines()
	{
		// mines are only generated for campaigns...for now!
		if (Manager<GlobalData>.Instance.GameType != GameType.Campaign)
		{
			return;
		}

		GameObject go =GameObject.Find("CampaignData");
		CampaignData campaignData = go.GetComponent<CampaignData>();

		int minesCount = campaignData.scenarioData[Manager<GlobalData>.Instance.CampaignBattleNo].minesCount;
		for (int i = 0; i < minesCount; i++)
		{
			int x;
			int y;
			
			bool positionClear;

			do
			{
				positionClear = true;
				x = UnityEngine.Random.Range(5, Grid.Size - 5);
				y = UnityEngine.Random.Range(5, Grid.Size - 5);
			
				for (int ix = x - 1; ix <= x + 1; ix++)
				{
					for (int iy = y - 1; iy <= y + 1; iy++)
					{
						if (!Grid.IsLocationClear(ix, iy))
						{
							Debug.Log ("FYI...invalid mine location");
							positionClear = false;
							break;
						}
					}
				}
			}
			while (!positionClear);
			
			GameObject mine = obstacleFactory.CreateObstacle(x, y, ObstacleType.NautilidMine);
			_mines.Add(mine);
			Obstacle obstacle = mine.GetComponent<Obstacle>();
			obstacle.location = new Point(x,y);
			
			Grid.AddObstacle(mine);
		}
	}

	/// <summary>
	/// Moves a ship from the live lists to the hulks, counts it as a casualty of its team, plays
	/// the wreck effects, and renumbers its team so ShipIndex matches list position again. Because
	/// the ship leaves _shipInfo, callers looping over that list, as Detonate does, step their
	/// index back. Any exception is logged and not rethrown.
	/// </summary>
	private void KillShip( ShipInfo deadShip )
	{
		Debug.Log ("dealing with a dead " + deadShip.Description);

		try
		{
			_casualties[deadShip.Team] ++;
			
			GameObject go = deadShip.gameObject;
			
			_ships.Remove(go);
			_shipInfo.Remove(deadShip);
			_team[deadShip.Team].Remove(go);
			_hulks.Add(go);
			Grid.AddHulk(go);
		
			ApplyDeadMaterial(deadShip.gameObject);
			StartCoroutine(TiltHulk(deadShip.gameObject));
			
			TurnOffEngines(deadShip.gameObject);
			StopTentacleAnimation(deadShip.gameObject);
			
			Grid.ReCalculate();

			UpdateShipIndexes(_team[deadShip.Team]);
		}
		catch (Exception)
		{
			Debug.LogError("An exception occurred killing ship " + deadShip.Description);
		}
	}

	/// <summary>
	/// After B dies in a team of A, B, C, ship C moves from index 2 to 1.
	/// </summary>
	private void UpdateShipIndexes(List<GameObject> team)
	{
		for (int i = 0; i < team.Count; ++i)
		{
			team[i].GetComponent<ShipInfo>().ShipIndex = i;
		}
	}

	private void ApplyDeadMaterial(GameObject go)
	{
		Explosions ex = go.GetComponent<Explosions>();
		ex.UseDeadMaterial();
	}

	/// <summary>
	/// Rotates the first child mesh, or the ship itself when it has none, half a degree about x and
	/// y twenty times over two seconds after a half-second wait, tilting it 10 degrees in all.
	/// </summary>
	private IEnumerator TiltHulk(GameObject go)
	{

		GameObject g = go;
		MeshRenderer mr = go.GetComponentInChildren<MeshRenderer>();
		if (mr != null)
		{
			g = mr.gameObject;
		}

		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < 20; i++)
		{
			g.transform.Rotate(new Vector3(0.5f, 0.5f, 0.0f));
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void TurnOffEngines(GameObject go)
	{
		Engines engines = go.GetComponentInChildren<Engines>();
		if (engines != null)
		{
			engines.TurnOff();
		}
	}

	private void StopTentacleAnimation(GameObject go)
	{
		TentacleAnimation ta = go.GetComponent<TentacleAnimation>();
		if (ta != null)
		{
			ta.StopAnimation();
		}
	}

	/// <summary>
	/// Copies the enemy team before sorting so _team order, and with it ShipIndex, stays intact.
	/// The selector then lists enemies nearest first with the nearest picked; with no enemies
	/// nothing changes.
	/// </summary>
	private void StartSelectMissileTarget()
	{
		List<GameObject> enemies = _team[(_activeTeamIndex == 0) ? 1 : 0];

		_sortedShipList = new List<GameObject>();
		foreach (GameObject go in enemies)
		{
			_sortedShipList.Add(go);
		}
			
		if (_sortedShipList.Count > 0 )
		{
			_sortedShipList.Sort(SortBySmallestDistanceFromActiveShip);
			
			_selector.Show(_sortedShipList, 0, false, true);
			
			_inputManager.SelectMissileTarget (_sortedShipList[0].GetComponent<ShipInfo>());
			_cameraController.LookAtTarget(_sortedShipList[0]);
			
			_activeShipDisplay.Hide();
		}
	}

	/// <summary>
	/// Works in world space, turning z back into grid y by negation just as _MoveActiveShip maps
	/// it.
	/// </summary>
	private static int SortBySmallestDistanceFromActiveShip(GameObject s1, GameObject s2)
	{
		Vector2 v1 = new Vector2( s1.transform.position.x, -s1.transform.position.z);
		Vector2 v2 = new Vector2( s2.transform.position.x, -s2.transform.position.z);
		Vector2 v = new Vector2( _instance.ActiveShip.transform.position.x, - _instance.ActiveShip.transform.position.z);
		float dist1 = Vector2.Distance(v, v1);
		float dist2 = Vector2.Distance(v, v2);
		
		if (dist1 < dist2)
		{
			return -1;
		}
		else if (dist1 > dist2)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	private void DoCinematics()
	{
		if (_scenarioScript == null)
		{
			NextStage();
			return;
		}
		if ( _scenarioScript.CinematicsComplete)
		{
			Debug.Log("cinematics complete");
			NextStage();
		}
	}
	
	/// <summary>
	/// Human turns only run the clock here. AI turns take one queued move per frame from the active
	/// ship's brain once it has computed them; when the ship has none left the next ship starts its
	/// brain, and after the last ship the combat scan runs. Autopilot ships are skipped and moved
	/// in the Autopilot stage. When the clock runs out, for either kind of player, the turn ends at
	/// once.
	/// </summary>
	private void DoTeamUpdates()
	{
		if (_view == GameScreenView.TheatreOfWar)
		{
			if (_movingShip)
			{
				return;
			}

			if (PauseTimer)
			{
				return;
			}

			_turnTimeCountdown -= Time.deltaTime;

			if (TurnLength > 0 &&  _turnTimeCountdown <= 0f)
			{
				_inputManager.EndTurn();
				CancelPathFinding();
				CheckForCombat();
			}
			else
			{
				if (_playerType[_activeTeamIndex] == PlayerType.AI)
				{
					if (!ActiveShip.IsOnAutopilot)
					{
						AIBrain brain = ActiveShip.gameObject.GetComponent<AIBrain>();
						if (brain != null && brain.MoveComputed)
						{
							if (brain.MoveCount > 0)
							{
								AIMove move = brain.GetNextMove();
								ProcessMove(move);
							} 
							else
							{
								if (_activeShipIndex < _team[_activeTeamIndex].Count - 1)
								{
									ActivateNextShip();
									if (!ActiveShip.IsOnAutopilot)
									{
										ActiveShip.Brain.StartTurn();
										_selector.ChangeActiveShip(_activeShipIndex);
									}
								}
								else
								{
									CheckForCombat();
								}
							}
						}
					}
					else
					{
						if (_activeShipIndex == _team[_activeTeamIndex].Count -1)
						{
							CheckForCombat();
						}
						else
						{
							ActivateNextShip();
							if (!ActiveShip.IsOnAutopilot)
							{
								ActiveShip.Brain.StartTurn();
							}
						}
					}
				}
			}
		}
		else
		{
			if (_combatResolver.Resolved)
			{
				_view = GameScreenView.TheatreOfWar;
				SetActiveShip(_activeTeamIndex, _activeShipIndex, true);
				CheckForCombat();
			}
		}
	}

	/// <summary>
	/// Scans the active team's ships in list order and stops at the first one that touches an
	/// enemy, starting that fight; with no contact the turn ends. Update scans again after each
	/// fight, so the next touching group is found then.
	/// </summary>
	private void CheckForCombat()
	{
		_checkCombat = false;
		
		_attackersList.Clear();
		_defendersList.Clear();

		for (int i = 0; i < _team[_activeTeamIndex].Count; i++)
		{
			AddOpponents(_team[_activeTeamIndex][i].GetComponent<ShipInfo>(), ref _attackersList, ref _defendersList);
			if (_attackersList.Count > 0)
			{
				SetActiveShip(null, false);
				Debug.Log("Attacker count is " + _attackersList.Count);
				_combatResolver.Reset();
				StartCoroutine(ResolveCombat(_attackersList, _defendersList));
				_view = GameScreenView.Combat;
				break;
			}
		}

		if (_attackersList.Count == 0)
		{
			EndTurn();
		}
	}

	private void CancelPathFinding()
	{
		Debug.Log("CancelPathFinding");
		Grid.Path = null;
		Grid.ActiveShip = null;
		if (_pathEndMarker != null)
		{
			Destroy(_pathEndMarker.gameObject);
		}
	}

	/// <summary>
	/// Grows a group of touching ships by flood fill: HitTestAroundShip appends the ships around
	/// ship to enemies and returns how many, and each newly added one is searched in turn with the
	/// lists swapped, so its neighbours land in friends. The scanning ship from CheckForCombat
	/// enters the attackers list only this way, through an enemy it touches.
	/// </summary>
	private void AddOpponents(ShipInfo ship, ref List<ShipInfo> friends, ref List<ShipInfo> enemies)
	{
		int enemiesCount = enemies.Count;
		int count = Grid.HitTestAroundShip(ship, ref enemies, ref _beenInCombat);
		if (count > 0)
		{
			for (int i = enemiesCount; i < enemies.Count; i++)
			{
				AddOpponents(enemies[i], ref enemies, ref friends);
			}

		}
	}

	/// <summary>
	/// The camera goes to the mean of all centres, using integer division: centres (10,10), (12,10)
	/// and (14,13) give (12,11). The count is never zero, because CheckForCombat starts this only
	/// with attackers present.
	/// </summary>
	private IEnumerator  ResolveCombat(List<ShipInfo> attackers, List<ShipInfo> defenders)
	{
		_gameStageDescription = "Resolve Combat";
		_view = GameScreenView.Combat;
		_inputManager.CheckInput = false;

		Debug.Log("waiting for camera to stop");
		while (_cameraController.Scrolling)
		{
			yield return new WaitForSeconds(0.1f);
		}

		Debug.Log("camera has stopped...setting up");
		_combatResolver.Attackers=attackers; 
		_combatResolver.Defenders=defenders;
		Manager<PubSub>.Instance.Publish(GameEvent.OnBeginCombat, null);

		Point p = Point.Zero;
		for (int i = 0; i < attackers.Count; i++)
		{
			p += attackers[i].Area.Center;
		}
		for (int i = 0; i < defenders.Count; i++)
		{
			p += defenders[i].Area.Center;
		}
		p.X /= attackers.Count + defenders.Count;
		p.Y /= attackers.Count + defenders.Count;
		
		Debug.Log("scrolling to destination");
		_cameraController.ScrollTo(p);
		while (_cameraController.Scrolling)
		{
			yield return new WaitForSeconds(0.1f);
		}

		_cameraController.UseCombatMode(p);
		
		_combatMessage.Activate();
		Debug.Log("zomming");
		_cameraController.ZoomIn();
		
		_combatResolver.BeginCombat();

		Grid.ShowHighlight = false;
		
		_selector.Hide();

	}

	/// <summary>
	/// Moves one autopilot ship per call, waiting while a move animates, and advances when the
	/// index reaches the team size. The search runs on a freshly recalculated grid, and TrimPath
	/// shortens the result to the last cell the ship may end on; a ship with no path, or none left
	/// after trimming, stays put this turn.
	/// </summary>
	private void DoAutopilot()
	{
		if (_movingShip)
		{
			return;
		}
		
		if (_autopilotIndex == _team[_activeTeamIndex].Count)
		{
			NextStage();
			return;
		}
		
		ShipInfo ship = _team[_activeTeamIndex][_autopilotIndex].GetComponent<ShipInfo>();
		
		if (ship.IsOnAutopilot)
		{
			SetActiveShip(ship.gameObject, true);
			Grid.ReCalculateImmediate();
			
			Debug.Log(string.Format("Looking for path from {0} to {1}", ship.Position, ship.AutoPilotDest));

			invalidCount = 0;
			validCount = 0;

			// The search limit is 100, in place of the 50 used for dragged moves.
			Path p = _pathFinder.FindPath( ship.Position.X, ship.Position.Y, ship.AutoPilotDest.X, ship.AutoPilotDest.Y, PathTestFuncIgnoreRange, 100);

			Debug.Log (string.Format("Tests : Valid {0} Invalid {1} Total {2}",validCount,invalidCount,invalidCount+validCount));

			if (p != null)
			{
				_path = TrimPath(ship, p);
				if (_path != null)
				{
					MoveActiveShip(_path.EndPoint, true);
				}
			}
			
			_autopilotIndex++;
		}
		else
		{
			_autopilotIndex++;
		}
	}
	
	private void DoMissileUpdates()
	{
		if (_missileMoving)
		{
			return;
		}
		
		// Missiles of both teams share one list, so each team's stage flies only its own and skips
		// the rest at one per frame. A detonation removes the flown missile and steps the index
		// back, so the next increment reaches the missile that slid into its place.
		_activeMissileIndex++;
		
		if (_activeMissileIndex >= _missiles.Count)
		{
			NextStage();
			return;
		}
		
		if (_missiles[_activeMissileIndex].Launcher.Team == _activeTeamIndex)
		{
			StartCoroutine(_MoveMissile(_missiles[_activeMissileIndex]));
		}
	}
	
	/// <summary>
	/// Flies one missile a cell per step, 0.025 seconds apart. It stops at the end of its lifetime
	/// or on an obstacle, on the first ship other than its launcher, or on a hulk, then blasts the
	/// area with the missile values. A missile that survives its steps stays in the list and flies
	/// on next turn.
	/// </summary>
	private IEnumerator _MoveMissile(Missile missile)
	{
		_missileMoving = true;

		_cameraController.ScrollTo(missile.Position);

		while (_cameraController.Scrolling)
		{
			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(0.25f);

		bool detonate = false;
		ShipInfo ship = null;

		// A missile takes up to 10 single steps a turn. Lifetime or a collision can end it sooner.
		for (int i = 0; i < 10; i++)
		{

			missile.Move();
			_cameraController.LookAtTarget(missile.gameObject);
			
			// If the missile has traveled its maximum distance, or the path is
			// blocked by an obstacle - detonate!
			if (missile.Lifetime <= 0 || Grid.GetObstacleAt(missile.Position) != null)
			{
				detonate = true;
			}
			else
			{
				// if the missile hits a ship - detonate!
				ship = Grid.GetShipAt(missile.Position);
				if (ship != null && ship != missile.Launcher)
				{
					detonate = true;
				}
				else
				{
					ship = Grid.GetHulkAt(missile.Position);
					if (ship != null)
					{
						detonate = true;
					}
				}
			}
			
			// otherwise it has moved to a valid position
			if (detonate)
			{
				Debug.Log("detonating missile");
				Detonate(missile.Position, MAX_MISSILE_RANGE, MAX_MISSILE_DAMAGE, MISSILE_ATTACK_RATING, missile.Launcher);
				// A single-player human missile that hits a human ship earns the friendly fire
				// achievement.
				if (ship != null && ship.Team == 0 && missile.Launcher.Team == 0 && Manager<GlobalData>.Instance.NoOfPlayers == 1)
				{
					Manager<GameCenter>.Instance.RecordAchievement("FriendlyFire");
				}
				missile.Detonate();
				Manager<AudioManager>.Instance.Play(missileExplosion);
				
				_missiles.RemoveAt(_activeMissileIndex);
				Destroy(missile.gameObject);
				_activeMissileIndex--;
				Grid.ReCalculate();
				break;
			}
			
			yield return new WaitForSeconds(0.025f);
		}
		// A blast holds the camera 1.5 seconds and a plain flight 0.5 before the next missile.
		if (detonate)
		{
			yield return new WaitForSeconds(1.5f);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}

		while (_cameraController.Scrolling)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		_missileMoving = false;

	}

	private void DoObstaclesUpdates()
	{
		if (_mines.Count == 0)
		{
			NextStage();
		}
		else if (!_updatingObstacles)
		{
			_updatingObstacles = true;

			StartCoroutine(_UpdateObstacles());
		}
	}

	private IEnumerator _UpdateObstacles()
	{
		// just check the mines for now...YAGNI!
		for (int i = 0; i < _mines.Count; i++)
		{
			// A mine goes off when any team 0 ship is on one of the nine cells centred on it;
			// Nautilid ships never trigger it. Its blast has no launcher, so it earns no missile
			// achievement.
			NautilidMine nMine = _mines[i].GetComponent<NautilidMine>();
			if (nMine != null)
			{
				// look for player ships next to the mine
				
				Point pos = nMine.location;

				bool detonate = false;
				Point p = Point.Zero;
				for (int x = -1; x <= 1; x++)
				{
					for (int y = -1; y <= 1; y++)
					{
						p.X = pos.X + x;
						p.Y = pos.Y + y;
						
						ShipInfo ship = Grid.GetShipAt(p);
						if (ship != null)
						{
							if (ship.Team == 0)
							{
								detonate = true;
							}
						}
					}
				}
				
				if (detonate)
				{
					_cameraController.ScrollTo(pos);
					while (_cameraController.Scrolling)
					{
						yield return new WaitForSeconds(0.1f);
					}
					yield return new WaitForSeconds(0.25f);
					
					Detonate(pos, MAX_MINE_RANGE, MAX_MINE_DAMAGE, MINE_ATTACK_RATING, null);
					nMine.Explode();
					// Removing the mine and stepping i back keeps the next mine from being
					// skipped.
					_mines.RemoveAt(i);
					Grid.RemoveObstacle(nMine);
					i--;
					
					yield return new WaitForSeconds(3f);
				}
			}
		}

		// The stage has already moved on when the flag clears, so this coroutine is not started
		// twice.
		NextStage();

		_updatingObstacles = false;
	}

	private void DoRepairs()
	{
		if (!_repairing)
		{
			NextStage();
		}
	}

	/// <summary>
	/// Only team 0 ships are repaired here. Each marked ship gains Random.Range(2,4), that is 2 or
	/// 3 life points, capped at its maximum: 8 of 10 plus 3 ends at 10, though the marker still
	/// reads 3.
	/// </summary>
	private IEnumerator _Repairs()
	{
		foreach (GameObject go in _team[0])
		{
			ShipInfo si = go.GetComponent<ShipInfo>();
			if (si.RepairCountdown > 0)
			{
				_cameraController.LookAtTarget(go);
				while (_cameraController.Scrolling)
				{
					yield return new WaitForSeconds(0.1f);
				}

				int repairPoints = UnityEngine.Random.Range(2,4);

				si.LifePoints += repairPoints;
				
				if (si.LifePoints >= si.MaxLifePoints)
				{
					si.LifePoints = si.MaxLifePoints;
				}
				AddDamageMarker(si, "Repairs : " + repairPoints);
				si.RepairCountdown = 0;
				
				yield return new WaitForSeconds(0.75f);
			}
		}	
		_repairing = false;
	}

	/// <summary>
	/// Shares the _repairing flag with the Repairs stage; SetStageRegeneration raises it before
	/// starting _Regenerate.
	/// </summary>
	private void Regenerate()
	{
		if (!_repairing)
		{
			NextStage();
		}
	}
	
	/// <summary>
	/// Each ship on either team that can heal and is below its maximum gains one life point a
	/// round.
	/// </summary>
	private IEnumerator _Regenerate()
	{
		_repairing = true;
		for (int i = 0; i < _shipInfo.Count; i++)
		{
			if (_shipInfo[i].CanHeal && (_shipInfo[i].LifePoints <  _shipInfo[i].MaxLifePoints))
			{
				_cameraController.LookAtTarget(_shipInfo[i].gameObject);
				while (_cameraController.Scrolling)
				{
					yield return new WaitForSeconds(0.1f);
				}

				_shipInfo[i].LifePoints ++;
				AddDamageMarker(_shipInfo[i], "Healing");


				yield return new WaitForSeconds(0.25f);
			}
		}
		_repairing = false;
	}

	/// <summary>
	/// Each live ship is measured from the blast cell to the nearest cell of its Area, bounds
	/// included, and attenuation = (range - distance) / range, so ships at range or beyond are
	/// untouched. Within range the attack roll must beat the defence roll, and damage is
	/// attenuation × (1 - defence / attack) × maxDamage, truncated. A missile 1 cell away with
	/// rolls of 80 and 20 gives 2/3 × 0.75 × 12 = 6. The launcher itself can be hit.
	/// </summary>
	private void Detonate(Point position, int range, int maxDamage, int attackRoll, ShipInfo launcher)
	{
		Vector2 v1 = new Vector2(position.X, position.Y);
		Vector2 v2 = Vector2.zero;
		
		int missileMasterCount = 0;
		for (int i = 0; i < _shipInfo.Count; i++)
		{
			ShipInfo ship = _shipInfo[i];

			float dist = float.MaxValue;
			for (int ix = ship.Area.Left; ix <= ship.Area.Right; ix++)
			{
				for (int iy = ship.Area.Top; iy <= ship.Area.Bottom; iy++)
				{
					v2.x = ix;
					v2.y = iy;
					
					float d = Vector2.Distance(v1,v2);
					if (d <dist)
					{
						dist = d;
					}
				}
			}

			float attenuation = (range - dist) / range;
			if (attenuation > 0)
			{
				float attackRating = CombatResolver.RollDice(attackRoll);
				float defenceRating = CombatResolver.RollDice(ship.DefenceRating);
				
				if (attackRating > defenceRating)
				{
					attenuation = attenuation * (1f - (defenceRating / attackRating));
					int damage = (int)(attenuation * maxDamage);
					
					Explosions ex = ship.gameObject.GetComponent<Explosions>();
					if (ex == null)
					{
						Debug.LogError("ex is null");
					}
					
					if (damage > 0)
					{
						ship.LifePoints -= damage;
						AddDamageMarker(ship, damage.ToString());

						if (ship.LifePoints <= 0)
						{
							if (launcher != null )
							{
								if (ship.Team == 1 && launcher.Team == 0)
								{
									missileMasterCount++;
								}
							}
							KillShip(ship);
							// KillShip has taken the ship out of _shipInfo, so i steps back to
							// examine the ship moved into its slot.
							i--;
							if (ex != null)
							{
								ex.DeathExplosion();
							}
						}
						else
						{
							if (ex != null)
							{
								ex.HitExplosion();
							}
						}
					}

					Dictionary<string,string> missileDamage = new Dictionary<string, string>();
					missileDamage.Add("Damage", damage.ToString());
					missileDamage.Add("Attack", attackRating.ToString());
					missileDamage.Add("Defence", defenceRating.ToString());
					FlurryBinding.logEventWithParameters("MissileDamage",missileDamage,false);
					
					
				}
				else
				{
					FlurryBinding.logEvent("MissileNoDamage",false);
				}
			}
		}

		// The achievement needs two or more Nautilids killed by one human missile in a
		// single-player game.
		if (Manager<GlobalData>.Instance.NoOfPlayers == 1 && missileMasterCount > 1)
		{
			Manager<GameCenter>.Instance.RecordAchievement("MissileMaster");
		}
	}

	private void AddDamageMarker( ShipInfo ship, string text)
	{
		GameObject g = (GameObject)Instantiate(damageMarkerPrefab);
		DamageMarker d = g.GetComponent<DamageMarker>();
		d.Init(ship.gameObject, text);
	}

	/// <summary>
	/// Resets Moved and undo for the active team only, but snapshots the starting position of every
	/// ship, which undo walks back to. AI teams start at ship 0 and hide the input buttons; human
	/// teams resume on their last ship, clamped to 0 when that slot is gone.
	/// </summary>
	private void StartTurn()
	{
		Debug.Log ("StartTurn");
		
		for (int i = 0; i < _team[_activeTeamIndex].Count; i++)
		{
			ShipInfo ship = _team[_activeTeamIndex][i].GetComponent<ShipInfo>();
			ship.Moved = false;
			ship.CanUndoMovement = false;
		}

		_turnTimeCountdown = TurnLength;

		for (int i = 0; i < _ships.Count; i++)
		{
			ShipInfo ship = _ships[i].GetComponent<ShipInfo>();
			ship.InitialPosition = ship.Position;
		}

		_selector.Show(_team[_activeTeamIndex], _activeShipIndex, true, CurrentPlayerIsHuman);

		// just in case the UI is still hidden
		_statsPositionIntoperlator.StartIntoperlation(_titleSafeArea.yMin + 5, _titleSafeArea.yMin + 5, 0.1f);

		
		if (_playerType[_activeTeamIndex] == PlayerType.AI)
		{	
			_activeShipIndex = 0;

			_inputManager.HideInputButtons();
		}
		else
		{
			_activeShipIndex = _lastActiveShip[_activeTeamIndex];
			// During a player prompt input stays off; the tap leads to SetStageTeamUpdates, which
			// changes the stage before calling this again, so input is turned on then.
			if (_stage != GameStage.ShowPlayerPrompt)
			{
				_inputManager.CheckInput = true;
			}
		}
		if (_activeShipIndex >= _team[_activeTeamIndex].Count)
		{
			_activeShipIndex = 0;
		}

		SetActiveShip(_activeTeamIndex, _activeShipIndex, true);

		_beenInCombat.Clear();

		_errorMsg = string.Empty;
		
		// The first AI ship's brain starts planning here; DoTeamUpdates starts the rest as it
		// reaches them.
		if (_playerType[_activeTeamIndex] == PlayerType.AI && ActiveShip != null)
		{
			ActiveShip.Brain.StartTurn();
		}
	}
	
	/// <summary>
	/// Time used this turn is TurnLength minus what is left. Because the countdown keeps falling
	/// past zero, untimed turns still count: TurnLength -1 with -38.5 left adds 37.5 seconds.
	/// </summary>
	private void EndTurn()
	{
		_selector.Hide();

		_view = GameScreenView.TheatreOfWar;
		
		CancelActiveShip();
		
		if (_activeTeamIndex == 0)
		{
			_totalHumanBattleTime += TurnLength - _turnTimeCountdown;
		}
		
		if (_stage == GameStage.GameOver)
		{
			return;
		}
		
		NextStage();
	}

	/// <summary>
	/// Carries out one AI decision. A move recalculates the grid at once so trimming sees current
	/// positions, then moves without scrolling; a missile launch does the same bookkeeping as a
	/// player launch but shows no message when blocked.
	/// </summary>
	private void ProcessMove(AIMove move)
	{
		switch (move.Action)
		{
		case AIMoveAction.Move:
			SetActiveShip(move.Actor.gameObject, true);
			Grid.ReCalculateImmediate();
			_path = TrimPath(move.Actor, move.Path);
			if (_path != null)
			{
				MoveActiveShip(_path.EndPoint, false);
			}
			break;
		case AIMoveAction.FireMissile:
			SetActiveShip(move.Actor.gameObject, true);
			Grid.ReCalculate();
			Missile m = move.Actor.FireMissile(move.Target.gameObject);
			if (m != null)
			{
				_missiles.Add(m);
				ActiveShip.Missiles--;
				ActiveShip.MissileCountdown = 3;

				Manager<AudioManager>.Instance.Play(missileLaunchSound);
			}
			break;
		case AIMoveAction.Hold:
			// AI is adamant that movement is ALWAYS best! So freeze the ship when he decides to hold
			Debug.Log("**** Holding ****");
			SetActiveShip(move.Actor.gameObject, true);
			// Both CanRepair here and CanDoRepairs inside OnRequestRepairs must hold for the
			// repair to start.
			if (ActiveShip.CanRepair)
			{
				OnRequestRepairs();
			}
			break;
		}
	}

	/// <summary>
	/// _movingShip is set before the coroutine starts so the turn logic waits from the next frame;
	/// callers ignore the result.
	/// </summary>
	private bool MoveActiveShip(Point destination, bool scrollToTarget)
	{
		if (Grid.ValidTargetLocation(destination, ActiveShip, true))
		{
			_movingShip = (ActiveShip != null);
			StartCoroutine(_MoveActiveShip (scrollToTarget));
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Cuts the path back one node at a time until its end is a valid stopping cell, changing the
	/// path passed in. A 6-node path whose last two ends are invalid is truncated at 4, then at 3,
	/// and returned if that end is valid; reaching the first node returns null.
	/// </summary>
	private Path TrimPath( ShipInfo ship, Path path)
	{
		int pos = path.Length - 1;
		while (!Grid.ValidTargetLocation(path.EndPoint, ship, true))
		{
			pos--;
			if (pos <= 0)
			{
				return null;
			}
			if (pos < path.Length - 1)
			{
				path.Truncate(pos);
			}
		}
		return path;
	}
	
	/// <summary>
	/// Every transition first checks for victory, so the battle can end between any two stages. A
	/// round runs team 0's moves, autopilot in campaigns and its missiles, then the same for team
	/// 1, through a prompt in hotseat; after team 1's missiles come missile cooldown, mines while
	/// any remain, repairs and regeneration, then a new round.
	/// </summary>
	private void NextStage()
	{
		if (GameOver())
		{
			SetStateGameOver();
			return;
		}
		
		switch (_stage)
		{
		case GameStage.Cinematics:
			SetStageTeamUpdates(false);
			break;
		case GameStage.CampaignScenerioStart:
			SetStageTeamUpdates(false);
			break;
		case GameStage.ShowPlayerPrompt:
			SetStageTeamUpdates(false);
			break;
		case GameStage.TeamUpdates:
			if (Manager<GlobalData>.Instance.GameType == GameType.Campaign)
			{
				SetStageAutopilot();
			}
			else
			{
				SetStageMissiles();
			}
			break;
		case GameStage.Autopilot:
			SetStageMissiles();
			break;
		case GameStage.Obstacles:
			SetStageRepairs();
			break;
		case GameStage.Repairs:
			SetStageRegeneration();
			break;
		case GameStage.Missiles:
			// _activeTeamIndex 0 is Human, 1 is AI
			if (_activeTeamIndex == 0)
			{
				// In hotseat team 1 is also human, so the turn passes through a prompt for the
				// second player.
				if (_hotseat)
				{
					SetStageShowPrompt(1);
				}
				else
				{
					_activeTeamIndex++;
					
					SetStageTeamUpdates(false);
				}
			}
			else
			{
				MissileCooldown();

				if (_mines.Count > 0)
				{
					SetStageObstacles();
				}
				else
				{
					SetStageRepairs();
				}
			}
			break;
		case GameStage.Regeneration:
			// A new round is counted in both branches; SpawnShips compares _rounds against each
			// Nautilid's appearance round.
			if (_hotseat)
			{
				_rounds++;
				SetStageShowPrompt(0);
			}
			else
			{
				// Passing true resets to team 0 and counts a new round.
				SetStageTeamUpdates(true);
			}
			// In the non-hotseat branch this is published after the new round's first turn has
			// already started.
			Manager<PubSub>.Instance.Publish(GameEvent.OnBeforeStartRound, _rounds);
			break;
		}
	}

	/// <summary>
	/// Runs once a round, after team 1's missiles, lowering each ship's cooldown toward 0.
	/// </summary>
	private void MissileCooldown()
	{
		for (int i = 0; i < _ships.Count; i++)
		{
			if (_shipInfo[i].MissileCountdown > 0)
			{
				_shipInfo[i].MissileCountdown--;
			}
		}
	}
	
	private void SetStageAutopilot()
	{
		_stage = GameStage.Autopilot;
		
		_autopilotIndex = 0;
	}

	/// <summary>
	/// The index starts at -1 because DoMissileUpdates increments before use.
	/// </summary>
	private void SetStageMissiles()
	{
		_stage = GameStage.Missiles;
		
		CancelActiveShip();
		_inputManager.HideInputButtons();
		Grid.ShowHighlight = false;
		Grid.ReCalculate();
		_activeMissileIndex = -1;
		_missileMoving = false;
		
		if (_activeTeamIndex == 0)
		{
			_gameStageDescription = "Human Missiles";
		}
		else
		{
			_gameStageDescription = "Nautilid Missiles";
		}
	}

	private void SetStageObstacles()
	{
		_stage = GameStage.Obstacles;
		_gameStageDescription = string.Empty;
	}

	/// <summary>
	/// true starts a new round with team 0; false keeps the team set by the caller.
	/// </summary>
	private void SetStageTeamUpdates(bool reset)
	{
		if (reset)
		{
			_activeTeamIndex = 0;

			_rounds++;
		}
		
		_stage = GameStage.TeamUpdates;
		StartTurn();
		
		if (_activeTeamIndex == 0)
		{
			_gameStageDescription = "Humans Turn";
		}
		else
		{
			_gameStageDescription = "Nautilids Turn";
		}
	}

	private void SetStageRepairs()
	{
		// _repairing is raised before the coroutine starts so DoRepairs cannot advance first; if
		// no ship needs repair the coroutine clears it straight away.
		_stage = GameStage.Repairs;
		_repairing = true;
		StartCoroutine(_Repairs());
	}

	private void SetStageRegeneration()
	{
		_stage = GameStage.Regeneration;
		_repairing = true;
		StartCoroutine(_Regenerate());
	}
	
	/// <summary>
	/// Ends play: input off, fade, post-game camera and an analytics record. Without the unlock an
	/// ad banner is shown and the continue button waits 5 seconds instead of 2.
	/// </summary>
	private void SetStateGameOver()
	{
		_stage = GameStage.GameOver;
		_gameStageDescription = string.Empty;
		_inputManager.CheckInput = false;
		fullscreenFader.Activate();
		_cameraController.PostGameCamera();

		Dictionary<string,string> battleFinished = new Dictionary<string, string>();
		battleFinished.Add("GameType",Manager<GlobalData>.Instance.GameType.ToString());
		battleFinished.Add("Winner",Winner.ToString());
		battleFinished.Add("Duration",Time.timeSinceLevelLoad.ToString());
		battleFinished.Add("Difficulty",Manager<GlobalData>.Instance.DifficultyIndex.ToString());
		battleFinished.Add("TurnLength",Manager<GlobalData>.Instance.TurnLengthIndex.ToString());

		FlurryBinding.logEventWithParameters("BattleFinished",battleFinished,false);

		if (!iapUnlocker.Unlocked)
		{
			Debug.Log ("creating ad...now!");
			AdBinding.createAdBanner(true);
			Debug.Log ("banner created");
			AdBinding.fireHideShowEvents(true);
			_continueButtonCountdown = 5f;
		}
		else
		{
			_continueButtonCountdown = 2f;
		}
	}

	/// <summary>
	/// Switches the active team, blocks input, centres the camera on cell (32,32) and waits for a
	/// tap to move on.
	/// </summary>
	private void SetStageShowPrompt(int team)
	{
		_stage = GameStage.ShowPlayerPrompt;
		_activeTeamIndex = team;
		_inputManager.IsPrompting = true;
		_inputManager.CheckInput = false;
		_cameraController.ScrollTo(new Point(32,32));
		_activeShipDisplay.Hide();
	}
	
	/// <summary>
	/// A scenario script can only trigger HumansWin when Winner is already 0; otherwise victory
	/// comes from counting ships not on autopilot. A team with none loses, team 0 is checked first
	/// so the Nautilids win if both are empty, and a fleet left with only autopilot ships loses.
	/// Once Winner is set, later calls return true at once.
	/// </summary>
	private bool GameOver()
	{
		if (_scenarioScript != null)
		{
			if (_scenarioScript.CheckGameOver() && Winner == 0)
			{
				HumansWin();
			}
		}

		if (Winner != -1)
		{
			return true;
		}

		int c0 = 0;
		int c1 = 0;
		foreach (ShipInfo s in _shipInfo)
		{
			if (s.Team == 0 && !s.IsOnAutopilot)
			{
				c0++;
			}
			if (s.Team == 1 && !s.IsOnAutopilot)
			{
				c1++;
			}
		}
		
		if (c0 == 0)
		{
			Debug.Log ("Game Over, Nautilids win");
			if (Manager<GlobalData>.Instance.TestMode)
			{
				Manager<GlobalData>.Instance.NautilidTestWins++;
			}
			Winner = 1;
			return true;
		}
		
		if (c1 == 0)
		{
			Debug.Log ("Game Over, Humans Win");
			if (Manager<GlobalData>.Instance.TestMode)
			{
				Manager<GlobalData>.Instance.HumanTestWins++;
			}
			Winner = 0;
			HumansWin();

			return true;
		}
		return false;
	}

	/// <summary>
	/// Campaign wins save the surviving fleet and advance the campaign, with reaching the final
	/// battle number triggering an achievement; single-player skirmish wins raise the leaderboard
	/// score and the difficulty and win-count achievements. Campaign battle time is added for any
	/// campaign win.
	/// </summary>
	private void HumansWin()
	{
		switch(Manager<GlobalData>.Instance.GameType )
		{
		case GameType.Campaign:
			{
				Debug.Log("Saving human ships...");
				SaveHumanShips();
				Manager<GlobalData>.Instance.IncrementCampaign();

				if (Manager<GlobalData>.Instance.CampaignBattleNo == GlobalData.MAX_SCENARIOS)
				{
					Manager<GameCenter>.Instance.RecordAchievement("WarHero");
				}

				break;
			}
		case GameType.Skirmish:
			{

				if (Manager<GlobalData>.Instance.NoOfPlayers == 1)
				{
					Manager<GameCenter>.Instance.IncScore(Manager<GlobalData>.Instance.DifficultyLeaderboardName);

					// Difficulty indexes 0, 1 and 2 each have an achievement; any other index has
					// none.
					switch(Manager<GlobalData>.Instance.DifficultyIndex)
					{
					case 0:
						Manager<GameCenter>.Instance.RecordAchievement("WinSkirmishEasy");
						break;
					case 1:
						Manager<GameCenter>.Instance.RecordAchievement("WinSkirmishStandard");
						break;
					case 2:
						Manager<GameCenter>.Instance.RecordAchievement("WinSkirmishHard");
						break;
					}


					int battlesWon = Manager<GlobalData>.Instance.BattlesWonAgainstCPU;
					battlesWon++;
					Manager<GameCenter>.Instance.RecordAchievementProgress("Win10Battles", 10);
					Manager<GameCenter>.Instance.RecordAchievementProgress("Win25Battles", 4);
					Manager<GameCenter>.Instance.RecordAchievementProgress("Win50Battles", 2);
					Manager<GlobalData>.Instance.BattlesWonAgainstCPU = battlesWon;
				}

				break;
			}
		}

		if (Manager<GlobalData>.Instance.GameType == GameType.Campaign)
		{
			Manager<GlobalData>.Instance.IncrementCampaignTime(_totalHumanBattleTime, Winner == 0);
		}
	}

	private void StartFadeOut()
	{
		// Every GUI pass may ask again; one fade is enough.
		if (_fadingOut)
		{
			return;
		}
		// The fader calls OnFade when finished, which leaves the battle scene.
		_fadingOut = true;
		CameraFader c = ((GameObject)Instantiate(cameraFadePrefab)).GetComponent<CameraFader>();
		c.OnFadeComplete = OnFade;
	}

	/// <summary>
	/// Removes the banner shown by SetStateGameOver, then loads the campaign scene after campaign
	/// battles or the main menu after all others.
	/// </summary>
	private void OnFade()
	{
		if (!iapUnlocker.Unlocked)
		{
			AdBinding.destroyAdBanner();
		}
		
		if (Manager<GlobalData>.Instance.GameType == GameType.Campaign)
		{
			Application.LoadLevel("campaign");
		}
		else
		{
			Application.LoadLevel("mainmenu");
		}
	}

}
