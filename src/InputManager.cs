/*
 * Turns mouse or touch input into battle actions. Each Update, CalculateCommand folds the button
 * state into a gesture kept in _command (None, Press, StartDrag, Drag, Tap, DragReleased), and the
 * handler for the current _context then acts on it: selecting or dragging the active ship, panning
 * the camera or picking a missile target. Other code steers the context through IsPrompting,
 * CheckInput, SelectMissileTarget and EndTurn, while ship-selector events from PubSub move it in
 * and out of MoveSelector. OnGUI draws the sliding command panel and the pause menu, and turns
 * button presses into PubSub requests or BattleManager calls.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{

  public Vector3 mousePos;
  public Vector2 lastDragEnd;
  public GUISkin skin;
  public FullScreenFade fader;
  public ActiveShipDisplay activeShipDisplay;
  public Texture2D crosshairTexture;
  public GameObject confirmDialogPrefab;
  public AudioClip selectOptionSound, errorSound;
  public float lookAroundSpeed;
  /// <summary>
  /// Distance in pixels the pointer must travel from the press point before a Press turns into a
  /// StartDrag.
  /// </summary>
  public float StartDragThreshold;

  /// <summary>
  /// Gesture state carried over between frames; Position uses GUI-style coordinates, with y
  /// measured down from the top of the screen.
  /// </summary>
  private InputCommandData _command;
  /// <summary>
  /// While false, Update returns at once, so no gesture is tracked and no context handler runs;
  /// several GUI buttons also read it to enable themselves.
  /// </summary>
  private bool _checkInput;
  private InputContext _context;
  private CameraController _cameraController;
  private BattleManager _battleManager;
  private Rect _buttonPanelRegion;
  private SlidingUIPanel _panel;
  private ShipSelector _shipSelector;
  private ShipInfo _targetShip;
  private SpriteFactory _spriteFactory;
  private GameObject _crosshairSprite;
  /// <summary>
  /// Seconds spent in ChooseAction, readable through IdleTime; every path back to ChooseAction
  /// resets it, except EndTurn.
  /// </summary>
  private float _idleTime;

  private void Awake()
  {
    _cameraController = GameObject.Find("Main Camera").GetComponent<CameraController>();
    _battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
    _shipSelector = GameObject.Find("ShipSelector").GetComponent<ShipSelector>();
    _spriteFactory = GameObject.Find("SpriteFactory").GetComponent<SpriteFactory>();
    _panel = GetComponent<SlidingUIPanel>();
    _context = InputContext.ChooseAction;
    _checkInput = true;
    _command.Command = InputCommand.None;
  }

  public bool IsSelectingTarget
  {
    get { return _context == InputContext.ChooseTarget; }
  }

  public float IdleTime
  {
    get { return _idleTime; }
  }

  public bool IsPrompting
  {
    get { return _context == InputContext.GetTap; }

    set
    {
      Debug.Log("Call to IsPrompting : " + value);
      // Setting false returns to ChooseAction but leaves _checkInput as it is. Setting true enters
      // GetTap, stops Update's handling and hides the panel, so GetPlayerTap becomes the only way
      // input is read.
      if (!value)
      {
        _context = InputContext.ChooseAction;
        _idleTime = 0;
      }
      else
      {
        _context = InputContext.GetTap;
        _checkInput = false;
        _panel.Disappear();
      }
    }
  }

  public InputContext InputContext
  {
    get { return _context; }
  }

  /// <summary>
  /// Creates the crosshair sprite on entering ChooseTarget; HandleChooseTarget or EndTurn destroys
  /// it when targeting ends.
  /// </summary>
  public void SelectMissileTarget(ShipInfo target)
  {
    _context = InputContext.ChooseTarget;
    _targetShip = target;
    _crosshairSprite = _spriteFactory.CreateSprite(crosshairTexture, 1.5f, 1.5f);
    PositionCrosshair();
  }

  public void EndTurn()
  {
    Debug.Log("End turn : " + _context);
    _checkInput = false;
    // A missile target still being chosen is cancelled and its crosshair removed, so neither
    // carries over into the next turn.
    if (_context == InputContext.ChooseTarget)
    {
      _battleManager.CancelFireMissile();
      Destroy(_crosshairSprite);
    }

    HideInputButtons();
    _context = InputContext.ChooseAction;
  }

  public bool CheckInput
  {
    get { return _checkInput; }

    set
    {
      _checkInput = value;
      // The panel only reappears when input is turned back on in ChooseAction during a human
      // player's turn.
      if (value && _context == InputContext.ChooseAction && _battleManager.CurrentPlayerIsHuman)
      {
        _panel.Appear();
      }
    }
  }

  public void HideInputButtons()
  {
    _panel.Disappear();
  }

  /// <summary>
  /// Returns true if active human player has tapped somewhere on the screen
  /// </summary>
  public bool GetPlayerTap()
  {
    if (_context == InputContext.GetTap)
    {
      // GetMouseButtonUp is true only on the frame the button is released, so each tap is reported
      // once.
      return Input.GetMouseButtonUp(0);
    }

    return false;
  }

  private void Start()
  {
    _panel.Appear();
    Manager<PubSub>.Instance.Subscribe(GameEvent.OnShipSelectorEndChangeShip, gameObject);
    Manager<PubSub>.Instance.Subscribe(GameEvent.OnShipSelectorShipChanged, gameObject);
    Manager<PubSub>.Instance.Subscribe(GameEvent.OnShipSelectorStartChangeShip, gameObject);
  }

  private void OnDestroy()
  {
    // Unsubscribes only when the PubSub manager still exists.
    if (Manager<PubSub>.Exists)
    {
      Manager<PubSub>.Instance.Unsubscribe(gameObject);
    }
  }

  private void OnShipSelectorStartChangeShip()
  {
    // Only ChooseAction gives way to MoveSelector. Update has no case for MoveSelector, so
    // gestures are ignored until OnShipSelectorEndChangeShip restores ChooseAction.
    if (_context == InputContext.ChooseAction)
    {
      _context = InputContext.MoveSelector;
    }
  }

  private void OnShipSelectorShipChanged(object obj)
  {
    // While a target is being chosen, moving the selector retargets: the camera and crosshair
    // follow the newly selected ship.
    if (_context == InputContext.ChooseTarget)
    {
      _targetShip = obj as ShipInfo;
      _cameraController.LookAtTarget(_targetShip.gameObject);
      PositionCrosshair();
    }
  }

  private void OnShipSelectorEndChangeShip()
  {
    if (_context == InputContext.MoveSelector)
    {
      _context = InputContext.ChooseAction;
    }
  }

  private void Update()
  {
    if (!_checkInput)
    {
      return;
    }

    // The gesture is computed before the switch, so each handler sees this frame's command.
    // mousePos is stored after the handlers, so HandleDragShip works with the previous frame's
    // pointer position. GetTap, MoveSelector and Paused fall through to the default case.
    CalculateCommand();
    switch (_context)
    {
    case InputContext.ChooseAction: { HandleChooseAction(); break; }
    case InputContext.DragShip: { HandleDragShip(); break; }
    case InputContext.LookAround: { HandleLookAround(); break; }
    case InputContext.ChooseTarget: { HandleChooseTarget(); break; }
    default: break;
    }
    
    mousePos = Input.mousePosition;
  }


  private void OnGUI()
  {
    GUIEx.BeginScaling();
    GUI.skin = skin;
    // A lower depth draws this GUI above GUI drawn at a higher depth.
    GUI.depth = -2;
    if (_context == InputContext.Paused)
    {
      PauseMenu();
    }
    else
    {
      ShipInfo ship = _battleManager.ActiveShip;

      if (_panel.Visibility != SlidingPanelUIState.Invisible)
      {
        // While the active ship can undo a move, Undo takes the place of the Missile and Repair
        // buttons.
        if (ship != null && ship.CanUndoMovement)
        {
          if (GUI.Button(new Rect(_panel.UIPosition.x + 48, _panel.UIPosition.y, 80, 80), "Undo", skin.GetStyle("UndoButton")))
          {
            Manager<PubSub>.Instance.Publish(GameEvent.OnRequestUndoMovement, null);
          }
        }
        else
        {
          //missile button
          GUI.enabled = ship != null && !ship.Moved && _checkInput && ship.CanFireMissile;
          if (GUI.Button(new Rect(_panel.UIPosition.x, _panel.UIPosition.y, 80, 80), "Missile", skin.GetStyle("MissileButton")))
          {
            if (ship.CanFireMissile)
            {
              Manager<PubSub>.Instance.Publish(GameEvent.OnRequestLaunchMissile, null);
              Manager<AudioManager>.Instance.Play(selectOptionSound);
              _panel.Disappear();
            }
            else
            {
              if (ship.Missiles == 0)
              {
                _battleManager.DoTimedError("No missile available", 3.0f);
              }
              else if (ship.MissileCountdown > 0)
              {
                _battleManager.DoTimedError("Missile tube still reloading...", 3.0f);
              }

              Manager<AudioManager>.Instance.Play(errorSound);
            }
          }


          GUI.enabled = ship != null && !ship.Moved && ship.CanDoRepairs;
          if (GUI.Button(new Rect(_panel.UIPosition.x + 96, _panel.UIPosition.y, 80, 80), "Repair", skin.GetStyle("RepairButton")))
          {
            if (ship.CanDoRepairs)
            {
              Manager<PubSub>.Instance.Publish(GameEvent.OnRequestRepairs, null);
              Manager<AudioManager>.Instance.Play(selectOptionSound);
            }
            else
            {
              if (!ship.CanRepair)
              {
                _battleManager.DoTimedError("No repair capability", 3.0f);
              }
              else if (ship.LifePoints == ship.MaxLifePoints)
              {
                _battleManager.DoTimedError("Nothing to repair", 3.0f);
              }
              else if (ship.RepairCountdown > 0)
              {
                _battleManager.DoTimedError("Repair operations already underway", 3.0f);
              }
              Manager<AudioManager>.Instance.Play(errorSound);
            }
          }

        }

        GUI.enabled = _checkInput;
        // Once the context is Paused, the next OnGUI draws only PauseMenu, and Update runs no
        // handler.
        if (GUI.Button(new Rect(788, _panel.UIPosition.y, 80, 80), "Pause", skin.GetStyle("PauseButton")))
        {
          Manager<AudioManager>.Instance.Play(selectOptionSound);
          _battleManager.Pause();
          _context = InputContext.Paused;
        }

        GUI.enabled = _checkInput && _battleManager.CurrentPlayerIsHuman;
        // The end of the turn is carried out by whichever subscriber handles OnRequestEndTurn.
        if (GUI.Button(new Rect(884, _panel.UIPosition.y, 80, 80), "Done", skin.GetStyle("EndTurnButton")))
        {
          Manager<AudioManager>.Instance.Play(selectOptionSound);
          Manager<PubSub>.Instance.Publish(GameEvent.OnRequestEndTurn, null);
        }
      }
    }

    GUIEx.EndScaling();
  }


  private void PauseMenu()
  {
    // The dialog is polled on every GUI pass: Display draws it, and GUI.enabled = false disables
    // the pause buttons below while it is open. Yes turns input off before the battle is aborted,
    // and No just closes the dialog.
    if (ConfirmDialog.Instance != null)
    {
      ConfirmDialog.Instance.Display();
      GUI.enabled = false;
      if (ConfirmDialog.Instance.Result == ConfirmResult.No)
      {
        Manager<AudioManager>.Instance.Play(selectOptionSound);
        ConfirmDialog.Instance.End();
      }
      else if (ConfirmDialog.Instance.Result == ConfirmResult.Yes)
      {
        Manager<AudioManager>.Instance.Play(selectOptionSound);
        ConfirmDialog.Instance.End();
        CheckInput = false;
        _battleManager.AbortBattle();
      }
    }

    // Resume returns to ChooseAction but does not change _checkInput.
    if (GUI.Button(new Rect(352, 200, 320, 80), "Resume"))
    {
      Manager<AudioManager>.Instance.Play(selectOptionSound);
      _context = InputContext.ChooseAction;
      _battleManager.Resume();
      _idleTime = 0.0f;
    }

    if (GUI.Button(new Rect(352, 300, 320, 80), "Abort Battle"))
    {
      Manager<AudioManager>.Instance.Play(selectOptionSound);
      ConfirmDialog.Show(confirmDialogPrefab,
                         "Confirm",
                         "Do you want to abort this battle?");
    }

    // The hint reset is only offered once the tutorial is done; it restarts the TutorialSystem on
    // the object named "Tutorial".
    if (Manager<GlobalData>.Instance.TutorialDone)
    {
      if (GUI.Button(new Rect(352, 400, 320, 80), "Reset Hints"))
      {
        Manager<AudioManager>.Instance.Play(selectOptionSound);
        GameObject go = GameObject.Find("Tutorial");
        TutorialSystem ts = go.GetComponent<TutorialSystem>();
        ts.Restart();
      }
    }
  }

  /// <summary>
  /// Example with StartDragThreshold 10: a press at (100,200) stays a Press at (106,208), where the
  /// distance is exactly 10. At (109,212) the distance is 15, so the gesture becomes StartDrag with
  /// delta (9,12) and then Drag on the following frames. On release, Press becomes Tap and Drag or
  /// StartDrag becomes DragReleased. The next released frame then sets None, so Tap and
  /// DragReleased last a single frame each.
  /// </summary>
  private void CalculateCommand()
  {
    bool mouseDown = Input.GetMouseButton(0);
    // Flips y so the origin is at the top-left, matching GUI Rects.
    Vector2 scaledMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
    if (mouseDown)
    {
      if (_command.Command == InputCommand.None)
      {
        // While the panel is visible, a press in the top 80 pixels leaves the command at None, so
        // clicking a button does not also start a gesture.
        bool inCmdBar = _panel.Visibility == SlidingPanelUIState.Visible && scaledMousePos.y < 80;
        if (!inCmdBar)
        {
          _command.Command = InputCommand.Press;
          _command.Position = scaledMousePos;
          _command.PositionDelta = Vector2.zero;
          // A new press stops any camera pan that is still running.
          _cameraController.StopPan();
        }
      }
      else if (_command.Command == InputCommand.Drag || _command.Command == InputCommand.StartDrag)
      {
        _command.Command = InputCommand.Drag;
        _command.PositionDelta = scaledMousePos - _command.Position;
        _command.Position = scaledMousePos;
      }
      else if (_command.Command == InputCommand.Press)
      {
        Vector2 delta = scaledMousePos - _command.Position;
        if (delta.magnitude > StartDragThreshold)
        {
          _command.Command = InputCommand.StartDrag;
          _command.Position = scaledMousePos;
          _command.PositionDelta = delta;
        }
      }
    }
    else
    {
      //mouse up
      if (_command.Command == InputCommand.Press)
      {
        _command.Command = InputCommand.Tap;
        _command.Position = scaledMousePos;
        _command.PositionDelta = Vector2.zero;
      }
      else if (_command.Command == InputCommand.Drag || _command.Command == InputCommand.StartDrag)
      {
        _command.Command = InputCommand.DragReleased;
        _command.PositionDelta = scaledMousePos - _command.Position;
        _command.Position = scaledMousePos;
      }
      else
      {
        _command.Command = InputCommand.None;
        _command.Position = scaledMousePos;
      }
    }
  }

  private ShipInfo GetShipAt(Vector2 pos)
  {
    //translate the passed in mouse position into screen position for raycast
    Vector3 screenPos = new Vector3(pos.x, Screen.height - pos.y, 0);

    Ray ray = Camera.main.ScreenPointToRay(screenPos);
    RaycastHit raycastHit;
    if (Physics.Raycast(ray, out raycastHit))
    {
      GameObject container = raycastHit.collider.gameObject;
      return container.GetComponent<ShipInfo>();
    }
    return null;
  }

  private void HandleChooseAction()
  {
    _idleTime += Time.deltaTime;

    // The panel strip is laid out in the 1024-wide GUI space and scaled to the screen; while the
    // gesture position lies inside it, nothing is handled.
    _buttonPanelRegion = RectUtils.ScaleToScreen(new Rect(0, _panel.UIPosition.y, 1024.0f, 80));
    if (_buttonPanelRegion.Contains(_command.Position))
    {
      return;
    }

    if (_command.Command == InputCommand.Press)
    {
      ShipInfo ship = GetShipAt(_command.Position);

      // A press on a living, manually controlled ship of the current team that is not already
      // active makes it the active ship.
      if (ship != null && ship.Team == _battleManager.CurrentTeamIndex &&
          !ship.IsOnAutopilot && ship != _battleManager.ActiveShip && ship.IsAlive)
      {
        _battleManager.SetActiveShip(ship.gameObject, false);
      }
    }
    else if (_command.Command == InputCommand.StartDrag)
    {
      // StartDrag's Position is where the pointer was when the threshold was passed, not the
      // original press point.
      ShipInfo ship = GetShipAt(_command.Position);

      if (ship != null)
      {
        // A drag that starts on the active, unmoved, manually controlled ship moves it; one that
        // starts on empty space pans the camera; one that starts on any other ship does nothing.
        if (ship == _battleManager.ActiveShip && !ship.IsOnAutopilot && !ship.Moved)
        {
          _context = InputContext.DragShip;
          lastDragEnd = Vector2.zero;
          // Input.mousePosition is already in screen coordinates, so it goes straight to the
          // raycast without a y flip.
          Vector2 gridPos = DetermineGridLocation(Input.mousePosition);

          //the drag starts at the position of the ship (ASSUMPTION: ship targeting a grid square)
          Manager<PubSub>.Instance.Publish(GameEvent.OnDragStart, gridPos);
          _panel.Disappear();
        }
      }
      else
      {
        _context = InputContext.LookAround;
      }
    }
  }

  private void HandleDragShip()
  {
    // Reads the button directly rather than through _command. The grid location is (-1,-1) when
    // the pointer is off the grid; release publishes OnDragEnd, and while the button is held only
    // a changed square is published.
    Vector2 endPos = DetermineGridLocation(mousePos);
    if (!Input.GetMouseButton(0))
    {
      //mouse button has come up
      _context = InputContext.ChooseAction;
      _idleTime = 0.0f;
      Manager<PubSub>.Instance.Publish(GameEvent.OnDragEnd, endPos);
    }
    else
    {
      if (endPos != lastDragEnd)
      {
        //ship still being dragged, but destination has change - notify the system
        Manager<PubSub>.Instance.Publish(GameEvent.OnDragShipDestinationChanged, endPos);
        lastDragEnd = endPos;
        if (_panel.Visibility == SlidingPanelUIState.Visible)
        {
          _panel.Disappear();
        }
      }
    }
  }

  private void HandleLookAround()
  {
    if (_command.Command == InputCommand.DragReleased)
    {
      _context = InputContext.ChooseAction;
      _idleTime = 0.0f;
      _panel.Appear();
    }
    else
    {
      // Scales the frame's pointer movement into a pan step of at most unit length; with
      // lookAroundSpeed 20, a 10 px move gives 0.5, and a 30 px move gives 1.5, which is
      // normalized to 1.
      Vector2 delta = _command.PositionDelta / lookAroundSpeed;
      if (delta.magnitude > 1.0f)
      {
        delta.Normalize();
      }

      _cameraController.Pan(delta);
    }
  }

  private void HandleChooseTarget()
  {
    // Dragging pans the camera while a target is chosen. A tap on empty space aborts the launch, a
    // first tap on an enemy aims at it, a second tap on the same enemy fires, and a tap on a ship
    // of the current team is ignored.
    if (_command.Command == InputCommand.Drag)
    {
      Vector2 delta = _command.PositionDelta / lookAroundSpeed;
      if (delta.magnitude > 1.0f)
      {
        delta.Normalize();
      }

      _cameraController.Pan(delta);
    }

    if (_command.Command == InputCommand.Tap)
    {
      ShipInfo ship = GetShipAt(_command.Position);
      if (ship == null)
      {
        _context = InputContext.ChooseAction;
        _idleTime = 0.0f;
        _battleManager.CancelFireMissile();
        _panel.Appear();
        Destroy(_crosshairSprite);
        _battleManager.DoTimedMsg("Missile launch aborted", 2.0f);
      }
      else if (ship.Team != _battleManager.CurrentTeamIndex)
      {
        //only select enemy
        if (_targetShip != ship)
        {
          //change target
          _shipSelector.ChangeActiveShip(ship);
          _cameraController.LookAtTarget(ship.gameObject);
          _targetShip = ship;
          PositionCrosshair();
        }
        else
        {
          //second tap on target, select it
          Debug.Log("FIRE FIRE FIRE!!!");
          _context = InputContext.ChooseAction;
          _idleTime = 0.0f;

          _battleManager.MissileTargetSelected();
          Manager<AudioManager>.Instance.Play(selectOptionSound);
          _panel.Appear();
          Destroy(_crosshairSprite);
        }
      }
    }
  }

  private Vector2 DetermineGridLocation(Vector3 mousePos)
  {
    Ray ray = Camera.main.ScreenPointToRay(mousePos);
    // Looks up to 50 units along the ray and returns the coordinates of the first hit carrying a
    // GridSquare, in the order RaycastAll returns the hits.
    RaycastHit[] hits = Physics.RaycastAll(ray, 50.0f);

    foreach (RaycastHit h in hits)
    {
      GameObject container = h.collider.gameObject;
      GridSquare gridSquare = container.GetComponent<GridSquare>();
      if (gridSquare != null)
      {
        return new Vector2(gridSquare.X, gridSquare.Y);
      }
    }

    return new Vector2(-1, -1);
  }

  private void PositionCrosshair()
  {
    if (_targetShip == null)
    {
      return;
    }

    // Grid X maps to world x, grid Y maps to negative world z, and the sprite sits at height 2; a
    // ship at (3,4) of size (2,2) puts it at (3.325, 2, -4.325).
    Vector3 crosshairPos = new Vector3(_targetShip.Position.X + _targetShip.Size.X / 2.0f - 0.675f,
                                       2, -(_targetShip.Position.Y + _targetShip.Size.Y / 2.0f - 0.675f));
    _crosshairSprite.transform.position = crosshairPos;
  }

}
