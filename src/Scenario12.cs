/*
 * Announces ships that join at a round start. On the round-start event the battle manager spawns
 * ships, and if any appear a cinematic starts along with a coroutine that scrolls the camera to
 * each ship in turn. While the coroutine runs it holds _showUI true, which is the only state OnGUI
 * reads to draw the warning window.
 */
using UnityEngine;
using System.Collections;

public class Scenario12 : IScenarioScript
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
        GUI.Label(new Rect(10, 50, 280, 50), "Another Warrior has joined the battle!");
    }
	
	void OnBeforeStartRound(object e)
	{
		System.Collections.Generic.List<GameObject> spawnedShips = _battleManager.SpawnShips();
		if(spawnedShips != null && spawnedShips.Count > 0)
		{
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
            // Polls every 0.1 s until the camera stops, then holds on the ship for 1.5 s.
            while (_cameraController.Scrolling)
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1.5f);
        }

        // The final pause shrinks by one second per ship: one ship gives 2 s and two ships give 1
        // s.
        yield return new WaitForSeconds(3.0f - ships.Count);

        _showUI = false;
        EndCinematic();

    }
}
