/*
 * Runs the two-step strike-group setup screen, where the human team and then the nautilid team
 * spend a points budget dragging ships from a four-slot palette onto a ConfigGrid. Start points
 * the shared "active" fields at the human arrays and grid, and NextTeam later swaps them to the
 * nautilid set, so Update, OnGUI and the AI placer always act on whichever team _configuringTeam
 * names. Update handles drag-and-drop and charges or refunds points. OnGUI draws both teams and
 * routes the Ready confirmation into NextTeam. After both teams are stored in
 * GlobalData.ShipConfig, a camera fade loads the battle scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigStrikeGroup : MonoBehaviour
{
    public Texture2D backgroundTexture;
    public Texture2D gridSquareTexture;
    /// <summary>
    /// Palette arrays are parallel and indexed by palette slot: entry i of the sprites, positions,
    /// types and stats must describe the same ship, and the draw methods read four slots from each.
    /// </summary>
    public Texture2D[] _humanShipSprites;
    public Texture2D[] _nautilidShipSprites;
    public Rect[] _humanShipPos;
    public Rect[] _nautilidShipPos;
    public Vector2[] _humanShipSize;
    public Vector2[] _nautilidShipSize;
    public List<ShipType> humanShipType;
    public List<ShipType> nautilidShipType;
    public GameObject cameraFadePrefab;
    public GameObject confirmPrefab;
    public AudioClip blipSound;
    public AudioClip deploySound;
    public AudioClip errorSound;
    public ScanlineEffect scanlineEffect;
    /// <summary>
    /// Points the active team can still spend; lifting a placed ship refunds its cost, and dropping
    /// a ship onto the grid charges it.
    /// </summary>
    private int _pointsRemaining;
    /// <summary>
    /// 0 while the human team configures, 1 for the nautilids, and 2 once both are stored, which
    /// triggers the fade to battle.
    /// </summary>
    private int _configuringTeam;
    private float _errorSoundTimeout;
    private ConfigGrid _humanGrid;
    private ConfigGrid _nautilidGrid;
    /// <summary>
    /// Last type picked up from the palette or grid, which selects the stats panel to show; the
    /// value -1 matches no list entry, so IndexOf returns -1 and no panel is drawn.
    /// </summary>
    private ShipType _lastShipTypeDragged;

    private bool _dragging;
    /// <summary>
    /// Palette slot of the ship being dragged, set for both new and picked-up ships, so the drop
    /// step can charge the right cost.
    /// </summary>
    private int _draggingShipTypeIndex;
    private ShipType _draggingShipType;
    private Vector2 _dragGridPosition;

    private ShipConfigInfo _configTeam;

    /// <summary>
    /// The active fields alias one team's lists, arrays and grid, so the drag code needs no
    /// per-team branches; NextTeam repoints them all together.
    /// </summary>
    private List<ShipType> _activeShipType;
    private Rect[] _activeShipPalette;
    private ConfigGrid _activeGrid;
    private Texture2D[] _activeShipSprites;

    public GUISkin skin;
    public Vector2 humanGridOrigin;
    public Vector2 nautilidGridOrigin;

    /// <summary>
    /// Set once the fade to another scene has begun; it stops the AI placer and hides the Ready
    /// button.
    /// </summary>
    private bool _ready;
    /// <summary>
    /// Overwritten in Start from _battlepoints, so 100 applies only until then.
    /// </summary>
    private int configPoints = 100;

    // These stats are mainly used for display purposes
    private ConfigShipInfo[] _humanShipStats =
    {
        new ConfigShipInfo(ShipFactory.Cost(ShipType.HumanFigher), 8, 50, 50 ,"Fighter"),
        new ConfigShipInfo(ShipFactory.Cost(ShipType.HumanHeavyFighter), 10, 55, 55 ,"Bomber"),
        new ConfigShipInfo(ShipFactory.Cost(ShipType.HumanCorvette), 25, 60, 60, "Corvette"),
        new ConfigShipInfo(ShipFactory.Cost(ShipType.HumanDestroyer), 30, 65, 65 ,"Destroyer")
    };

    private ConfigShipInfo[] _nautilidShipStats =
    {
        new ConfigShipInfo(ShipFactory.Cost(ShipType.NautilidFighter), 8, 45, 45, "Krill"),
        new ConfigShipInfo(ShipFactory.Cost(ShipType.NautilidBomber), 10, 51, 51 ,"Sentinel"),
        new ConfigShipInfo(ShipFactory.Cost(ShipType.NautilidGunship), 10, 57, 57 ,"Guardian"),
        new ConfigShipInfo(ShipFactory.Cost(ShipType.NautilidWarrior), 10, 62, 62 ,"Warrior")
    };

    private ConfigShipInfo[] _activeShipStats;

    /// <summary>
    /// Indexed by GlobalData.BattleSizeIndex and DifficultyIndex respectively, so both indexes must
    /// be 0 to 2; an index of 2 gives a 150-point budget.
    /// </summary>
    private int[] _battlepoints = { 75, 100, 150 };
    private float[] _difficultyAdjustment = { 0.8f, 1.0f, 1.25f };

    /// <summary>
    /// Stats shown in the side panel while a ship type is selected; Cost comes from ShipFactory and
    /// is also what the points budget charges.
    /// </summary>
    private struct ConfigShipInfo
    {
        public int Cost, MaxLifePoints, AttackRating, DefenceRating;
        public string Description;
        public ConfigShipInfo(int cost, int maxLife, int attack, int defence, string description)
        {
            Cost = cost;
            MaxLifePoints = maxLife;
            AttackRating = attack;
            DefenceRating = defence;
            Description = description;
        }
    }
    
	void Start ()
    {
	    _ready = false;
        Manager<GlobalData>.Instance.GameType = GameType.Skirmish;
        // With BattleSizeIndex 1 both teams start from 100 points, subject to the difficulty
        // scaling in NextTeam.
        configPoints = _battlepoints[Manager<GlobalData>.Instance.BattleSizeIndex];
        _configuringTeam = 0;
	    _configTeam = Manager<GlobalData>.Instance.ShipConfig[_configuringTeam];
        // Clears any ships and ready state left from an earlier visit before the human team is
        // configured.
        _configTeam.Reset();
        if (Manager<GlobalData>.Instance.TestMode)
        {
            _configTeam.PlayerType = PlayerType.AI;
        }

        // -1 is not a valid ShipType, so no stats panel appears until something is dragged.
        _lastShipTypeDragged = (ShipType)(-1);
	    _humanGrid = new ConfigGrid();
		_nautilidGrid = new ConfigGrid();

        _humanGrid.gridSquareTexture = gridSquareTexture;
	    _humanGrid.origin = humanGridOrigin;
	    _humanGrid.shipSize = _humanShipSize;
	    _humanGrid.shipType = humanShipType;


	    _nautilidGrid.gridSquareTexture = gridSquareTexture;
	    _nautilidGrid.origin = nautilidGridOrigin;
	    _nautilidGrid.shipSize = _nautilidShipSize;
	    _nautilidGrid.shipType = nautilidShipType;

		_activeGrid = _humanGrid;
	    _activeShipPalette = _humanShipPos;
	    _activeShipType = humanShipType;
	    _activeShipSprites = _humanShipSprites;
	    _activeShipStats = _humanShipStats;

	    _pointsRemaining = configPoints;
		// Only the grid flagged Active takes part in this team's placement; the nautilid grid
		// stays inactive until NextTeam.
		_activeGrid.Active = true;
	}

    void Update()
    {
		Vector3 screenPos = Input.mousePosition;
		// Input.mousePosition has its origin at the bottom left, while GUI rects start at the top
		// left, so y is flipped before any hit test.
		screenPos.y = Screen.height - screenPos.y;

        // don't do anything when panel is up
        if (ConfirmDialog.Instance != null)
        {
            return;
        }

        // cool down on the error sound so it doesn't play too often
        if (_errorSoundTimeout > 0)
        {
            _errorSoundTimeout -= Time.deltaTime;
        }

        // Computer-controlled teams skip mouse handling and place one ship per frame until
        // ChooseRandomShip moves on or _ready is set.
        if (_configTeam.PlayerType == PlayerType.AI)
        {
            if (!_ready)
            {
                ChooseRandomShip();
            }
            return;
        }

        // not dragging a ship
        if (!_dragging)
        {
            if (Input.GetMouseButton(0))
            {
                // check the palette to see if we're dragging something from there
                for (int i = 0; i < _activeShipPalette.Length; ++i)
                {
                    // Palette rects are authored in the scaled GUI space used by OnGUI, so each is
                    // converted with RectUtils.ScaleToScreen before testing the mouse.
                    Rect pos = RectUtils.ScaleToScreen(_activeShipPalette[i]);

                    // look it up
                    if (pos.Contains(screenPos))
                    {
                        // make sure you can afford it
                        if (_activeShipStats[i].Cost <= _pointsRemaining)
                        {
                            _draggingShipTypeIndex = i;
                            _draggingShipType = _activeShipType[i];
                            // The grid can refuse the drag, in which case _dragging stays false
                            // and the grid pickup check below is tried instead.
                            _dragging = _activeGrid.StartDrag(i, _activeShipSprites[i]);
                            Manager<AudioManager>.Instance.Play(deploySound);

                        }
                        else
                        {
                            // can't afford it, play an error sound
                            if (_errorSoundTimeout <= 0)
                            {
                                Manager<AudioManager>.Instance.Play(errorSound);
                                // The half-second timeout, counted down at the top of Update,
                                // stops a held mouse button from replaying the error sound every
                                // frame.
                                _errorSoundTimeout = 0.5f;
                            }
                        }
                        // Only the first palette slot under the cursor is considered, whether or
                        // not it was affordable.
                        break;
                    }
                }

                // not dragging from the palette, maybe we're picking up a deployed ship
                if (!_dragging)
                {
                    ConfiguredShip pickedUp = null;
                    // This overload looks for a placed ship under the cursor, returning it and its
                    // palette slot through the ref arguments.
                    if (_activeGrid.StartDrag(screenPos, ref pickedUp, ref _draggingShipTypeIndex))
                    {
                        Manager<AudioManager>.Instance.Play(deploySound);
                        _dragging = true;
                        _draggingShipType = pickedUp.shipType;
                        // The lifted ship's cost is refunded now and charged again on drop, so
                        // with 20 points left, lifting a ship that costs 30 shows 50 until it
                        // lands.
                        _pointsRemaining += _activeShipStats[_draggingShipTypeIndex].Cost;
                    }
                }

                if (_dragging)
                    _lastShipTypeDragged = _draggingShipType;
            }
        }
        // we're dragging something
        else
        {
            // no mouse button, stop dragging
            if (!Input.GetMouseButton(0))
            {
                _dragging = false;
                _draggingShipType = (ShipType)(-1);

                // if we end up dropping it on the grid, reduce the points
                if (_activeGrid.EndDrag(screenPos))
                {
                    _pointsRemaining -= _activeShipStats[_draggingShipTypeIndex].Cost;
                }

                Manager<AudioManager>.Instance.Play(deploySound);

                // Clearing the type on release hides the stats panel again.
                _lastShipTypeDragged = (ShipType)(-1);
            }
        }

        _dragGridPosition = _activeGrid.Update(screenPos);	
    }

    void OnGUI()
    {
        GUIEx.BeginScaling();

        GUI.skin = skin;
        // Drawn at 1024×768 because GUIEx.BeginScaling maps that fixed layout onto the real screen
        // until EndScaling.
        GUI.DrawTexture(new Rect(0, 0, 1024, 768), backgroundTexture);

		DrawHumanShips();
		DrawNautilidShips();
        _humanGrid.Draw();
        _nautilidGrid.Draw();

        // confirm panel?
        if (ConfirmDialog.Instance != null)
        {
            ConfirmDialog.Instance.Display();
            // Disables the Home and Ready buttons drawn below while the dialog is open, so only
            // the dialog reacts.
            GUI.enabled = false;

            // Result stays None until the player clicks a button, so this branch acts only on the
            // frame after a choice; End then destroys the dialog and clears
            // ConfirmDialog.Instance.
            if (ConfirmDialog.Instance.Result == ConfirmResult.Yes)
            {
                Manager<AudioManager>.Instance.Play(blipSound);
                NextTeam();
                ConfirmDialog.Instance.End();

            }
            else if (ConfirmDialog.Instance.Result == ConfirmResult.No)
            {
                Manager<AudioManager>.Instance.Play(blipSound);
                ConfirmDialog.Instance.End();
            }
        }

        GUI.color = Color.white;

        // instruction label, if we're not computer controlled
        if (_configTeam.PlayerType == PlayerType.Human)
            GUI.Label(new Rect(_configuringTeam == 0 ? humanGridOrigin.x : nautilidGridOrigin.x, 645, 320, 30),
                      "Drag a ship to the grid to deploy", skin.GetStyle("InstructionLabel"));

        // home button
        if (scanlineEffect.Button(new Rect(20, 680, 80, 80), "Home", skin.GetStyle("HomeButton")))
        {
            Manager<AudioManager>.Instance.Play(blipSound);
            // The main menu loads from the fade's completion callback, and setting _ready stops AI
            // placement and the Ready button during the fade.
            CameraFader fade = ((GameObject)Instantiate(cameraFadePrefab)).GetComponent<CameraFader>();
            fade.OnFadeComplete = OnFadeGotoMain;
            _ready = true;

        }

        // ready button
        if (!_ready && _activeGrid.Ships.Count > 0 &&
            scanlineEffect.Button(new Rect(392, 670, 240, 80), "Ready"))
        {
            Manager<AudioManager>.Instance.Play(blipSound);
            // Show sets ConfirmDialog.Instance, which pauses Update and makes the next OnGUI
            // passes display the dialog and act on its answer.
            ConfirmDialog.Show(confirmPrefab, "Confirm",
                               "Do you want to use this configuration?");
        }

        GUIEx.EndScaling();

    }

    /// <summary>
    /// Commits the active grid's ships to the current team's config, then either starts the fade to
    /// battle after the second team or switches every active field to the nautilid set.
    /// </summary>
    void NextTeam()
    {
        int value = 0;
        
        // translate ships into config
        foreach (ConfiguredShip ship in _activeGrid.Ships)
        {
            ConfigShip target = new ConfigShip();
            target.Type = ship.shipType;
            // Grid placement is stored as the ship area's top-left corner, truncated to whole
            // numbers.
            target.Position = new Point((int)ship.area.x, (int)ship.area.y);

            _configTeam.Ships.Add(target);

            // The total uses ShipFactory.Cost directly and is only logged, not compared against
            // the budget.
            value += ShipFactory.Cost(ship.shipType);

        }

        _configTeam.Ready = true;
        Debug.Log("Value for team " + _configuringTeam + " is " + value);
        _configuringTeam += 1;
      
        if (_configuringTeam == 2)
        {
            {
                // confirm the ship and go to the main game 
                CameraFader fade = ((GameObject) Instantiate(cameraFadePrefab)).GetComponent<CameraFader>();
                // The battle scene loads in OnFade once the fade completes; _ready blocks further
                // AI placement and hides the Ready button in the meantime.
                fade.OnFadeComplete = OnFade;
                _ready = true;
            }
        }
        else
        {
            // next team
            _configTeam = Manager<GlobalData>.Instance.ShipConfig[_configuringTeam];
            _configTeam.Reset();

            // The human grid is deactivated but still drawn by OnGUI, showing the committed layout
            // beside the nautilid grid.
            _activeGrid.Active = false;
            _activeGrid = _nautilidGrid;
            _activeShipPalette = _nautilidShipPos;
			_activeShipSprites = _nautilidShipSprites;
            _activeShipStats = _nautilidShipStats;
            _activeShipType = nautilidShipType;

            if (Manager<GlobalData>.Instance.NoOfPlayers == 1)
            {
                _configTeam.PlayerType = PlayerType.AI;
                // apply difficulty adjustment
                _pointsRemaining = (int)(configPoints * _difficultyAdjustment[Manager<GlobalData>.Instance.DifficultyIndex]);
                Debug.Log("Points for nautilids is " + _pointsRemaining);
            }
            else
                _pointsRemaining = configPoints;

            // start up the second grid
            _activeGrid.Active = true;

        }
    }

    /// <summary>
    /// Draws the human palette with cost labels and affordability greying only while team 0 is
    /// configuring, then either the stats and remaining-points panel or a Ready label once that
    /// team's config is committed.
    /// </summary>
    void DrawHumanShips()
    {
        GUI.color = Color.white;
        // Assumes four palette slots; each human palette array must hold at least four entries.
        for (int i = 0; i < 4; ++i)
        {
            // show activation state, only for the player, nothing for the second player
			
			if (_configuringTeam == 0)
			{
				// grey out if they can't afford the ship
				if (_pointsRemaining >= _humanShipStats[i].Cost)
				{
					GUI.color = Color.white;
				} 
				else
					GUI.color = Color.gray;
			}
			

            // draw the ship
            GUI.DrawTexture(_humanShipPos[i], _humanShipSprites[i]);

            // show the cost
			if (_configuringTeam == 0)
            	GUI.Label(new Rect(_humanShipPos[i].xMin, _humanShipPos[i].yMax + 5, _humanShipPos[i].width, 20), _humanShipStats[i].Cost.ToString(), skin.GetStyle("CostLabel"));
        }
        // Resets the tint so greying from the last slot does not carry into the stats panel.
        GUI.color = Color.white;

        // check for ready
        ShipConfigInfo info = Manager<GlobalData>.Instance.ShipConfig[0];
        // Reads the stored config rather than _configuringTeam, so "Ready!" persists on the left
        // while the nautilids are configuring.
        if (!info.Ready)
        {
            // display the stats for the ship type we're dragging
            int index = humanShipType.IndexOf(_lastShipTypeDragged);
            // While the nautilids configure, _lastShipTypeDragged holds a nautilid type, so
            // IndexOf returns -1 here and only the right panel shows stats.
            if (index != -1)
            {
                ConfigShipInfo stats = _humanShipStats[index];
                GUI.Label(new Rect(128, 85, 200, 30), stats.Description, skin.GetStyle("DescriptionLabel"));
                ShowStat(new Vector2(128, 107), "Cost:", stats.Cost);
                ShowStat(new Vector2(128, 128), "Hull:", stats.MaxLifePoints);
                ShowStat(new Vector2(128, 149), "Weapons:", stats.AttackRating);
                ShowStat(new Vector2(128, 170), "Shields:", stats.DefenceRating);
            }

            // Remaining points are centred on x = 100, under the human side.
            if (_configuringTeam == 0)
                ShowRemaining(100);
        }
        else
        {
            GUI.Label(new Rect(128, 100, 150, 30), "Ready!", skin.GetStyle("ReadyLabel"));
        }
    }

    /// <summary>
    /// Mirrors DrawHumanShips for team 1 on the right side of the screen, with nautilid labels for
    /// the weapon and armour stats.
    /// </summary>
    void DrawNautilidShips()
    {
        GUI.color = Color.white;

        for (int i = 0; i < 4; ++i)
        {
            // show activation state
			
			if (_configuringTeam == 1)
			{
				// grey out if they can't afford the ship
				if (_pointsRemaining >= _nautilidShipStats[i].Cost)
				{
					GUI.color = Color.white;
				}
				else
					GUI.color = Color.gray;
			}
			

            // draw the ship
            GUI.DrawTexture(_nautilidShipPos[i], _nautilidShipSprites[i]);

            // show the cost
            if (_configuringTeam == 1)
				GUI.Label(new Rect(_nautilidShipPos[i].xMin, _nautilidShipPos[i].yMax + 5, _nautilidShipPos[i].width, 20), _nautilidShipStats[i].Cost.ToString(), skin.GetStyle("CostLabel"));
        }
        GUI.color = Color.white;

        // check for ready
        ShipConfigInfo info = Manager<GlobalData>.Instance.ShipConfig[1];
        if (!info.Ready)
        {
            // display the stats for the ship type we're dragging
            int index = nautilidShipType.IndexOf(_lastShipTypeDragged);
            if (index != -1)
            {
                ConfigShipInfo stats = _nautilidShipStats[index];
                GUI.Label(new Rect(826, 85, 200, 30), stats.Description, skin.GetStyle("DescriptionLabel"));
                ShowStat(new Vector2(826, 107), "Cost:", stats.Cost);
                ShowStat(new Vector2(826, 128), "Hull:", stats.MaxLifePoints);
                ShowStat(new Vector2(826, 149), "Weapon:", stats.AttackRating);
                ShowStat(new Vector2(826, 170), "Armour:", stats.DefenceRating);
            }

            // Remaining points are centred on x = 924, under the nautilid side.
            if (_configuringTeam == 1)
                ShowRemaining(924);
        }
        else
        {
            GUI.Label(new Rect(736, 100, 150, 30), "Ready!", skin.GetStyle("ReadyLabel"));
        }
    }

    /// <summary>
    /// Draws a name label at v and its number 80 pixels to the right on the same row.
    /// </summary>
    private void ShowStat(Vector2 v, string desc, int value)
    {
        GUI.Label(new Rect(v.x, v.y, 60, 25), desc);
        GUI.Label(new Rect(v.x + 80, v.y, 50, 25), value.ToString());
    }

    /// <summary>
    /// Centres the caption and the points value horizontally on x by subtracting half of each one's
    /// measured width.
    /// </summary>
    private void ShowRemaining(int x)
    {
        GUIStyle style = skin.GetStyle("Label");
        Vector2 size = Vector2.zero;
        // If "Remaining" measures 80 pixels wide and x is 100, the label starts at 60.
        size = style.CalcSize(new GUIContent("Remaining"));
        GUI.Label(new Rect(x - size.x/2.0f, 580, 200, 30), "Remaining");

        size = style.CalcSize(new GUIContent(_pointsRemaining.ToString()));
        GUI.Label(new Rect(x - size.x/2.0f, 600, 200, 30), _pointsRemaining.ToString());
    }

    // autodrop that happens when the strike group is configured by AI
    void ChooseRandomShip()
    {
        // no need to try any more, you're finished!
        if (_pointsRemaining < _activeShipStats[0].Cost)
        {
            // Once the remaining points are below the first palette slot's cost, placement ends
            // and the team is committed; for the second team this also starts the fade.
            NextTeam();
            return;
        }

        // The grid picks a slot and returns its index, or -1 when it found nothing.
        int index = _activeGrid.ChooseRandomShip(_activeShipSprites);

        // An unaffordable or failed pick is not confirmed, so the next frame simply tries again.
        if (index != -1 && _activeShipStats[index].Cost <= _pointsRemaining)
        {
            _pointsRemaining -= _activeShipStats[index].Cost;
            // Confirming after the points are deducted keeps placement in step with spending.
            _activeGrid.ConfirmRandomShip();
        }



    }

    /// <summary>
    /// Fade callback from NextTeam once both teams are stored.
    /// </summary>
    void OnFade()
    {
        Application.LoadLevel("battlesceneloader");
    }

    /// <summary>
    /// Fade callback from the Home button.
    /// </summary>
    void OnFadeGotoMain()
    {
        Application.LoadLevel("mainmenu");
    }

}
