/*
 * Moves the main camera in two modes, chosen in Update by _mode. Overhead mode slerps toward a
 * scroll destination, applies a decaying pan, keeps the camera inside map limits, looks straight
 * down and eases the orthographic size toward a target. Combat mode swoops down over a focus tile,
 * orbits it and can cut briefly to another target. The public methods only set fields, and Update
 * applies them on the next frames. UseCombatMode starts a timer rising; UseOverheadMode makes
 * DoCombatCamera run it back to zero, switch the mode back and restore the saved overhead
 * position.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    
	public float movementRate;
    /// <summary>
    /// Height above the ground in overhead mode, and the distance from the focus point in combat
    /// mode.
    /// </summary>
    private float CameraDistance = 10;
	
	private CameraMode _mode;
	
	private Vector3 _pos;
	private Vector3 _start;
    private Vector3 _dest;
    private float _zoomSpeed;
	/// <summary>
	/// Scroll progress from 0 to 1 between _start and _dest. It grows by deltaTime / movementRate,
	/// so movementRate is the scroll time in seconds.
	/// </summary>
	private float _t;
    private bool _moving;
    private bool _zooming;
    private float _cameraTargetSize;
    private float _shake;
	
	private Vector3 _combatTarget;
	/// <summary>
	/// 0 means overhead and 1 means fully in combat. _combatTimerDelta is +1 while entering and -1
	/// while leaving, and it is doubled per second, so each swoop takes half a second.
	/// </summary>
	private float _combatTimer;
	private float _combatTimerDelta;
	private Vector3 _preCombatPosition;
	
	private float _combatViewAngle;
	private float _combatViewAngleDirection;
	
	/// <summary>
	/// Seconds left in a cut. While it is positive the camera looks at _combatCutTarget, the orbit
	/// pauses and the size is _combatCutZoomLevel.
	/// </summary>
	private float _combatCutDuration;
	private Vector3 _combatCutTarget;
	private float _combatCutZoomLevel;
	
	/// <summary>
	/// Offset applied once per frame. It shrinks each frame and is not scaled by deltaTime.
	/// </summary>
	private Vector2 _panVelocity;

    void Awake()
    {
        _pos = new Vector3(0, CameraDistance, 0);
        Camera.main.transform.position = _pos;
        _moving = false;
        _mode = CameraMode.Overhead;
        _cameraTargetSize = 10;
    }

    /// <summary>
    /// Only scroll and zoom animations count here; panning and combat movement do not.
    /// </summary>
    public bool Scrolling
    {
        get
        {
            if (_moving) return true;
            if (_zooming) return true;
            return false;
        }
    }

    public Vector3 Position { get { return Camera.main.transform.position; } }

	public void UseCombatMode(Point focusPoint)
	{
		_mode = CameraMode.Combat;
		// Aims at the tile centre, with grid Y mapped to negative world Z: Point(3,4) gives (3.5,
		// 0, -4.5).
		_combatTarget = new Vector3(focusPoint.X + 0.5f, 0, -(focusPoint.Y + 0.5f));
		_combatTimer = 0;
		_combatTimerDelta = 1;
		_preCombatPosition = Camera.main.transform.position;
		_panVelocity = Vector2.zero;
		
		// Reset angle for viewing the action
		_combatViewAngle = 45;
		// The integer Range excludes its maximum, so the values run 0 to 9 and each direction has
		// an even chance.
		_combatViewAngleDirection = (Random.Range(0, 10) < 5) ? 1 : -1;
	}
	
	public void CutToCombatTarget(Vector3 target, float duration, float zoomLevel)
	{
		// Cuts are ignored until the camera has fully swooped in, with the timer at 1.
		if (_mode != CameraMode.Combat || _combatTimer < 1) return;
		
		_combatCutTarget = target;
		_combatCutDuration = duration;
		_combatCutZoomLevel = zoomLevel;
	}
	
	public void UseOverheadMode()
	{
		// The mode is left as Combat here; DoCombatCamera switches to Overhead once the falling
		// timer passes 0.
		_combatTimerDelta = -1;
		_combatCutDuration = 0;
		
        _shake = 0;
        _zooming = true;
        _zoomSpeed = 5;
        _cameraTargetSize = 10;
        // Outside combat this starts from size 8 so the zoom back out to 10 runs visibly; during
        // the swoop back DoCombatCamera sets the size itself.
        camera.orthographicSize = 8;
	}
	
	public void LookAtPoint(Vector3 pos)
	{
		// Jumps at once with no animation and cancels any scroll or pan.
		_pos = pos;
		_pos.y = CameraDistance;
		_panVelocity = Vector2.zero;
        _moving = false;
	}
	
	public void LookAtTarget(GameObject gameObject)
	{
	    _start = Camera.main.transform.position;
	    _dest = DetermineDest(gameObject);
	    _t = 0;
        _moving = true;
	}

    public void ZoomIn()
    {
        _cameraTargetSize = 5;
        _zooming = true;
        _zoomSpeed = 5;
    }

    public void ZoomOut()
    {
        _cameraTargetSize = 10;
        _zooming = true;
        _zoomSpeed = 5;
    }

    /// <summary>
    /// From size 10 at 0.5 per second, reaching 50 takes 80 seconds.
    /// </summary>
    public void PostGameCamera()
    {
        _cameraTargetSize = 50;
        _zooming = true;
        _zoomSpeed = 0.5f;
    }

    public void Shake(float duration)
    {
        // Durations of zero or less are ignored, so this cannot end a shake early. A positive
        // value replaces the time left.
        if (duration > 0)
        {
            _shake = duration;
        }
    }

	public void ScrollTo(Point p)
	{
		_start = Camera.main.transform.position;
        _dest.x = p.X;
        _dest.y = CameraDistance;
        _dest.z = -p.Y;
        _t = 0;
        _moving = true;
        _panVelocity = Vector2.zero;
	}

    public Vector2 GetGridPosition
    {
        get {
            // Uses this object's transform, not Camera.main. It is the inverse of the
            // grid-to-world mapping in ScrollTo.
            return new Vector2(transform.position.x, -transform.position.z);
        }
    }
	
	public void Pan(Vector2 panAmount)
	{
		// Update subtracts x from world X and adds y to world Z, so a positive y moves toward
		// smaller grid Y.
		_panVelocity = panAmount;
	}

	public void StopPan()
	{
		_panVelocity = Vector2.zero;
	}

	void Update ()
    {
        // Need to specifically request the main camera just in case we're rendering to textures.
        if (Camera.main == null) return;

		Vector3 temp = Vector3.zero;
		
		switch (_mode)
		{
		case CameraMode.Overhead:
			if (_moving) {
				_t += Time.deltaTime / movementRate;
				
				// Past 1 the camera snaps exactly to _dest and the scroll ends.
				if (_t > 1) {
					temp = _dest;
					_moving = false;
				} else {
					temp = Vector3.Slerp(_start, _dest, _t);
				}
				
                // The height is forced back because DetermineDest raises the target and Slerp also
                // changes the vector length.
                temp.y = CameraDistance;

                _pos = temp;
            }
			
			if (_panVelocity.sqrMagnitude > 0) {
                _pos.x -= _panVelocity.x;
                _pos.z += _panVelocity.y;
                
				// Starting from a pan of 1, the velocity drops below 0.01 after 44 frames (0.9^44
				// is about 0.0097) and is then zeroed.
				_panVelocity *= 0.9f;
				if (_panVelocity.magnitude < 0.01f) _panVelocity = Vector2.zero;
			}
			
			// The limits are applied after both scroll and pan, so neither can leave the area.
			ContainCamera();
			
			temp = _pos;
			
			Camera.main.transform.position = temp;
            temp.y = 0;
            Camera.main.transform.LookAt(temp);

            // Example: a size of 8 moving toward 10 at speed 5 takes 0.4 s. An overshoot is
            // clamped and ends the zoom.
            if (_zooming)
            {
                float os = camera.orthographicSize;
                if (os < _cameraTargetSize)
                {
                    os += Time.deltaTime * _zoomSpeed;
                    if (os > _cameraTargetSize)
                    {
                        os = _cameraTargetSize;
                        _zooming = false;
                    }
                }
                else if (os > _cameraTargetSize)
                {
                    os -= Time.deltaTime * _zoomSpeed;
                    if (os < _cameraTargetSize)
                    {
                        os = _cameraTargetSize;
                        _zooming = false;
                    }
                }
                else
                {
                    _zooming = false;
                }

                camera.orthographicSize = os;
            }
			break;
		case CameraMode.Combat:
			DoCombatCamera();
			break;
		}
	}

    void ContainCamera()
    {
        // An axis beyond its limit is pulled back inside it, for example x = -10.2 becomes -9.5,
        // and z = -75 becomes -73.5.
        if (_pos.x < -10)
        {
            _pos.x = -9.5f;
        }

        if (_pos.x > 74)
        {
            _pos.x = 73.5f;
        }

        if (_pos.z > 10)
        {
            _pos.z = 9.5f;
        }

        if (_pos.z < -74.5)
        {
            _pos.z = -73.5f;
        }
    }

	void DoCombatCamera()
	{
		_combatTimer += Time.deltaTime * 2 * _combatTimerDelta;
		
		if (_combatTimer > 1)
		{
			_combatTimer = 1;
		}
		else if (_combatTimer < 0)
		{
			// The rest of this call still runs; with the timer at 0 it restores the pre-combat
			// view below.
			_mode = CameraMode.Overhead;
			_combatTimer = 0;
		}

		float sin, cos;
		Vector3 temp;
		if (_combatTimer < 1) // We're zooming into/out of combat
		{
			// At timer 0 the direction is (0,1,0), straight above the target. It tilts by up to
			// 0.78 radians as the timer nears 1.
			sin = Mathf.Sin(_combatTimer * 0.78f);
			cos = Mathf.Cos(_combatTimer * 0.78f);
			temp = new Vector3(-sin, cos, -sin);
		}
		else // We're combating, so let's rotate around, slowly
		{
			if (_combatCutDuration > 0)
			{
				_combatCutDuration -= Time.deltaTime;
			}
			else
			{
				// The orbit turns at 10 degrees per second and is paused during a cut.
				_combatViewAngle += Time.deltaTime * 10 * _combatViewAngleDirection;
			}
			
			float angle = (0.017453292f * _combatViewAngle);
			
			sin = Mathf.Sin(angle);
			cos = Mathf.Cos(angle);
			temp = new Vector3(-sin, Mathf.Cos(0.78f), -cos);
		}
		
		temp.Normalize();
		temp *= CameraDistance;
		camera.transform.position = _combatTarget + temp;
		
		if (_shake > 0)
		{
			_shake -= Time.deltaTime;
			temp = Vector3.zero;
			
			if (_shake < 0)
			{
				_shake = 0;
			}
			else
			{
				temp.x = Random.Range(-1f, 1f);
				temp.y = Random.Range(-1f, 1f);
				temp.z = Random.Range(-1f, 1f);
				temp.Normalize();
				
				// The jitter is at most 0.1 and fades out over the last 0.2 s: a shake of 0.1
				// gives 0.05.
				temp *= Mathf.Clamp(_shake / 2.0f, 0, 0.1f);
			}
			
			if (_combatCutDuration > 0)
			{
				camera.transform.LookAt(_combatCutTarget + temp);
			}
			else
			{
				camera.transform.LookAt(_combatTarget + temp);
			}
		}
		else
		{
			if (_combatCutDuration > 0)
			{
				camera.transform.LookAt(_combatCutTarget);
			}
			else
			{
				camera.transform.LookAt(_combatTarget);
			}
		}
				
		Vector3 euler = camera.transform.localRotation.eulerAngles;
		if (_combatTimer != 0)
		{
			// The roll goes from 45 degrees at timer 0 to 0 at timer 1.
			euler.z = Mathf.Lerp(45, 0, _combatTimer);
			camera.transform.localRotation = Quaternion.Euler(euler);
		}
		else
		{
			Camera.main.transform.position = _preCombatPosition;
			_preCombatPosition.y = 0;
			Camera.main.transform.LookAt(_preCombatPosition);
		}
		
		if (_combatCutDuration > 0)
		{
			camera.orthographicSize = _combatCutZoomLevel;
		}
		else
		{
			// The size eases from 10 overhead down to 6 when fully in combat.
			camera.orthographicSize = Mathf.Lerp(10, 6, _combatTimer);
		}
	}
	
    private Vector3 DetermineDest(GameObject go)
    {
        Vector3 p = Vector3.zero;
        // Aims at the bounds centre of the first MeshRenderer in the children, or the transform
        // position if there is none.
        MeshRenderer mr = go.GetComponentInChildren<MeshRenderer>();
        if (mr != null)
        {
            p = mr.bounds.center;
        } else {
			p = go.transform.position;
        }
		
		p.y += CameraDistance;
        return p;
    } 
}
