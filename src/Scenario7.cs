/*
 * Sets up an escort mission around a transport already in the scene. Initialisation finds a
 * HumanTransport, makes it a priority target for each Nautilid fighter brain, and starts a
 * cinematic. The cinematic scrolls to the transport and shows the objective window for 3.5 s
 * through _showUI. _cinematicDone, which CinematicsComplete reports, stays false until that
 * coroutine ends. Destruction of any HumanTransport makes team 1 the winner with a loss message.
 */
using UnityEngine;
using System.Collections;

public class Scenario7 : IScenarioScript
{
	public GUISkin skin;
	
	/// <summary>
	/// Defaults to false; only _LookAtTransport sets it, so CinematicsComplete reports false until
	/// then.
	/// </summary>
	bool _cinematicDone;
	bool _showUI;
	
	void Awake()
	{
		FindGameObjects();
		
	}
	
	void Start()
	{
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnShipDestroyed, gameObject);
	}

	public override string ObjectiveDescription
    {
        get { return "Protect the Transport"; }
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
            return _cinematicDone;
        }
    }

    void OnGUI()
    {
        if (_showUI)
        {
            GUIEx.BeginScaling();
            GUI.skin = skin;
            GUI.Window(0, new Rect(300, 300, 200, 150), _WindowFunc, "Objective");
            GUIEx.EndScaling();
        }
    }

    void _WindowFunc(int id)
    {
        GUI.Label(new Rect(10, 50, 180, 120), 
			"Protect Cmdr. Hules transport from the swarm of Nautilid Krill. Transports do not have weapons.");
    }

    public override void InitialiseScenario()
    {
        ShipInfo[] shipsInBattle = GameObject.FindObjectsOfType(
               typeof(ShipInfo)) as ShipInfo[];
        // Takes the first HumanTransport found; the order of FindObjectsOfType is not defined, so
        // with several the pick is arbitrary.
        ShipInfo transport = null;
        foreach (ShipInfo ship in shipsInBattle)
        {
            if (ship.ShipType == ShipType.HumanTransport)
            {
                transport = ship;
                break;
            }
        }
        if (transport == null)
        {
            Debug.LogError("ERROR ERROR! No transport to target");
            // Returning here skips the cinematic, so _cinematicDone is never set and no fighter
            // gets a priority target.
            return;
        }

        transport.DontCarryForward = true;

        AIBrain[] brains = GameObject.FindObjectsOfType(
            typeof(AIBrain)) as AIBrain[];
        foreach (AIBrain curBrain in brains)
        {
            // Only NautilidFighter brains are redirected; other AI ships keep their own targeting.
            if (curBrain.Owner.ShipType == ShipType.NautilidFighter)
            {
                curBrain.AddPriorityTarget(transport);
            }
        }

        _battleManager.ShowCinematic();
        StartCoroutine(_LookAtTransport(transport));
    }

    IEnumerator _LookAtTransport(ShipInfo t)
    {
        // Polls every 0.1 s until the scroll finishes, so the window appears only once the
        // transport is in view.
        _cameraController.ScrollTo(t.Position);
        while (_cameraController.Scrolling)
        {
            yield return new WaitForSeconds(0.1f);
        }
        _showUI = true;
        yield return new WaitForSeconds(3.5f);
        _showUI = false;
        _cinematicDone = true;
    }

    void OnShipDestroyed(object args)
    {
        ShipDestroyedEventArgs e = args as ShipDestroyedEventArgs;
        if (e.DeadShip.ShipType == ShipType.HumanTransport)
        {
            // Only the winner and message are set here; no flag ends the battle from this handler.
            _battleManager.Winner = 1;
            _battleManager.GameOverMessage = "The transport was destroyed";
        }
    }
	

}
