using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side's strike-group grid on the setup screen. Positions passed in are screen pixels with y
/// down; origin and drawing are in the 1024x768 GUI space. Ship areas are in cells.
/// </summary>
public class ConfigGrid
{
	public const int WIDTH = 10;
	public const int HEIGHT = 20;
	public const int SQUARE_SIZE = 24;

	public Texture2D gridSquareTexture;
	public Vector2 origin;
	public Vector2[] shipSize;
	public List<ShipType> shipType;
	public bool Active;

	private List<ConfiguredShip> _ships = new List<ConfiguredShip>();
	private ConfiguredShip _dragShip;
	private Vector2 _grabOffset;
	private Vector2 _pointer;
	private ConfiguredShip _randomShip;

	public List<ConfiguredShip> Ships { get { return _ships; } }

	/// <summary>
	/// Starts dragging a new ship from the palette, held by its middle.
	/// </summary>
	public bool StartDrag(int paletteIndex, Texture2D sprite)
	{
		_dragShip = NewShip(paletteIndex, sprite);
		_grabOffset = new Vector2((int)(_dragShip.area.width / 2), (int)(_dragShip.area.height / 2));
		return true;
	}

	/// <summary>
	/// Picks up the deployed ship under the pointer, held where it was grabbed.
	/// </summary>
	public bool StartDrag(Vector3 guiPos, ref ConfiguredShip pickedUp, ref int paletteIndex)
	{
		Vector2 cell = Cell(guiPos);
		foreach (ConfiguredShip ship in _ships)
		{
			if (ship.area.Contains(cell))
			{
				_ships.Remove(ship);
				_dragShip = ship;
				_grabOffset = new Vector2(cell.x - ship.area.x, cell.y - ship.area.y);
				pickedUp = ship;
				paletteIndex = shipType.IndexOf(ship.shipType);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Drops the dragged ship; true when it lands on free cells of the grid, else it is gone.
	/// </summary>
	public bool EndDrag(Vector3 guiPos)
	{
		ConfiguredShip ship = _dragShip;
		_dragShip = null;
		if (ship == null)
		{
			return false;
		}
		Vector2 cell = Cell(guiPos) - _grabOffset;
		ship.area.x = cell.x;
		ship.area.y = cell.y;
		if (!Fits(ship.area))
		{
			return false;
		}
		_ships.Add(ship);
		return true;
	}

	/// <summary>
	/// Tracks the pointer and returns the cell under it.
	/// </summary>
	public Vector2 Update(Vector3 guiPos)
	{
		_pointer = new Vector2(guiPos.x * 1024 / Screen.width, guiPos.y * 768 / Screen.height);
		return Cell(guiPos);
	}

	public void Draw()
	{
		GUI.color = Active ? Color.white : Color.gray;
		for (int y = 0; y < HEIGHT; y++)
		{
			for (int x = 0; x < WIDTH; x++)
			{
				GUI.DrawTexture(new Rect(origin.x + x * SQUARE_SIZE, origin.y + y * SQUARE_SIZE, SQUARE_SIZE, SQUARE_SIZE), gridSquareTexture);
			}
		}
		GUI.color = Color.white;

		foreach (ConfiguredShip ship in _ships)
		{
			GUI.DrawTexture(new Rect(origin.x + ship.area.x * SQUARE_SIZE, origin.y + ship.area.y * SQUARE_SIZE,
			                         ship.area.width * SQUARE_SIZE, ship.area.height * SQUARE_SIZE), ship.sprite);
		}

		if (_dragShip != null)
		{
			GUI.DrawTexture(new Rect(_pointer.x - (_grabOffset.x + 0.5f) * SQUARE_SIZE, _pointer.y - (_grabOffset.y + 0.5f) * SQUARE_SIZE,
			                         _dragShip.area.width * SQUARE_SIZE, _dragShip.area.height * SQUARE_SIZE), _dragShip.sprite);
		}
	}

	/// <summary>
	/// Picks a random ship and a free place for it, kept until ConfirmRandomShip; -1 when it
	/// doesn't fit anywhere.
	/// </summary>
	public int ChooseRandomShip(Texture2D[] sprites)
	{
		int index = Random.Range(0, shipType.Count);
		ConfiguredShip ship = NewShip(index, sprites[index]);

		List<Vector2> free = new List<Vector2>();
		for (int y = 0; y < HEIGHT; y++)
		{
			for (int x = 0; x < WIDTH; x++)
			{
				ship.area.x = x;
				ship.area.y = y;
				if (Fits(ship.area))
				{
					free.Add(new Vector2(x, y));
				}
			}
		}
		if (free.Count == 0)
		{
			return -1;
		}

		Vector2 place = free[Random.Range(0, free.Count)];
		ship.area.x = place.x;
		ship.area.y = place.y;
		_randomShip = ship;
		return index;
	}

	public void ConfirmRandomShip()
	{
		_ships.Add(_randomShip);
		_randomShip = null;
	}

	private ConfiguredShip NewShip(int paletteIndex, Texture2D sprite)
	{
		ConfiguredShip ship = new ConfiguredShip();
		ship.shipType = shipType[paletteIndex];
		ship.area = new Rect(0, 0, shipSize[paletteIndex].x, shipSize[paletteIndex].y);
		ship.sprite = sprite;
		return ship;
	}

	private Vector2 Cell(Vector3 guiPos)
	{
		Rect grid = RectUtils.ScaleToScreen(new Rect(origin.x, origin.y, WIDTH * SQUARE_SIZE, HEIGHT * SQUARE_SIZE));
		return new Vector2(Mathf.Floor((guiPos.x - grid.x) * WIDTH / grid.width), Mathf.Floor((guiPos.y - grid.y) * HEIGHT / grid.height));
	}

	private bool Fits(Rect area)
	{
		if (area.x < 0 || area.y < 0 || area.xMax > WIDTH || area.yMax > HEIGHT)
		{
			return false;
		}
		foreach (ConfiguredShip ship in _ships)
		{
			if (area.x < ship.area.xMax && ship.area.x < area.xMax && area.y < ship.area.yMax && ship.area.y < area.yMax)
			{
				return false;
			}
		}
		return true;
	}
}
