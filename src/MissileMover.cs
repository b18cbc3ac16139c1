using UnityEngine;

/// <summary>
/// Flies a missile one square a step toward its target's centre, turning aside now and then, and
/// straight on once the target is dead. Without a transform it only simulates the flight.
/// </summary>
public class MissileMover
{
	// The eight headings, clockwise from grid up (world +z).
	private static readonly int[] _stepX = { 0, 1, 1, 1, 0, -1, -1, -1 };
	private static readonly int[] _stepY = { -1, -1, 0, 1, 1, 1, 0, -1 };

	private Point _position;
	private int _direction;

	public Point Position
	{
		get { return _position; }
		set { _position = value; }
	}

	public void Move(bool targetAlive, Point targetCentre, Transform t)
	{
		if (targetAlive && targetCentre != _position)
		{
			Vector2 toTarget = (targetCentre - _position).ToVector2();
			toTarget.Normalize();
			_direction = Heading(Mathf.RoundToInt(toTarget.x), Mathf.RoundToInt(toTarget.y));

			// one step in four veers off by one heading
			if (Random.Range(0, 4) == 0)
			{
				_direction = (_direction + (Random.Range(0, 2) == 0 ? 1 : 7)) % 8;
			}
		}

		_position.X += _stepX[_direction];
		_position.Y += _stepY[_direction];

		if (t != null)
		{
			t.position = new Vector3(_position.X + 0.5f, 0.5f, -(_position.Y + 0.5f));
			t.rotation = Quaternion.Euler(0, _direction * 45f, 0);
		}
	}

	private static int Heading(int x, int y)
	{
		for (int i = 0; i < 8; i++)
		{
			if (_stepX[i] == x && _stepY[i] == y)
			{
				return i;
			}
		}
		return 0;
	}
}
