using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class makes movement decisions for a Player instance
/// using a goal driven system
/// </summary>
public class AIBrain : MonoBehaviour
{
	#region Constants
	/// <summary>
	/// Also the floor of the aggression clamp in StartTurn, and the fixed attack desirability used
	/// when this is the team's last ship.
	/// </summary>
	const float INITIAL_AGGRESSION	= 0.75f;	// How aggressive the AI is at the start of the game
	/// <summary>
	/// Upper bound of the clamp; at +0.05 per turn it takes 25 turns to climb from 0.75 to 2.
	/// </summary>
	const float MAX_AGGRESSION		= 2;		// The most aggressive it ever gets...
	#endregion

	#region Important Flags
	/// <summary>
	/// Reset by ComputeMove and set only once the Evaluate coroutine has queued its move, so poll
	/// this before calling GetNextMove.
	/// </summary>
	public		bool	MoveComputed;				// True when the AI has finished deciding a move
	public		bool	Moving;						// True when the AI is performing a move
	#endregion

	#region Working Variables
	EvaluationState			_evaluationState;	// Flag used to hint at the state of the evaulation process
	ShipInfo				_owner;				// The ShipInfo component of the gameobject we're controlling
	int						_teamId;			// The ID of the team we belong to
	Grid					_grid;				// The actual grid object 
	UnityEngine.Random		_random = new UnityEngine.Random();	// Random numbers
	byte[,]					_pathGrid;			// Weight map used by pathfinder
	List<GameObject>		_us;				// List of AI ships
	List<ShipInfo>			_usInfo;			// Gets around the heavy cost of using GetCompnent<> a lot
	List<GameObject>		_them;				// List of our enemies
	List<ShipInfo>			_themInfo;			// Gets around the heavy cost of using GetCompnent<> a lot
	float					_aggresionLevel;	// Starts out low, becomes more aggressive over time
	/// <summary>
	/// Set to 0, 1 or 2 in Initialise; each missile evaluation while it is above zero only counts
	/// it down, so ships of one team start using missiles on different turns.
	/// </summary>
	int						_missileUsageDelay;	// Stops all ships firing at the same time
	List<ShipInfo>			_priorityTargets;	// Key targets, if we can't score a hit then we want to damage these ships first
	Point					_destination;		// Where we want to end up
	GoalOption				_goal;				// The best goal we could find
	List<AIMove>			_moves;				// Moves to be carried out for this turn
	ShipInfo				_pathFindingShip;	// Used in pathfinding heuristic delegate
	/// <summary>
	/// Also the swarm desirability itself while more than one ship is left, and it scales down
	/// distraction, so a value of 1 disables distraction entirely.
	/// </summary>
	float					_swarmFactor;		// Multipled by swarm desirability, adjusted by the Overlord
	List<ShipInfo>			_hitList;			// A list of ships that we are going to hit with an attack
	#endregion

	#region External Components
	PathFinder				_pathFinder;		// PathFinder object reference
	ShipFactory				_shipFactory;		// ShipFactory object reference
	AIOverlord				_aiOverlord;		// AIOverlord object referenece
	#endregion
	#region MonoBehaiviour
	
	void Awake()
	{
		_priorityTargets	= new List<ShipInfo>();
		_moves				= new List<AIMove>();
	}
	
	void Start()
	{
		_pathFinder		= GameObject.Find("PathFinder").GetComponent<PathFinder>();
		_shipFactory	= GameObject.Find("ShipFactory").GetComponent<ShipFactory>();
	}
	#endregion
	
	#region Public fuctions

	public void AddPriorityTarget(ShipInfo target)
	{
		_priorityTargets.Add(target);
	}

	#endregion
	#region Public properties

	/// <summary>
	/// Write your destination and the AI will make efforts to seek there
	/// </summary>
	public Point Destination
	{
		set { _destination = value; }
	}

	/// <summary>
	/// Use for a quick check before choosing to go to a random destination
	/// </summary>
	public bool ReachedDestination
	{
		get
		{
			// Point.Zero stands for "no destination", so a ship can never report arriving at the
			// origin.
			if (_destination == Point.Zero)
				return false;

			return (_owner.Position == _destination);
		}
	}

	/// <summary>
	/// Returns the ShipInfo for this component
	/// </summary>
	public ShipInfo Owner
	{
		get { return _owner; }
	}

	/// <summary>
	/// Allows AI Overlord to influence tendancy to swarm
	/// </summary>
	public float SwarmFactor
	{
		set { _swarmFactor = value; }
	}

	/// <summary>
	/// How many moves have we got waiting
	/// </summary>
	public int MoveCount
	{
		get { return _moves.Count; }
	}

	/// <summary>
	/// Get the next move if you can
	/// </summary>
	/// <returns></returns>
	public AIMove GetNextMove()
	{
		// Throws if the queue is empty; check MoveCount first.
		AIMove move = _moves[0];
		_moves.RemoveAt(0);
		return move;
	}

	/// <summary>
	/// Initialise the Brain
	/// </summary>
	/// <param name="grid">The Grid object</param>
	/// <param name="_teams">The two teams - format _teams[team][shipobject]</param>
	public void Initialise(Grid grid, List<GameObject>[] _teams)
	{
		_owner					= GetComponent<ShipInfo>();
		_teamId					= _owner.Team;
		_grid					= grid;
		_aggresionLevel			= INITIAL_AGGRESSION;
		
		// Any team id other than 0 maps to slot 1, so only two teams are supported.
		int teamId	= (_teamId==0)	? 0:1;
		int enemyId	= (_teamId==0)	? 1:0;

		_us			= _teams[teamId];
		_them		= _teams[enemyId];
		_usInfo		= new List<ShipInfo>();
		_themInfo	= new List<ShipInfo>();
		_hitList	= new List<ShipInfo>();

		// Delay usage of big guns
		_missileUsageDelay	= UnityEngine.Random.Range(0,3);

		// The first overlord whose TeamID matches is used; with none, the missile desirability
		// check later dereferences a null overlord.
		AIOverlord[] temp	= FindObjectsOfType(typeof(AIOverlord)) as AIOverlord[];
		_aiOverlord			= null;

		foreach (AIOverlord a in temp)
		{
			if (a.TeamID == _teamId)
			{
				_aiOverlord = a;
				break;
			}
		}

		if (_aiOverlord == null)
			Debug.LogError("There is not AI Overload for team " + _teamId);
	}

	/// <summary>
	/// How aggressive is the AI, override for Boss ships for example
	/// </summary>
	public float Aggression
	{
		set { _aggresionLevel = value; }
	}

	/// <summary>
	/// Start move evaluation
	/// </summary>
	public void StartTurn()
	{
		_evaluationState = EvaluationState.PreEvaluation;
		_moves.Clear();

		// Aggression only rises for ships that have a destination, by 0.05 per turn, clamped
		// between 0.75 and 2.
		if (_destination != Point.Zero)
		{
			// Together with missiles makes the AI a bit more aggressive if they're still playing
			_aggresionLevel = Mathf.Clamp(_aggresionLevel + 0.05f,INITIAL_AGGRESSION,MAX_AGGRESSION);
		}

		// The ShipInfo caches are rebuilt every turn because the team lists shrink as ships are
		// destroyed.
		_usInfo.Clear();
		
		for (int i=0;i<_us.Count;i++)
		{
			_usInfo.Add(_us[i].GetComponent<ShipInfo>());
		}
		
		_themInfo.Clear();
		
		for (int i=0;i<_them.Count;i++)
		{
			_themInfo.Add(_them[i].GetComponent<ShipInfo>());
		}
		
		ComputeMove();
	}


	/// <summary>
	/// Pick a move and perform it, set MoveComputed to true when done
	/// </summary>
	public void ComputeMove() 
	{
		MoveComputed = false;
		StartCoroutine(Evaluate());
	}
	#endregion
	#region Evaluation functions

	/// <summary>
	/// Uses a coroutine to evaluate all the options available,
	/// then chooses a move based on the options
	/// </summary>
	/// <returns></returns>
	public IEnumerator Evaluate()
	{			
		_evaluationState	= EvaluationState.Evaluating;
		Goal goal			= Goal.None;
		// A non-zero floor means a goal is chosen only when it scores strictly higher, otherwise
		// Goal.None falls through the switch and no move is queued (a hold).
		float desirability	= 0.005f;	// To allow a hold action to be picked, if everything else is 0
		ShipInfo target		= null;
		
		// Calc the desirability of healing
		float healDes		= CalculateDesirabilityHeal();
		
		if (healDes>desirability)
		{
			goal		= Goal.Heal;
			desirability= healDes;
		}	
		
		// And give Unity a break
		yield return new WaitForEndOfFrame();

		// Find a way to the destination
		float seekDes		= CalculateDesiriabilitySeekToDestination();

		if (seekDes>desirability)
		{
			goal			= Goal.SeekToDestination;
			desirability	= seekDes;
		}
		
		// Calc the desirability of attacking each enemy
		for (int i=0;i<_themInfo.Count;i++)
		{
			// Ties keep the earlier enemy because the comparison is strictly greater.
			float des	= CalculateDesirabilityAttack(_themInfo[i]);
			
			if (des>desirability)
			{
				desirability	= des;
				goal			= Goal.Attack;
				target			= _themInfo[i];
			}
			
			// And give Unity a break
			yield return new WaitForEndOfFrame();
		}
		
		// And give Unity a break
		yield return new WaitForEndOfFrame();
		
		// Calc the desirability of going distract enemies
		float distractDes		= CalculateDesirabilityDistract();
		
		if (distractDes>desirability)
		{
			desirability			= distractDes;
			goal					= Goal.Distract;
		}
		
		// And give Unity a break
		yield return new WaitForEndOfFrame();

		ShipInfo t				= null;
		float missileDes		= CalculateDesirabilityLaunchMissile(out t);
		
		if (missileDes>desirability)
		{
			desirability			= missileDes;
			goal					= Goal.FireMissile;
			target					= t;
		}
			
		// And give Unity a break
		yield return new WaitForEndOfFrame();
		
		// Calc the desirability of swarming if we've got everyone left
		float swarmDes		= CalculateDesirabilityCreateSwarm();
		
		if (swarmDes>desirability)
		{
			desirability			= swarmDes;
			goal					= Goal.Swarm;
		}

		// And give Unity a break
		yield return new WaitForEndOfFrame();

		// Create the goal option
		GoalOption g		= new GoalOption();
		g.Ship				= _owner;
		g.Goal				= goal;
		g.Desirability		= desirability;
		g.Target			= target;
		
		Debug.Log(g.ToString());

		// The pathfinding delegate PathTest reads these fields, so they must be set before any
		// Create*Move call.
		_pathGrid			= _grid.PathFindingArray;
		_pathFindingShip	= _owner;
		AIMove move;
		
		// Then perform it
		switch (goal)
		{
			case Goal.Attack :
				if (CreateAttackMove(g.Ship,g.Target,out move))
					_moves.Add(move);
				break;

			case Goal.Heal :
				if (CreateHealingMove(g.Ship, out move))
					_moves.Add(move);
				break;
				
			case Goal.FireMissile:
				if (CreateLaunchMissileMove(g.Ship,g.Target,out move))
					_moves.Add(move);
				break;

			case Goal.Swarm :
				if (CreateSwarmMove(g.Ship, out move))
					_moves.Add(move);
				break;
			
			case Goal.Distract :
				if (CreateDistractionMove(g.Ship,out move))
					_moves.Add(move);
				break;
				
			case Goal.SeekToDestination :
				if (CreateMoveSeekToDestination(g.Ship, out move))
					_moves.Add(move);
				break;
		}

		_evaluationState	= EvaluationState.Evaluated;
		MoveComputed		= true;
	}
	#endregion
	#region Desirability functions
	
	/// <summary>
	/// Input 1 : Health, more damaged the more desirable
	/// </summary>
	float CalculateDesirabilityHeal()
	{
		// 0 at full health, 1 at zero; a ship at 30 of 100 life scores 0.7. Divides by
		// MaxLifePoints, so that must be non-zero.
		return 1 - ((float)_owner.LifePoints / (float)_owner.MaxLifePoints);
	}
	
	/// <summary>
	/// Input 3 : How nasty it is to be attacked by them
	/// </summary>
	float CalculateDesirabilityAttack(ShipInfo target)
	{
		float distance		= Vector2.Distance(new Vector2(target.Position.X,target.Position.Y),new Vector2(_owner.Position.X,_owner.Position.Y));
		float distanceNorm	= 0;
		float desirability;
		
		// The last surviving ship skips the swarm comparison and uses a fixed 0.75 before distance
		// and size scaling.
		if (_usInfo.Count==1)
		{
			// If we're the last ship then we need to be aggressive
			desirability	= INITIAL_AGGRESSION;
		}
		else
		{		
			float swarmFactor	= 0;
			int swarmCount		= 0;			// to take an average
			
			for (int i=0;i<_usInfo.Count;i++)
			{
				ShipInfo a	= _usInfo[i];
					
				if (a.ShipType == _owner.ShipType && _owner != a)
				{
					float swarm	= Vector2.Distance(new Vector2(_owner.Position.X,_owner.Position.Y),new Vector2(a.Position.X,a.Position.Y));
					
					// Only same-type allies within their own range count; closer allies add less,
					// e.g. distance 2 at range 8 adds 0.25.
					if (swarm<a.Range)
					{
						swarmFactor	+= swarm / a.Range;
						swarmCount++;
					}
				}
			}

			swarmFactor = swarmFactor * _swarmFactor;	// Adjustable by Overlord

			// Each term is roughly the normalised power difference, with swarm support boosting
			// our side.
			float disAttack				= (_owner.AttackRating + _owner.AttackRating * swarmFactor - target.AttackRating)/ (_owner.PowerPoints + target.PowerPoints);
			float disDefence			= (target.DefenceRating - _owner.DefenceRating * swarmFactor - _owner.DefenceRating)/ (_owner.PowerPoints + target.PowerPoints) ;
			float disHealth				= (_owner.LifePoints + _owner.LifePoints * swarmFactor - target.LifePoints)/ _owner.MaxLifePoints;
			
			// 0.5 is neutral; aggression amplifies the advantage or deficit before clamping to
			// 0..1.
			desirability				= (0.5f + ((disAttack - disDefence + disHealth) * _aggresionLevel));
		}
		
		desirability				= Mathf.Clamp(desirability,0,1);
		
		if (desirability > 0  && distance > _owner.Range)
		{
			// Adjust DES for how close we are to attack position
			distanceNorm	= (distance - _owner.Range) / (_owner.Range * 4);

			// Too far away
			if (distanceNorm > 1)
				return 0;
			
			desirability	*= 1 - (distanceNorm);
		}

		// priority targets have a more desirable attack
		int pos	= _priorityTargets.IndexOf(target);

		// "real" shipInfo's don't get re-instantiated so indexOf works
		// however if a replacement comes along then a full type check
		// should be executed...
		if (pos == -1)
		{
			// adjust outcome by power difference		
			int sizeDiff	= Mathf.Clamp(_owner.MaxLifePoints - target.MaxLifePoints,0,_owner.MaxLifePoints);		
			// Targets smaller than us are penalised: our 100 max life against their 60 gives 0.4,
			// so the score is multiplied by 0.6. Larger targets are not penalised.
			float sizeDes	= (float)sizeDiff / _owner.MaxLifePoints;

			desirability *= 1 - sizeDes;
		}
		else
		{
			// Priority targets can score up to 1.5, beating every other goal, which is capped at 1
			// or below.
			desirability *= 1.5f;
		}

		return desirability;
	}
	
	/// <summary>
	/// Inputs : Close-ish enemies, random
	/// </summary>
	float CalculateDesirabilityDistract()
	{
		// get a random factor 25% either way
		float desirability	= UnityEngine.Random.value / 4;
		
		// +/- 25% based on damage done...
		float health		= (1 - (float)_owner.LifePoints / _owner.MaxLifePoints) / 2;
		
		// The random part is 0..0.25 and damage subtracts up to 0.5, so a badly damaged ship
		// usually goes negative and never distracts.
		desirability		-= health;
		
		// if all ships left are us, stop the random spread
		desirability		*= 1 - _swarmFactor;

		// As enemies get destroyed it becomes less desirable
		// to run around making enemies nothing to do
		desirability		*= 1 - Mathf.Clamp(((3f - _them.Count) / 3f),0,1);
		
		return desirability;
	}
	
	/// <summary>
	/// Launch a missile
	/// </summary>
	/// <returns></returns>
	private float CalculateDesirabilityLaunchMissile(out ShipInfo target)
	{
		target = null;
		
		if (_owner.Missiles == 0 || _owner.MissileCountdown > 0)
			return 0;
		
		// Don't fire missiles if AIOverlord says no
		if (_aiOverlord.missilesInPlay >= _aiOverlord.maxMissilesInPlay)
			return 0;
		
		// Check the usage delay
		if (_missileUsageDelay > 0)
		{
			// The delay counts down only on turns that reach here, i.e. when the ship has missiles
			// and the overlord allows more.
			_missileUsageDelay--;
			return 0;
		}
		
		// Gives preference to near and damaged targets
		float bestValue		= 0;
		float healthInterest = 0;
		
		for (int i=0;i<_them.Count;i++)
		{
			ShipInfo e	= _them[i].GetComponent<ShipInfo>();
			
			// 0..1ish, higher for more damaged targets
			healthInterest		= 1 - e.LifePoints / 100f;
				
			// 0..34.6ish
			float distance		= Mathf.Sqrt(Mathf.Pow(e.Area.Center.X - _owner.Area.Center.X,2) + Mathf.Pow(e.Area.Center.Y - _owner.Area.Center.Y,2));

			// Normalise(0..1)
			float distanceNorm	= (35 - distance) / 28;
			
			
			// 0..2
			healthInterest += distanceNorm;
			
			// Reduce interest if we are healthy
			if (_owner.LifePoints > _owner.MaxLifePoints * 0.75f)
			{
				healthInterest *= _aiOverlord.MissileInterestFactorWhenHealthy;
			}
			
			if (healthInterest > bestValue)
			{
				// Check that the path is clear
				if (Missile.CheckPath(_grid,_owner.Area.Center,_owner,e,37))
				{
					bestValue	= healthInterest;
					target		= e;
				}
			}
		}
		
		// Capped at 1 so a close missile shot cannot outscore a priority attack.
		return Mathf.Min(1,bestValue);
	}
	
	/// <summary>
	/// Inputs : Several enemies left
	/// </summary>
	/// <returns></returns>
	private float CalculateDesirabilityCreateSwarm()
	{
		if (_usInfo.Count>1)
			return _swarmFactor;
		
		return 0;
	}
	
	float CalculateDesiriabilitySeekToDestination()
	{
		if (_destination == Point.Zero)
			return 0;
		
		// A set destination wins over everything except a very damaged heal, a strong attack or a
		// missile.
		return 0.9f;
	}
	#endregion
	#region Move creation functions
	
	/// <summary>
	/// Given a target find the furthest spot we can move too and still attack it
	/// </summary>
	private bool CreateAttackMove(ShipInfo aggressor, ShipInfo target, out AIMove move)
	{
		Debug.Log("creating an attack move");
		
		Path	bestPath	= null;
		move				= new AIMove();
		move.Actor			= aggressor;
		move.Action			= AIMoveAction.Move;
		
		float closestDistance	= Mathf.Infinity;
		Point closestMove		= Point.Zero;

		// Scans positions from which our area would overlap or touch the target's area, picking
		// the one nearest to us.
		for (int y=target.Position.Y - aggressor.Area.Height ;y <= target.Area.Bottom;y++)
		{
			for (int x=target.Position.X - aggressor.Area.Width;x <= target.Area.Right;x++)
			{
				float distance	= MathHelpers.Distance(aggressor.Area.Center.X,
												aggressor.Area.Center.Y,
												x,y);
				
				if (distance<closestDistance)
				{
					Point attack = new Point(x,y);
					
					if (_grid.ValidTargetLocation(attack,aggressor,false))
					{
						// Find many but attack a little more than we need
						// squadies will be more courageous...
						_hitList.Clear();
						// Counts the enemies around our area at the candidate point.
						int hits		= _grid.AIHitTestAroundShip(new Rectangle(x,y,aggressor.Size), aggressor.Team);
						
						if (hits < 2)
						{
							Path path		= _pathFinder.FindPath(aggressor.Position.X,aggressor.Position.Y,attack.X,attack.Y,PathTest, 50);
							
							if (path != null)
							{
								closestMove		= attack;
								closestDistance	= distance;
								bestPath		= path;
							}
							else
							{
								Debug.LogWarning("Unable to find a path to attack");
							}
						}
						else
						{
							Debug.Log("too many enemies!");
						}
					}				
				}
			}
		}

		if (bestPath != null)
		{
			move.Destination	= closestMove;
			move.Path			= bestPath;
			return true;
		}

		Debug.Log("unable to create attack move");
		return false;
	}
		
	/// <summary>
	/// Find local or remote relative safe zones
	/// </summary>
	private bool CreateHealingMove(ShipInfo ship, out AIMove move)
	{
		int dangerLevel;
		move			= new AIMove();
		move.Actor		= ship;

		// Check we can repair in place
		if (ship.CanRepair)
		{
			move.Action	= AIMoveAction.Hold;
			return true;
		}

		// The heat map is built from the enemy team's perspective.
		int[,] heatMap			= _grid.CreateHeatMap(_teamId == 0 ? 1:0);	
		dangerLevel				= DetermineDangerLevel(heatMap,ship.Area);

		// So we did have enough health to seek an attack, and we're not in any danger here so play safe
		if (dangerLevel == 0)
		{
			move.Action			= AIMoveAction.Hold;
		}
		else
		{
			Point safePoint			= Point.Zero;
			// Candidates are ranked by lowest danger, then by shortest distance from the start.
			int closestDanger		= int.MaxValue;
			float closestDistance	= float.MaxValue;
		
			Rectangle area			= new Rectangle(0,0,ship.Size.X,ship.Size.Y);

			// Set the pathfinding static props
			_pathGrid				= _grid.PathFindingArray;
			_pathFindingShip		= ship;

			Path safePath			= null;

			// Scans a square of side 2*Range around the centre, filtered to the circle below; the
			// upper bounds are exclusive.
			for (int move_y=ship.Area.Center.Y - ship.Range;move_y<ship.Area.Center.Y + ship.Range;move_y++)
			{
				for (int move_x=ship.Area.Center.X - ship.Range;move_x<ship.Area.Center.X + ship.Range;move_x++)
				{
					// Check this is within circular movement range of our ship
					if (MathHelpers.RangeTest(ship.Area.Center,move_x,move_y,ship.Range))
					{
						// Distance of this potential target from our current position
						float distanceFromStart	= Mathf.Sqrt(Mathf.Pow(ship.Area.Center.X - move_x,2) + Mathf.Pow(ship.Area.Center.Y - move_y,2));
						
						// Converts the candidate centre into a top-left location for the ship's
						// area.
						area.X					= (move_x - (ship.Size.X/2));
						area.Y					= (move_y - (ship.Size.Y/2));
										
						if (_grid.ValidTargetLocation(area.Location,ship,false))
						{
							dangerLevel			= DetermineDangerLevel(heatMap,area);
						
							if (dangerLevel < closestDanger || (dangerLevel == closestDanger && distanceFromStart < closestDistance))
							{
								// check we can actually reach this
								Path path	= _pathFinder.FindPath(ship.Position.X,ship.Position.Y,area.X,area.Y,PathTest, 50);
								
								if (path != null)
								{
									// Don't overwrite in case later tests also fail...
									safePath		= path;
									
									safePoint.X		= area.X;
									safePoint.Y		= area.Y;
									
									closestDanger	= dangerLevel;
									closestDistance	= distanceFromStart;
								}
							}
						}
					}
				}			
			}
		
			if (safePath == null)
				return false;

			move.Path		= safePath;
			move.Destination= safePoint;
			move.Action		= AIMoveAction.Move;
		}
		
		return true;
	}
	
	private bool CreateLaunchMissileMove(ShipInfo ship, ShipInfo target, out AIMove move)
	{			
		move			= new AIMove(); 
		move.Action		= AIMoveAction.FireMissile;
		move.Actor		= ship;
		move.Target		= target;
		
		// Leave destination on move set to zero
		
		return true;
	}
	
	/// <summary>
	/// Move in a random direction that feels safe
	/// </summary>
	private bool CreateDistractionMove(ShipInfo ship, out AIMove move)
	{
		move		= new AIMove();

		// Where are our ships
		Point center		= Point.Zero;
		
		// Averages positions of the whole team, including this ship.
		for (int i=0;i<_us.Count;i++)
		{
			center.X += _usInfo[i].Position.X;
			center.Y += _usInfo[i].Position.Y;
		}
		
		center.X		= (int)((float)center.X / (float)_us.Count);
		center.Y		= (int)((float)center.Y / (float)_us.Count);
		
		Vector2 inverse	= Vector2.zero;
		inverse.x		= ship.Position.X - center.X;
		inverse.y		= ship.Position.Y - center.Y;
		// If the ship sits exactly on the centre, Normalize leaves a zero vector and the target is
		// the ship's own position.
		inverse.Normalize();
		inverse			*= (ship.Range / 2);
		
		Point here		= Point.Zero;
		here.X			= (int)(ship.Position.X + inverse.x);
		here.Y			= (int)(ship.Position.Y + inverse.y);
		

		if (here != center)
		{
			move.Action			= AIMoveAction.Move;
			move.Actor			= ship;
			move.Destination	= here;
			
			move.Path			= _pathFinder.FindPath(ship.Position.X,
						                               ship.Position.Y,
						                               here.X,
									                    here.Y,
						      							PathTest, 50);
			
			if (move.Path == null)
				return false;
			
			return true;
		}

		return false;
	}

	/// <summary>
	/// Move close to other ships
	/// </summary>
	/// <returns></returns>
	private bool CreateSwarmMove(ShipInfo ship, out AIMove move)
	{
		move			= new AIMove();		
		int count		= 0;
		Point center	= Point.Zero;
		
		// Check how many ships we have
		for (int i=0;i<_us.Count;i++)
		{
			if (_usInfo[i].ShipType == ship.ShipType)
			{
				center.X += _usInfo[i].Area.Center.X;
				center.Y += _usInfo[i].Area.Center.Y;
				count ++;
			}
		}

		// If we are the last of these ships
		// then we don't swarm
		if (count < 2)
			return false;

		// Integer division truncates the averaged centre.
		center.X		/= count;
		center.Y		/= count;

		// Move in a random direction
		center.X		+= UnityEngine.Random.Range(-3 * _owner.Area.Width, 3 * _owner.Area.Width);
		center.Y		+= UnityEngine.Random.Range(-3 * _owner.Area.Height, 3 * _owner.Area.Height);

		move.Actor			= ship;
		move.Action			= AIMoveAction.Move;		
		move.Path			= _pathFinder.FindPath(ship.Position.X,
					                               ship.Position.Y,
					                               center.X,
								                   center.Y,
					      							PathTest, 50);

		if (move.Path == null)
			return false;

		move.Destination	= center;
		return true;
	}

	private bool CreateMoveSeekToDestination(ShipInfo ship, out AIMove move)
	{
		// Make a move that follows the destination path
		move			= new AIMove();
		move.Action		= AIMoveAction.Move;
		move.Actor		= ship;
		move.Destination= _destination;
		
		move.Path		= _pathFinder.FindPath(ship.Position.X,
					                            ship.Position.Y,
					                            _destination.X,
								                _destination.Y,
					      						PathTest, 100);

		if (move.Path == null)
			return false;

		return true;
	}
	#endregion
	#region Utility functions

	/// <summary>
	/// Returns the heat at a specific point
	/// </summary>
	int DetermineDangerLevel(int[,] heatMap, Rectangle area)
	{
		int danger = 0;

		for (int y=area.Top;y<area.Bottom;y++)
		{
			for (int x=area.Left;x<area.Right;x++)
			{
				if (x>=0 && y >=0 && x < _grid.Size && y < _grid.Size)
				{
					danger	+= heatMap[y,x];
				}
				else
				{
					// Any part off the grid makes the whole area maximally dangerous, ruling it
					// out as a safe spot.
					return 999;
				}
			}
		}
		
		return danger;
		
	}

	/// <summary>
	/// Takes from(x,y) and to(x,y) values to give a path weight
	/// </summary>
	float PathTest(int fromX, int fromY, int toX, int toY)
	{

		// Check we can actually move here
		if (!_grid.ValidTargetLocation(new Point(toX,toY),_pathFindingShip,false))
		{
			// Blocked cells are not impossible, only very expensive; the pathfinder may still
			// route through them.
			return 999;
		}
		
		// Multiplied to give diagonals a more accurate weight
		return 8 * Mathf.Sqrt(Mathf.Pow(toX - fromX,2) + Mathf.Pow(toY - fromY,2));
	}
	
	/// <summary>
	/// Sorts in descending order of desirability.
	/// </summary>
	static int GoalOptionComparer(GoalOption g1, GoalOption g2)
	{
		if (g1.Desirability < g2.Desirability)
			return 1;
		if (g1.Desirability > g2.Desirability)
			return -1;
	
		return 0;
	}
	#endregion
}

public struct GoalOption
{
	public ShipInfo		Ship;
	public Goal			Goal;
	public float		Desirability;
	public ShipInfo		Target;
	public int			Cost;
	
	public override string ToString()
	{
		if (Target == null)
			return string.Format("'{0}' Goal : {1}, Desirability {2}",Ship.ShipType.ToString(),Goal.ToString(),Desirability.ToString());
		else
			return string.Format("'{0}' Goal : {1}, Desirability {2}, Target {3} {4}",Ship.ShipType.ToString(),Goal.ToString(),Desirability.ToString(),Target.ShipType.ToString(),Target.Position.ToString());
	}
}
