/*
 * Adds a transport to protect on round 2. When the round-start event reports round 2, it spawns a
 * transport at a clear spot near the fixed location and sets it on autopilot toward a clear spot
 * at x 60 on the same row. It also registers the transport with the battle manager and makes it a
 * priority target for each AIBrain found. A coroutine then scrolls the camera there, shows the
 * objective window for 3.5 s through _showUI, and sets _cinematicsDone, which CinematicsComplete
 * reports. The objective text switches with the round count.
 */
using UnityEngine;
using System.Collections;

public class Scenario3 : IScenarioScript
{
	public GUISkin skin;
	
	bool _cinematicsDone;
	Point _transportLocation;
	bool _showUI;
	
	void Awake()
	{
        FindGameObjects();
		
		// Starts true so CinematicsComplete does not hold up rounds before the transport arrives;
		// only the round-2 reveal clears it.
		_cinematicsDone = true;
		
		_transportLocation = new Point(1, 32);
	}
	
	void Start()
	{
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnBeforeStartRound, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnShipDestroyed, gameObject);
	}
	
	void OnDestroy()
	{
		if(Manager<PubSub>.Exists)
		{
        	Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}
	}
	
	public override string ObjectiveDescription 
	{
        get 
		{ 
			// Below round 2 the transport does not exist yet, so the first objective applies; from
			// round 2 on, the second one does.
			if(_battleManager.Rounds < 2)
			{
            	return "Secure the area";
			}
			return "Protect the transport";
        }
    }

    public void OnGUI()
    {
		if(!_showUI)
		{
        	return;
		}
        GUI.depth = 1;
        GUI.skin = skin;
        GUIEx.BeginScaling();
        GUI.Window(0, new Rect(200, 200, 300, 150), ShowInstructions, "Objective");
        GUIEx.EndScaling();
    }

    void ShowInstructions(int id)
    {
		GUI.Label(new Rect(10, 50, 280, 150), 
			"The transport has arrived! Protect the Alliance Council official onboard from the Nautilids");
    }
	
	public override bool CinematicsComplete 
	{
		get{ return _cinematicsDone; }
	}
	
	void OnBeforeStartRound(object obj)
	{
		if(_battleManager.Rounds == 2)
		{
			Point pt = FindClearLocation(_transportLocation.X, _transportLocation.Y, 3, 2);
			Debug.Log("create a transport at " + pt);
			GameObject transport = _shipFactory.CreateShip(ShipType.HumanTransport, 
				pt.X,
				pt.Y, false);
			ShipInfo info = transport.GetComponent<ShipInfo>();
			
			Point destPt = FindClearLocation(60, _transportLocation.Y, 3, 2);
			info.Autopilot(destPt);
			
			_battleManager.AddShip(transport);
			
			AIBrain[] brains = GameObject.FindObjectsOfType(
            	typeof(AIBrain)) as AIBrain[];
			foreach(AIBrain brain in brains)
			{
				brain.AddPriorityTarget(info);
			}
			
			// Cleared before the coroutine starts, so CinematicsComplete reports false until
			// _RevealTransport finishes.
			_cinematicsDone = false;
			_battleManager.ShowCinematic();
			StartCoroutine(_RevealTransport());
		}
	}

    IEnumerator _RevealTransport()
    {
        _cameraController.ScrollTo(_transportLocation);
        while (_cameraController.Scrolling)
        {
            yield return new WaitForSeconds(0.1f);
        }
        _showUI = true;
        yield return new WaitForSeconds(3.5f);
        _showUI = false;
		
		_cinematicsDone = true;
    }
	
	void OnShipDestroyed(object obj)
	{
		ShipDestroyedEventArgs args = obj as ShipDestroyedEventArgs;
		// Losing any HumanTransport hands the win to team 1.
		if(args.DeadShip.ShipType == ShipType.HumanTransport)
		{
			_battleManager.Winner = 1;
		}
	}
}
