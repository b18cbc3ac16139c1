/*
 * Keeps a 64×64 map of GridLoc cells that records, for each tile, the ship, hulk and obstacle on
 * it, whether it lies within the active ship's range, and its display colour. It also keeps a byte
 * array for the AI, where 1 is passable and 0 is blocked. Setters and RemoveObstacle mark the map
 * stale, and LateUpdate then rebuilds it through RefreshGrid. AddShips, AddObstacle and
 * ReCalculateImmediate rebuild it at once. Every query reads the cells as of the last rebuild, so
 * a change that only flagged a refresh is not visible until the rebuild runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Grid : MonoBehaviour {
	
	public GameObject gridSquarePrefab;
	private GridLoc[,] _grid;
	/// <summary>
	/// Each refresh resets every cell to 1, then sets 0 under hulks and under every ship except the
	/// active one.
	/// </summary>
	public byte[,] pathFindingArray; //for AI
	private bool _refreshRequired;
	/// <summary>
	/// Reason the latest ValidTargetLocation call failed, or None after a pass.
	/// </summary>
	public LastValidLocationCheckError lastError;

	private Path _path;
	private bool _pathIsInvalid;

	/// <summary>
	/// One list per team, indexed by team number; both slots stay null until AddShips fills them.
	/// </summary>
	private List<GameObject>[] _ships;
	private List<GameObject> _hulks;
	private List<Missile> _missiles;

	private ShipInfo _activeShip;

	private List<Obstacle> _obstacles;

	public int size;

	// Use this for initialization
	private void Awake () {

		// Fixed at 64 here, overriding any value set in the Inspector, before the arrays are sized
		// from it.
		size = 64;
		_grid = new GridLoc[size,size];
		pathFindingArray = new byte[size,size];
	
		//cleanup the grid
		for(int y=0; y<size; ++y) {
			for(int x=0; x<size; ++x) {
				_grid[x,y] = new GridLoc();
				pathFindingArray[x,y] = 1;
			}
		}
		
		// Each child GridSquare is placed by its own X and Y. RefreshGrid calls SetColor on every
		// cell's Tile, so each of the 64×64 cells needs a matching child tile.
		GridSquare[] tiles = GetComponentsInChildren<GridSquare>();
		for(int i=0; i<tiles.Length; ++i) {
			_grid[tiles[i].X,tiles[i].Y].Tile = tiles[i];
		}

		_activeShip = null;
		_ships = new List<GameObject>[2];
		_hulks = new List<GameObject>();
		_obstacles = new List<Obstacle>();

		_refreshRequired = true;
	}
	
	public int Size { get { return size; } }

	public void ReCalculate()
	{
		_refreshRequired = true;
	}

	/// <summary>
	/// Use this when a query in the same frame must already see a change, instead of waiting for
	/// LateUpdate.
	/// </summary>
	public void ReCalculateImmediate()
	{
		_refreshRequired = true;
		RefreshGrid();
	}

	public ShipInfo ActiveShip {
		set {
			_activeShip = value;
			_refreshRequired = true;
		}
	}

	public Path Path
	{
		set {
			// Assigning a path clears the invalid flag, so set PathIsInvalid after Path.
			_path = value;
			_pathIsInvalid = false;
			_refreshRequired = true;
		}
	}

	public bool PathIsInvalid {
		set {
			// Does not flag a refresh; the red or orange path colour only changes on the next
			// rebuild.
			_pathIsInvalid = value;
		}
	}

	//not currently used, grid always showing
	public bool ShowHighlight
	{
		set {

		}
	}

	public byte[,] PathFindingArray {
		get { return pathFindingArray; }
	}

	public void LateUpdate()
	{
		if(_refreshRequired) {
			RefreshGrid();
		}
	}

	public ShipInfo GetShipAt(Vector2 gridLocation) {
		// The bounds test runs on the float values and the cast then truncates, so (3.7, 2.2)
		// reads cell (3, 2), and values outside [0, size) give null.
		if(gridLocation.x >= 0 && gridLocation.x < size && gridLocation.y >=0 && gridLocation.y < size) {
			return _grid[(int)gridLocation.x, (int)gridLocation.y].Ship;
		}
		return null;
	}

	public ShipInfo GetShipAt(Point gridLocation) {
		if(gridLocation.X >= 0 && gridLocation.X < size && gridLocation.Y >=0 && gridLocation.Y < size) {
			return _grid[gridLocation.X, gridLocation.Y].Ship;
		}
		return null;
	}

	public ShipInfo GetHulkAt(Point gridLocation) {
		if(gridLocation.X >= 0 && gridLocation.X < size && gridLocation.Y >=0 && gridLocation.Y < size) {
			return _grid[gridLocation.X, gridLocation.Y].Hulk;
		}
		return null;
	}

	public Obstacle GetObstacleAt(Point gridLocation) {
		if(gridLocation.X >= 0 && gridLocation.X < size && gridLocation.Y >=0 && gridLocation.Y < size) {
			return _grid[gridLocation.X, gridLocation.Y].Obstacle;
		}
		return null;
	}
	
	public void AddShips(int team, List<GameObject> ships) {
		// team indexes the two-slot _ships array, so only 0 and 1 are valid; the list replaces any
		// earlier one for that team and the grid is rebuilt at once.
		_ships[team] = ships;
		RefreshGrid();
	}

	public void AddHulk(GameObject hulk) {
		// Does not flag a refresh, so the hulk is stamped into the grid on the next rebuild caused
		// by some other change.
		_hulks.Add(hulk);
	}

	public void AddObstacle(GameObject obstacle) {
		Obstacle o = obstacle.GetComponent<Obstacle>();
		if(o != null) {
			_obstacles.Add(o);
			RefreshGrid();
		}
		else {
			Debug.Log("Not an obstacle " + obstacle.name);
		}
	}

	public void RemoveObstacle(Obstacle obstacle)
	{
		_obstacles.Remove(obstacle);
		// Only flags a refresh; the obstacle's cells are cleared when LateUpdate rebuilds.
		_refreshRequired = true;
	}

	public List<Missile> Missiles
	{
		set {
			_missiles = value;
		}
	}

	public bool ValidTargetLocation(Point p, ShipInfo ship, bool testRange)
	{
		return ValidTargetLocation(p.X,p.Y,ship,testRange);
	}

	/// <summary>
	/// Checks every cell of the ship's Size footprint, with its top-left at (pX, pY), and returns
	/// at the first failure, recording it in lastError. The checks run in order: bounds, range
	/// (only when testRange is set), another ship, hulk, obstacle, missile. Cells held by the ship
	/// itself pass. Example: a 2×1 ship at (63, 0) fails Bounds at x = 64.
	/// </summary>
	public bool ValidTargetLocation(int pX, int pY, ShipInfo ship, bool testRange)
	{
		for(int y=pY; y<pY+ship.Size.Y; ++y) {
			for(int x=pX; x<pX+ship.Size.X; ++x) {

				//ships
				if(x < 0 || x >= size || y < 0 || y >= size) {
					lastError = LastValidLocationCheckError.Bounds;
					return false;
				}

				if(testRange && _grid[x, y].InRange == false) {
					lastError = LastValidLocationCheckError.Range;
					return false;
				}

				if(_grid[x, y].Ship != null && _grid[x, y].Ship != ship) {
					lastError = LastValidLocationCheckError.Ship;
					return false;
				}
			
				//hulks
				if(_grid[x, y].Hulk != null) {
					lastError = LastValidLocationCheckError.Hulk;
					return false;
				}
			
				//obstacles
				if(_grid[x, y].Obstacle != null) {
					lastError = LastValidLocationCheckError.Obstacle;
					return false;
				}

				//missiles
				for(int i=0; i<_missiles.Count; ++i) {
					if(_missiles[i].Position.X == x) {
						if(_missiles[i].Position.Y == y) {
							lastError = LastValidLocationCheckError.Missile;
							return false;
						}
					}
				}
			}
		}

		lastError = LastValidLocationCheckError.None;
		return true;

	}

	/// <summary>
	/// Does no bounds check, so x and y must already lie within 0..size-1.
	/// </summary>
	public bool IsLocationClear(int x, int y) {
		if(_grid[x, y].Hulk != null) {
			return false;
		}
		if(_grid[x, y].Obstacle != null) {
			return false;
		}
		if(_grid[x, y].Ship != null) {
			return false;
		}
		return true;
	}

	public bool IsAreaClear(int x, int y, int w, int h) {
		
		//ships
		for(int xx=x; xx<x+w; ++xx) {
			for(int yy=y; yy<y+h; ++yy) {
				if(!IsLocationClear(xx,yy)) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Scans the one-cell ring around ship.Area: rows Top-1 and Bottom from Left-1 to Right,
	/// corners included, then columns Left-1 and Right for rows Top to Bottom-1. Only enemy ships
	/// absent from both lists count, and each one found is added to both, so sharing beenInCombat
	/// across calls counts every enemy once. Example: Left 3, Top 5, Right 5, Bottom 6 checks y = 4
	/// and y = 6 for x = 2..5, then x = 2 and x = 5 at y = 5.
	/// </summary>
	public int HitTestAroundShip(ShipInfo ship, ref List<ShipInfo> hitList, ref List<ShipInfo> beenInCombat)
	{
		Rectangle r = ship.Area;
		ShipInfo s = null;
		int count = 0;
	
		//top and bottom
		for(int x=r.Left-1; x<=r.Right; ++x) {
			if(x >= 0 && x < size) {
				if(r.Top >= 1) {
					s = _grid[x, r.Top-1].Ship;
					if(s != null && hitList.Contains(s) == false && s.Team != ship.Team && beenInCombat.Contains(s)==false) {
						beenInCombat.Add(s);
						hitList.Add(s);
						++count;
					}
				}
				if(r.Bottom < size) {
					s = _grid[x, r.Bottom].Ship;
					if(s != null && hitList.Contains(s) == false && s.Team != ship.Team && beenInCombat.Contains(s)==false) {
						beenInCombat.Add(s);
						hitList.Add(s);
						++count;
					}
				}
			}
		}
		
		//left and right
		for(int y=r.Top; y<r.Bottom; ++y) {
			if(r.Left >= 1) {
				s = _grid[r.Left-1, y].Ship;
				if(s != null && hitList.Contains(s) == false && s.Team != ship.Team && beenInCombat.Contains(s)==false) {
					beenInCombat.Add(s);
					hitList.Add(s);
					++count;
				}
			}
			if(r.Right < size) {
				s = _grid[r.Right, y].Ship;
				if(s != null && hitList.Contains(s) == false && s.Team != ship.Team && beenInCombat.Contains(s) == false) {
					beenInCombat.Add(s);
					hitList.Add(s);
					++count;
				}
			}
		}
		
		return count;
	}

	//this is faster than the regular hit test, used by the AI only
	public int AIHitTestAroundShip(Rectangle area, int team)
	{
		int count = 0;
		
		ShipInfo s = null;
		List<ShipInfo> hitList = new List<ShipInfo>();
		
		//top and bottom
		for(int x=area.Left-1; x<=area.Right; ++x) {
			if(x >= 0 && x < size) {
				if(area.Top >= 1) {
					s = _grid[x, area.Top-1].Ship;
					if(s != null && hitList.Contains(s) == false && s.Team != team) {
						hitList.Add(s);
						++count;
					}
				}
				if(area.Bottom < size) {
					s = _grid[x, area.Bottom].Ship;
					if(s != null && hitList.Contains(s) == false && s.Team != team) {
						hitList.Add(s);
						++count;
					}
				}
			}
		}
		
		//left and right
		for(int y=area.Top; y<area.Bottom; ++y) {
			if(area.Left >= 1) {
				s = _grid[area.Left-1, y].Ship;
				if(s != null && hitList.Contains(s) == false && s.Team != team) {
					hitList.Add(s);
					++count;
				}
			}
			if(area.Right < size) {
				s = _grid[area.Right, y].Ship;
				if(s != null && hitList.Contains(s) == false && s.Team != team) {
					hitList.Add(s);
					++count;
				}
			}
		}
		
		return count;
	}


	/// <summary>
	/// For each cell, adds the LifePoints of every teamId ship whose RangeTest passes at twice its
	/// Range, and adds them again where the test passes at its Range. A 10-point ship adds 20 to a
	/// cell passing both tests and 10 to one passing only the wider test. The result is indexed [y,
	/// x], transposed from _grid's [x, y].
	/// </summary>
	public int[,] CreateHeatMap(int teamId) {

		int[,] defenseMap = new int[size,size];

		for(int ship = 0; ship < _ships[teamId].Count; ++ship ) {

			ShipInfo si = _ships[teamId][ship].GetComponent<ShipInfo>();

			for(int y = 0; y < size; ++y) {
				for(int x = 0; x < size; ++x) {
					
					if(MathHelpers.RangeTest(si.Area.Center,x,y,si.Range * 2)) {
						defenseMap[y, x] += si.LifePoints;
					}
					if(MathHelpers.RangeTest(si.Area.Center,x,y,si.Range)) {
						defenseMap[y, x] += si.LifePoints;
					}
				}
			}
	
		}
		return defenseMap;
	}

	/// <summary>
	/// Rebuilds all cells in stages, and each stage overwrites earlier colours: range, then path,
	/// ships, missiles and obstacles.
	/// </summary>
	private void RefreshGrid() {
	
		// Ship, obstacle, colour and range are reset here; obstacles are set again from the list
		// below. Hulk is not reset, so hulks persist across refreshes.
		for(int x=0; x<size; ++x) {
			for(int y=0; y<size; ++y) {
				_grid[x, y].Ship = null;
				_grid[x, y].Obstacle = null;
				_grid[x, y].Color = GridSquareColor.Blue;
				_grid[x, y].InRange = false;
				pathFindingArray[x, y] = 1;
			}
		}

		//range
		if(_activeShip != null) {

			Vector2 center = Vector2.zero;
			// The centre is taken from InitialPosition, not the current position. Example: a 2×2
			// ship at (10, 10) has centre (11, 11). With Range 3, tile (13, 11) has centre (13.5,
			// 11.5), squared distance 6.5 < 9, so it is in range.
			center.x = _activeShip.InitialPosition.X + _activeShip.Area.Width/2.0f;
			center.y = _activeShip.InitialPosition.Y + _activeShip.Area.Height/2.0f;

			for(int x=0;x<size;++x) {
				for(int y=0;y<size;++y) {
					Vector2 tileCenter = new Vector2(x + 0.5f, y + 0.5f);
					Vector2 delta = tileCenter - center;
					if(delta.sqrMagnitude < (_activeShip.Range * _activeShip.Range)) {
						_grid[x, y].Color = GridSquareColor.Yellow;
						_grid[x, y].InRange = true;
					}
				}
			}
			
		}

		//the path is not normally part of the grid but rather a separate indicator made up of a series
		//of direction arrows. Occasionally I build it into the grid to indicate invalid paths
		GridSquareColor pathColor = _pathIsInvalid ? GridSquareColor.Red : GridSquareColor.Orange;

		//move indicator
		if(_path != null && _activeShip != null)
		{
			//breadcrumb trail for debugging move indicators
			for(int pathSegment = 0; pathSegment < _path.Length; ++pathSegment) {

				//for big ships, loop through the ship size
				for(int i=0; i<_activeShip.Size.Y; ++i) {
					for(int ii=0; ii<_activeShip.Size.X; ++ii) {
						// Footprint cells beyond the grid throw; the catch logs each one and the
						// remaining cells are still coloured.
						try {
							_grid[_path[pathSegment].X + ii, _path[pathSegment].Y + i].Color =  pathColor;
						}
						catch(System.Exception e) {
							Debug.LogError(string.Format("Exceptoin {0} accessing {1}, {2} ({3},{4}) [{5}]", e.Message, _path[pathSegment].X + ii,_path[pathSegment].Y + i, ii,i,_path[pathSegment]));
						}
					}
				}
			}
		}

		//ships
		if(_ships != null) {
			foreach(List<GameObject> ships in _ships) {
			
				//teams
				if(ships != null) {
					foreach(GameObject ship in ships) {
						ShipInfo si = ship.GetComponent<ShipInfo>();
					
						//for big ships, loop through the ship size
						for(int i=0; i<si.Size.X; ++i) {
							for(int ii=0; ii<si.Size.Y; ++ii) {
								// Grid x comes from world x and grid y from negated world z, so a
								// ship at world (5, 0, -7) covers cells starting at (5, 7).
								int x = i + (int)si.transform.position.x;
								int y = ii + (int)-si.transform.position.z;
								_grid[x, y].Ship = si;
								// The active ship shows red once Moved is set and green before
								// that; every other ship is teal.
								_grid[x, y].Color = si == _activeShip ? _activeShip.Moved ? GridSquareColor.Red : GridSquareColor.Green : GridSquareColor.Teal;
							
								//only active ship is pathfindable
								if(si != _activeShip) {
									// The active ship's own cells stay at 1, so the pathfinder
									// treats them as passable.
									pathFindingArray[x, y] = 0;
								}
							}
						}
					}
				}
			}
		}


		//hulks
		if(_hulks != null) {
			foreach(GameObject hulk in _hulks) {
				ShipInfo si = hulk.GetComponent<ShipInfo>();
				
				//for big ships, loop through the ship size
				for(int i=0; i<si.Size.X; ++i) {
					for(int ii=0; ii<si.Size.Y; ++ii) {
						int x = i + (int)si.transform.position.x;
						int y = ii + (int)-si.transform.position.z;
						_grid[x, y].Hulk = si;
						pathFindingArray[x, y] = 0;
					}
				}
			}
		}

		//missiles
		if(_missiles != null) {
			foreach(Missile m in _missiles) {
				// Missiles outside the grid are skipped rather than indexed.
				if(m.Position.X >= 0 && m.Position.X < size && m.Position.Y >= 0 && m.Position.Y < size) {
					_grid[m.Position.X, m.Position.Y].Color = GridSquareColor.Yellow;
				}
			}
		}

		//obstacles
		if(_obstacles != null) {
			foreach(Obstacle o in _obstacles) {

				for(int y=0; y<o.size; ++y) {
					for(int x=0; x<o.size; ++x) {
						// Obstacles are square, o.size cells per side, starting at o.location.
						_grid[o.location.X + x, o.location.Y + y].Obstacle = o;
						_grid[o.location.X + x, o.location.Y + y].Color = GridSquareColor.Yellow;
					}
				}
			}
		}

		//assign the color to each tile
		for(int y=0; y<size; ++y) {
			for(int x=0; x<size; ++x) {
				// SetColor swaps materials only when the colour differs from the tile's current
				// one.
				_grid[x, y].Tile.SetColor(_grid[x, y].Color);
			}
		}

		_refreshRequired = false;
		
	}
}
