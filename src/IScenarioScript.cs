using UnityEngine;

/// <summary>
/// Base for scenario rules. Subclasses override the virtual members.
/// </summary>
public class IScenarioScript : MonoBehaviour
{
	protected BattleManager		_battleManager;
	protected Grid				_grid;
	protected ShipFactory		_shipFactory;
	protected CameraController	_cameraController;
	protected ScenarioData 		_scenarioData;
	/// <summary>
	/// True by default, so scenarios without a cinematic are never held back.
	/// </summary>
	protected bool				_cinematicComplete = true;
	
	// defaults to true
	public virtual bool ReadyToStart
	{ 
		get { return true; }
	}

	// defaults to true
	public virtual bool CinematicsComplete
	{ 
		get { return _cinematicComplete; }
	}

	public ScenarioData ScenarioData
	{ 
		set { _scenarioData = value; }
	}

	public virtual void InitialiseScenario()
	{
	}
	
	// Objectives, Health, Fuel, etc. Only really here to allow Nautilid version
	public virtual string ObjectiveDescription
	{
		get { return "Destroy all Nautilids"; }
	}
	
	// update battle manager vars. we need to for loading sometimes
	protected void FindGameObjects()
	{
		// Needs scene objects named exactly BattleManager, Grid, ShipFactory and Main Camera.
		// Otherwise GetComponent is called on null.
		_battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
		_grid = GameObject.Find("Grid").GetComponent<Grid>();
		_shipFactory = GameObject.Find("ShipFactory").GetComponent<ShipFactory>();
		_cameraController = GameObject.Find("Main Camera").GetComponent<CameraController>();
	}

	// check the win and lose conditions of the scenario, and return true if game over.
	// note that battlemanager will check if all ships are dead or at top of the screen for this player
	public virtual bool CheckGameOver()
	{
		return false;
	}
	
	// starting at x,y, find where there is a clear area of size w, h
	protected Point FindClearLocation(int x, int y, int w, int h)
	{
		// Scans only upward from y in column x, needing _grid to be set first. Starting at y = 3
		// it tries 3, 2, 1, 0, then returns (x, y) even though it is not clear.
		Point p = new Point(x, y);
		bool foundSpace = false;
		while (!foundSpace)
		{
			if (_grid.IsAreaClear(p.X, p.Y, w, h))
			{
				foundSpace = true;
				break;
			}
			p.Y--;
			if (p.Y < 0)
			{
				Debug.LogError("Unable to find a clear spot!");
				return new Point(x,y);
			}
		}

		return p;
	}
	
	// called when a cinematic begins
	protected void StartCinematic()
	{
		// EndCinematic must follow, or CinematicsComplete stays false.
		_battleManager.ShowCinematic();
		_cinematicComplete = false;
	}
	
	// called when a cinematic finishes
	protected void EndCinematic()
	{
		_cinematicComplete = true;
	}
}
