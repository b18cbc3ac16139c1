/*
 * Sets up a wrecked transport and an opening camera pan that gates the battle start. Start runs as
 * a coroutine: it scrolls to the origin and waits for that to finish, then scrolls toward the
 * transport location. It sets _ready 2 s later, and ReadyToStart reports that flag.
 * InitialiseScenario spawns the transport at that location as a lifeless hulk registered with the
 * grid.
 */
using UnityEngine;
using System.Collections;

public class Scenario2 : IScenarioScript
{
    public Point transportLocation;
	
	bool _ready;
	
	void Awake()
	{
        FindGameObjects();
		transportLocation = new Point(34, 24);		
	}
	
	public override string ObjectiveDescription 
	{
        get { return "Destroy Sentinels and escorts"; }
    }

	IEnumerator Start()
	{
		_ready = false;
        _cameraController.ScrollTo(new Point(0, 0));

        while (_cameraController.Scrolling)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // There is no wait on this second scroll; the 2 s delay below starts at once.
        _cameraController.ScrollTo(transportLocation);

        yield return new WaitForSeconds(2.0f);
        _ready = true;
	}
	
	public override bool ReadyToStart
	{
		get{ return _ready; }
	}
	
    public override void InitialiseScenario()
    {
        Debug.Log("Inside Scenario2 Init");

        GameObject go = _shipFactory.CreateShip(ShipType.HumanTransport, transportLocation.X,
            transportLocation.Y, false);
        ShipInfo transport = go.GetComponent<ShipInfo>();

        go.transform.Rotate(new Vector3(10.0f, 10.0f, 0.0f));
        transport.LifePoints = 0;
        var explosions = go.GetComponent<Explosions>();
        explosions.UseDeadMaterial();
        var engines = go.GetComponent<Engines>();
        engines.TurnOff();
        _grid.AddHulk(go);
        // Recalculated immediately so the hulk added just above is reflected in the grid.
        _grid.ReCalculateImmediate();

    }
}
