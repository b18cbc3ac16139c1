using UnityEngine;

/// <summary>
/// A Missile is launched from a ship and moves in a straight line towards its target, with some wiggle.
/// If it runs out of fuel, or hits a Nautilid target or asteroid, it will detonate.
/// </summary>
public class Missile : MonoBehaviour 
{
	/// <summary>
	/// Launch and every Move call each take one off the lifetime, which starts at this value.
	/// </summary>
	public const int MAX_RANGE = 35;	// missiles have enough fuel to fly for this many squares

	public Texture2D Sprite;
	public GameObject detonationExplosion;
	
	private ShipInfo		_launcher;
	private ShipInfo		_target;
	private int				_lifetime;		// how many squares does this missile have left to live?
	private int				_direction;
	private int				_pastPositionsCount;
	private Grid			_grid;
	private MissileMover	_mover;
	private LineRenderer	_trail;
	
	// initialisation
	private void Awake()
	{	
		_grid = GameObject.Find("Grid").GetComponent<Grid>();
		_mover = new MissileMover();
		_lifetime = MAX_RANGE;
	}
	
	// properties
	public ShipInfo Launcher { get { return _launcher; } }
	public Point 	Position { get { return _mover.Position; } }
	public int 		Lifetime { get { return _lifetime; } }

	// launch
	public bool Launch(ShipInfo source, ShipInfo target)
	{
		_launcher = source;
		_target = target;
		// Flight starts at the launcher's centre, so the steps spent leaving its own squares also
		// burn fuel.
		_mover.Position = source.Area.Center;

		// move to the first square beyond/overlapping the source
		while (_grid.GetShipAt(Position) == Launcher)
		{
			Move();
		}

		// too close to the edge of the grid?
		bool success = _grid.IsLocationClear(_mover.Position.X, _mover.Position.Y);

		// The launch event is published only when the first square past the launcher is clear. On
		// false, the caller deals with the missile.
		if (success)
		{
			Manager<PubSub>.Instance.Publish(GameEvent.OnMissileLaunched, this);
		}
		
		return success;
	}

	// called when BattleManager ends turn, allowing us to move
	public void Move()
	{
		// move the simulation
		_mover.Move(_target.IsAlive, _target.Area.Center, transform);
		
		// fuel cost
		_lifetime--;		
	}

	// ran out of fuel / hit an obstacle / whatever: start blowing up
	public void Detonate()
	{
		Debug.Log("Starting missile detonate explosion");
		
		if (detonationExplosion != null)
		{
			GameObject go = (GameObject)Instantiate(detonationExplosion, gameObject.transform.position, Quaternion.identity);
			Detonator dt = go.GetComponent<Detonator>();
			dt.destroyTime = 10.0f;	
			dt.Explode();
		}
		else
		{
			Debug.LogError("missile has no explosion!");
		}

		// Published even when no explosion prefab is set, so listeners still learn of the
		// detonation.
		Manager<PubSub>.Instance.Publish(GameEvent.OnMissileDetonate, this);
	}

	// helper means for viable target to check if a missile would make it to the target
	// if this returns false, the AI cannot do it.
	//
	// not simulation-accurate (there's a lot of wiggle in missile flight) but good enough for this purpose
	//
	public static bool CheckPath(Grid grid, Point startPos, ShipInfo launcher, ShipInfo target, int range)
	{
		// Starts from the launcher's centre, not startPos, and runs at most range steps. No
		// transform is passed, so nothing in the scene moves.
		MissileMover simulation = new MissileMover();
		simulation.Position = launcher.Area.Center;
		bool success = true;

		for (int i = 0; i < range; i++)
		{
			simulation.Move(true, target.Area.Center, null);

			ShipInfo otherShip = grid.GetShipAt(simulation.Position);
			// Enemy ships on the path do not fail the check. Only own-team ships other than the
			// launcher, hulks and obstacles do.
			if (otherShip != null &&		// there's a ship there
				otherShip != launcher &&	// that ship is not us!
				otherShip.Team == launcher.Team) // friendlies! eek
			{
				success = false;
				break;
			}
			
			if (grid.GetHulkAt(simulation.Position) != null) // floating junk in my way
			{
				success = false;
				break;
			}

			if (grid.GetObstacleAt(simulation.Position) != null) // obstacle in my way!
			{
				success = false;
				break;
			}
		}
		
		return success;
	}
}
