/*
 * Tunes AI aggression and announces round-start reinforcements. Initialisation sets each AIBrain
 * found to 1.1. On the round-start event the battle manager spawns ships, and each spawned ship is
 * set to 1.2 before a cinematic starts. A coroutine then scrolls the camera to each new ship while
 * _showUI makes OnGUI draw the warning window. Subscription is made in Start and removed in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class Scenario14 : IScenarioScript
{
	public GUISkin skin;
	
	bool _showUI;
	
	void Awake()
	{
		FindGameObjects();
	}
	
	void Start()
	{
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnBeforeStartRound, gameObject);
	}
	
	void OnDestroy()
	{
		if(Manager<PubSub>.Exists)
		{
        	Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}
	}
	
    void OnGUI()
    {
        if(_showUI)
        {
            GUI.skin = skin;
            GUIEx.BeginScaling();
            GUI.Window(0, new Rect(300, 300, 300, 120), _WindowFunc, "Warning!");
            GUIEx.EndScaling();
        }
    }
    void _WindowFunc(int id)
    {
        GUI.Label(new Rect(10, 50, 280, 50), "More Guardians have joined the battle!");
    }
	
    public override void InitialiseScenario()
    {
        AIBrain[] brains = GameObject.FindObjectsOfType(
            typeof(AIBrain)) as AIBrain[];
        foreach (AIBrain curBrain in brains)
        {
            curBrain.Aggression = 1.1f;
        }
    }
	
	void OnBeforeStartRound(object e)
	{
		System.Collections.Generic.List<GameObject> spawnedShips = _battleManager.SpawnShips();
		if(spawnedShips != null && spawnedShips.Count > 0)
		{
            foreach (GameObject curShip in spawnedShips)
            {
                AIBrain curBrain = curShip.GetComponent<AIBrain>();

                // This runs after initialisation, so ships spawned later keep 1.2 while ships
                // present at the start keep 1.1.
                curBrain.Aggression = 1.2f;
            }
			StartCinematic();
			StartCoroutine(_LookAtShips(spawnedShips));
		}
	}

    IEnumerator _LookAtShips(System.Collections.Generic.List<GameObject> ships)
    {
        _showUI = true;

        foreach (GameObject ship in ships)
        {
            Point pt = ship.GetComponent<ShipInfo>().Position;
            _cameraController.ScrollTo(pt);
            while (_cameraController.Scrolling)
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1.5f);
        }

        // The extra display time drops by a second per ship: one ship leaves 2 s and two ships
        // leave 1 s.
        yield return new WaitForSeconds(3.0f - ships.Count);

        _showUI = false;
        EndCinematic();

    }
}
