/*
 * Runs a blockade mission. Team 1 AI ships are steered toward clear spots at x 0 on their own row.
 * CheckGameOver makes team 1 the winner as soon as any brain reaches its destination, while
 * reaching round HoldForTurn triggers the win sequence. _showWindowsId selects the window OnGUI
 * draws (0 intro, 1 new arrivals, 2 victory), and -1 shows the reinforcement countdown instead.
 * Each coroutine resets it to -1 and sets _cinematicsDone, which CinematicsComplete reports.
 */
using UnityEngine;
using System.Collections;

public class Scenario5 : IScenarioScript
{
	public GUISkin skin;
	
	/// <summary>
	/// Indexed by _showWindowsId, so it needs entries for ids 0 to 2.
	/// </summary>
	public string[] windowTitle;
	/// <summary>
	/// Read in parallel with humanReinforcementPos by index; the position array must be at least as
	/// long as this one.
	/// </summary>
	public ShipType[] humanReinforcementsType;
	public Vector2[] humanReinforcementPos;
	
	int _showWindowsId;
	
	string _reinforcementTurnsText;
	
	bool _gameOver;
	
	bool _cinematicsDone = true;
	
	void Awake()
	{
		Debug.LogWarning("Start Scenario 5 ");
		FindGameObjects();

		Manager<PubSub>.Instance.Subscribe(GameEvent.OnBeforeStartRound, gameObject);

		// -1 means no window, so OnGUI draws the countdown label instead.
		_showWindowsId = -1;

		_gameOver = false;
	}
	
	void OnDestroy()
	{
		if(Manager<PubSub>.Exists)
		{
        	Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}
	}
	
	public override bool CinematicsComplete 
	{
		get 
		{ 
			return _cinematicsDone;	
		}
	}
	
	public override string ObjectiveDescription 
	{
        get { return "Prevent Nautilids from joining attack on shipyards"; }
    }
	
	void OnGUI()
	{
        GUI.skin = skin;
        GUIEx.BeginScaling();
		
		if(_showWindowsId >= 0)
		{
        	// The index doubles as the GUI window id, so _ShowWindow receives the same value in
        	// its switch.
        	GUI.Window(_showWindowsId, new Rect(500, 300, 300, 150), 
									_ShowWindow, windowTitle[_showWindowsId]);
		}
		else
		{
			GUIEx.LabelDropShadow(new Rect(830, 630, 190, 70),
				_reinforcementTurnsText, null, Color.white);
		}
        GUIEx.EndScaling();
	}
	
	void _ShowWindow(int id)
	{
		switch(id)
		{
		case 0:
			GUI.Label(new Rect(10, 50, 280, 100), 
						"Prevent the Nautilids from leaving the sector and joining " +
						"the attack on Delta Mark 3 until Alliance reinforcements arrive.");
			break;
		case 1:
			GUI.Label(new Rect(10, 50, 280, 100), 
						"More Nautilids have entered the sector. Stop them from getting past the blockaid.");
			break;
		case 2:
			GUI.Label(new Rect(10, 50, 280, 100), 
						"'Good job Commander, we'll take it from here. Head on back to base'");
			break;
		}
	}

	public override void InitialiseScenario()
	{
        Debug.Log("Scenario 5 - Initialize");
		
		AIBrain[] brains = GameObject.FindObjectsOfType(
            typeof(AIBrain)) as AIBrain[];
        foreach(AIBrain curBrain in brains)
        {
			// Only team 1 ships get a destination, taken as a clear spot at x 0 on the ship's own
			// row and sized to the ship.
			if(curBrain.Owner.Team == 1)
			{
				Point pt = FindClearLocation(0, curBrain.Owner.Position.Y, curBrain.Owner.Size.X, curBrain.Owner.Size.Y);
				curBrain.Destination = pt;
			}
        }

		_battleManager.ShowCinematic();
		_cinematicsDone = false;
		_showWindowsId = 0;
		StartCoroutine(_StartScenario());

		// Cached here and refreshed at each round start; OnGUI only reads the stored string.
		_reinforcementTurnsText = CalculateReinforcementText();
	}
	
	public void OnBeforeStartRound(object args)
	{
        Debug.Log("OnBeforeStartRound : " + args);
		System.Collections.Generic.List<GameObject> spawnedShips = _battleManager.SpawnShips();
		// An empty list still enters this branch; on other rounds _LookAtShips then loops zero
		// times and resets the window at once.
		if(spawnedShips != null)
		{
			_battleManager.ShowCinematic();
			_cinematicsDone = false;
			_showWindowsId = 1;
			// On the hold round the victory sequence below takes the camera and the window instead.
			if(_battleManager.Rounds != _scenarioData.HoldForTurn)
			{
				StartCoroutine(_LookAtShips(spawnedShips));
			}
			
			foreach(GameObject ship in spawnedShips)
			{
				AIBrain curBrain = ship.GetComponent<AIBrain>();
				if(curBrain != null)
				{
					Point pt = FindClearLocation(0, curBrain.Owner.Position.Y, curBrain.Owner.Size.X, curBrain.Owner.Size.Y);
					curBrain.Destination = pt;
				}
			}
		}
		
		_reinforcementTurnsText = CalculateReinforcementText();

		// If ships spawned this round, window 1 stays up until _ShowDestroyer switches to window 2
		// once the camera arrives.
		if(_battleManager.Rounds == _scenarioData.HoldForTurn)
		{
			_cinematicsDone = false;
			CreateHumanReinforcements();
		}
	}

    public override bool CheckGameOver()
    {
		// After the hold sequence sets _gameOver, the escape check is skipped, so a later arrival
		// cannot change the result.
		if(_gameOver)
		{
			return true;
		}
		
        AIBrain[] brains = GameObject.FindObjectsOfType(
            typeof(AIBrain)) as AIBrain[];
		foreach(AIBrain brain in brains)
		{
			// Every AIBrain found is checked regardless of team, and the first one at its
			// destination ends the game.
			if(brain.ReachedDestination)
			{
				_battleManager.GameOverMessage = "A Nautilid has escaped the blockaid!";
				_battleManager.Winner = 1;
				_cameraController.ScrollTo(brain.Owner.Position);
				return true;
			}
		}
		return false;
    }
	
	IEnumerator _StartScenario()
	{
		// Lets any scroll already in progress finish before the tour of three fixed points begins.
		while (_cameraController.Scrolling)
        {
            yield return new WaitForSeconds(0.1f);
        }
		_cameraController.ScrollTo(new Point(40, 28));
        while (_cameraController.Scrolling)
        {
            yield return new WaitForSeconds(0.1f);
        }
		yield return new WaitForSeconds(1.5f);
        _cameraController.ScrollTo(new Point(34, 44));
        while (_cameraController.Scrolling)
        {
            yield return new WaitForSeconds(0.1f);
        }
		yield return new WaitForSeconds(1.5f);
        _cameraController.ScrollTo(new Point(0, 32));
        while (_cameraController.Scrolling)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(2.0f);
		_showWindowsId = -1;	
		
		_cinematicsDone = true;
	}

    IEnumerator _LookAtShips(System.Collections.Generic.List<GameObject> ships)
    {
        foreach (GameObject s in ships)
		{
			ShipInfo si = s.GetComponent<ShipInfo>();
			_cameraController.ScrollTo(si.Position);
            while (_cameraController.Scrolling)
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1f);
		}
		
		_showWindowsId = -1;
		
		_cinematicsDone = true;
	}
	
	string CalculateReinforcementText()
	{
		// Example: with HoldForTurn 8, round 5 gives "3 rounds until…" and round 7 gives the
		// singular text.
		int roundsLeft = _scenarioData.HoldForTurn - _battleManager.Rounds;
		if (roundsLeft == 1)
		{
			return "Reinforcements arrive next round";
		}
		else
		{
			return string.Format(
				"{0} rounds until Alliance reinforcements arrive", roundsLeft);
		}
	}
	
	void CreateHumanReinforcements()
	{
		Point avg = Point.Zero;
		for(int i=0; i<humanReinforcementsType.Length; i++)
		{
			// Positions are truncated to ints, and 4 by 5 is passed as the size for the clear-spot
			// search.
			Point pt = FindClearLocation((int)humanReinforcementPos[i].x, (int)humanReinforcementPos[i].y, 4, 5);
			Debug.Log("create a ship at " + pt);
			GameObject ship = _shipFactory.CreateShip(humanReinforcementsType[i], 
				pt.X, pt.Y, false);
			ShipInfo info = ship.GetComponent<ShipInfo>();
			info.DontCarryForward = true;
			// Sums the spawn points for the average below; for example, (10,4) and (13,6) total
			// (23,10), which becomes (11,5).
			avg += pt;
		}
		// Integer average of the spawn points of the ships created.
		avg = new Point(avg.X/humanReinforcementsType.Length, avg.Y/humanReinforcementsType.Length);
		_battleManager.ShowCinematic();
		StartCoroutine(_ShowDestroyer(avg));
	}
	
	IEnumerator _ShowDestroyer(Point p)
	{
        _cameraController.ScrollTo(p);
        while (_cameraController.Scrolling)
        {
            yield return new WaitForSeconds(0.1f);
        }
        _showWindowsId = 2;
        // Window 2 stays up for 5 s before the win is recorded and CheckGameOver starts returning
        // true.
        yield return new WaitForSeconds(5.0f);		
		_showWindowsId = -1;
        _battleManager.Winner = 0;
        _battleManager.GameOverMessage = "You held the sector";
        _gameOver = true;
		_cinematicsDone = true;
	}
}
