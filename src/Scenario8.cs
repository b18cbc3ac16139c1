/*
 * Announces ships that join at a round start. On the round-start event the battle manager spawns
 * ships, and if any appear a cinematic starts. A coroutine then scrolls the camera to each ship,
 * holding 1.5 s on each, while _showUI makes OnGUI draw the warning window. Subscription is made
 * in Start after FindGameObjects and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class Scenario8 : IScenarioScript
{
	public GUISkin skin;
	
	bool _showUI;
	
	void Start()
	{
		FindGameObjects();

        Manager<PubSub>.Instance.Subscribe(GameEvent.OnBeforeStartRound, gameObject);	
	}
	
	public override string ObjectiveDescription 
	{
        get { return "Attack Nautilids to create a diversion"; }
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
            GUIEx.BeginScaling();
            GUI.skin = skin;
            GUI.Window(0, new Rect(300, 300, 300, 120), _WindowFunc, "Warning!");
            GUIEx.EndScaling();
        }
    }

    void _WindowFunc(int id)
    {
        GUI.Label(new Rect(10, 50, 280, 50), "Additional Nautilids have entered the battle. Destroy them!");
    }
	
	void OnBeforeStartRound(object e)
	{
		System.Collections.Generic.List<GameObject> spawnedShips = _battleManager.SpawnShips();
		// A null or empty list skips the cinematic entirely, so no window is shown on rounds
		// without arrivals.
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
            while (_cameraController.Scrolling)
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1.5f);
        }

        // There is no trailing pause: the window closes as soon as the last ship's 1.5 s hold
        // ends.
        _showUI = false;
        EndCinematic();

    }
}
