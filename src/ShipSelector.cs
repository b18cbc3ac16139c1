/*
 * Shows a sliding strip of ship icons with the active ship centred, and lets the user drag left or
 * right to step through the list. Show loads the ships and slides the panel in; Update turns mouse
 * drags into offsetX and index changes, publishing start, changed and end events through PubSub.
 * OnGUI draws up to seven neighbours, and DrawShip shrinks and fades them toward the edges.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ShipSelector :MonoBehaviour
{
	public Texture2D[] ShipSprites;
	public Texture2D backgroundTexture;
	public Texture2D bracketsTexture;
	
	private SlidingUIPanel _panel;
	private List<ShipInfo> _ships;
	private bool _indicateActionPointStatus;
	private int _activeShipIndex;
	private Rect _shipSelectorRegion;

	private bool _dragging;
	private Vector3 lastMousePos;
	private float offsetX;
	private bool _canModify;
	
	void Start() {
		_panel = GetComponent<SlidingUIPanel>();
		// Input.mousePosition has its origin at the bottom left, so this is a 600 by 100 strip at
		// the bottom centre of the screen.
		_shipSelectorRegion = new Rect(Screen.width/2 - 300, 0, 600, 100);
		
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnRequestAdjustStats, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnEndAdjustStats, gameObject);
	}
	
	void OnDestroy() {
		if (Manager<PubSub>.Exists) {
			Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}
	}
	
	/// <summary>
	/// Matches the OnRequestAdjustStats event subscribed to in Start: the strip slides away while
	/// stats are adjusted and comes back on OnEndAdjustStats.
	/// </summary>
	private void OnRequestAdjustStats() {
		Debug.Log("ShipSelector::OnRequestAd...");
		if (_panel.Visibility == SlidingPanelUIState.Visible) {
			_panel.Disappear();
		}
	}
	
	private void OnEndAdjustStats() {
		Debug.Log("ShipSelector::OnEnd.....");
		if (_ships != null) {
			_panel.Appear();
		}
	}

	void Update() {
		if (_panel.Visibility == SlidingPanelUIState.Invisible) {
			return;
		}
		
		if (_panel.Visibility == SlidingPanelUIState.Visible && _canModify) {
			var mousePos = Input.mousePosition;
			
			if (_dragging == false) {
				// release drag
				if (offsetX != 0) {
					// After release the leftover offset eases back by 10% each frame and snaps to
					// 0 below one pixel, so 30 becomes 27, then 24.3.
					offsetX *= 0.9f;
					if (Mathf.Abs(offsetX) < 1.0f) {
						offsetX = 0;
					}
				}
				
				if (Input.GetMouseButtonDown(0) && _shipSelectorRegion.Contains(mousePos)) {
					lastMousePos = mousePos;
					_dragging = true;
					
					Manager<PubSub>.Instance.Publish(GameEvent.OnShipSelectorStartChangeShip, null);
				}
			} 
			else {
				offsetX -= (lastMousePos.x - mousePos.x);
				// No pulling past the first or last ship.
				if (_activeShipIndex == 0 && offsetX > 0) {
					offsetX = 0;
				}
				if (_activeShipIndex == _ships.Count - 1 && offsetX < 0) {
					offsetX = 0;
				}
				
				// Crossing half a slot (40 of 80 px) moves the index and shifts the offset by a
				// full slot: dragging left to -50 selects the next ship and leaves offsetX at 30.
				if (offsetX < -40) {
					if (_activeShipIndex < _ships.Count - 1) {
						_activeShipIndex += 1;
						offsetX += 80;
												
						Manager<PubSub>.Instance.Publish(GameEvent.OnShipSelectorShipChanged, _ships[_activeShipIndex]);
					}
				} 
				else if (offsetX > 40) {
					if (_activeShipIndex > 0) {
						_activeShipIndex -= 1;
						offsetX -= 80;
						
						Manager<PubSub>.Instance.Publish(GameEvent.OnShipSelectorShipChanged, _ships[_activeShipIndex]);
					}
				}
				
				lastMousePos = mousePos;
				
				if (Input.GetMouseButtonUp(0)) {
					_dragging = false;
					
					Manager<PubSub>.Instance.Publish(GameEvent.OnShipSelectorEndChangeShip, null);
				}
			}
		}
		
		
	}
		
	public GameObject SelectedShip {
		
		get { 
			if (_panel.Visibility != SlidingPanelUIState.Visible) {
				return null;
			}
			return _ships[_activeShipIndex].gameObject;
		}
	}
	
	public void ChangeActiveShip(int newActiveShipIndex) {
		if (_ships == null) {
			return;
		}
		if (newActiveShipIndex >= 0 && newActiveShipIndex < _ships.Count) {
			_activeShipIndex = newActiveShipIndex;
		}
		else {
			Debug.Log("Range Error : " + newActiveShipIndex);
		}
	}
	
	/// <summary>
	/// Needs Show to have run first; a ship not in the list leaves the index unchanged.
	/// </summary>
	public void ChangeActiveShip(ShipInfo ship) {
		int i = 0;
		foreach (ShipInfo theShip in _ships) {
			if (theShip == ship) {
				_activeShipIndex = i;
				break;
			}
			i ++;
		}
	}
	
	void OnGUI() {
		if (_panel.Visibility == SlidingPanelUIState.Invisible || _ships == null) {
			return;
		}
	
		GUIEx.BeginScaling();
		
		GUI.color = new Color(1, 1, 1, 0.75f);
		GUI.DrawTexture(new Rect(_panel.UIPosition.x, _panel.UIPosition.y, 600, 100), backgroundTexture);
		
		Color colUnmovedShip = new Color(0.5f, 0.67f, 0.733F);
		Color colMovedShip = new Color(1, 0.5f, 0.5f);
		// Slots 0 to 6 hold the indices from active-3 to active+3, so the active ship always sits
		// in slot 3; indices outside the list leave a gap.
		int shipDrawIndex = _activeShipIndex - 3;
		for (int i = 0; i < 7; i ++) {
			if (shipDrawIndex >= 0 && shipDrawIndex < _ships.Count) {
				// ShipSprites is indexed by the ShipType integer value.
				Texture2D shipImage = ShipSprites[(int)_ships[shipDrawIndex].ShipType];
				Color c = _indicateActionPointStatus && _ships[shipDrawIndex].Moved ? colMovedShip : colUnmovedShip;
				DrawShip(shipImage, i, c);
			}
			shipDrawIndex ++;
		}
		
		GUI.color = Color.white;
		GUI.DrawTexture(new Rect(_panel.UIPosition.x + 240, _panel.UIPosition.y, 120, 100), bracketsTexture);
		
		GUIEx.EndScaling();
	}	
	
	public void Show(List<GameObject> ships, int activeShip, bool indicateActionPointStatus, bool allowUserInput) {
		_ships = new List<ShipInfo>();
		foreach (GameObject ship in ships) {
			_ships.Add(ship.GetComponent<ShipInfo>());
		}
		_canModify = allowUserInput;
		_activeShipIndex = activeShip;
		_indicateActionPointStatus = indicateActionPointStatus;
		_panel.Appear();
	}
	
	public void Hide() {
		_panel.Disappear();
	}
	
	private void DrawShip(Texture2D t, int i, Color c)
	{
		// shiftLeft is the part of a slot dragged so far; slots sit 0.523 rad apart, so slot 3
		// draws at 0 rad, 80 px wide and opaque, a neighbour about 69 px wide at 0.87 alpha, and
		// slots 0 and 6 near ±1.57 rad shrink toward nothing.
		float shiftLeft = offsetX % 80 / 80.0f;
	
		float shipPos = i + shiftLeft;
		float position = (shipPos - 3) * 0.5233334f; // ie +/- 1.57 radians, or +/- 90 degrees  
		
		if (position >= -1.57f && position <= 1.57f) {
			
			float s = Mathf.Cos(position);
			float w = 80 * s;
			
			Rect r = new Rect();
			// Centres the shrunken icon within its 90 px slot, then moves it by the live drag
			// offset; the height keeps the texture's aspect ratio.
			r.x = 467 + (i - 3) * 90 + (90 - w) / 2;
			
			r.x += offsetX;
			r.width = w;
			
			float ratio = (float)t.height / t.width;
			r.height = (int)(ratio * w);
			r.y = _panel.UIPosition.y + 10 + (80 - r.height) / 2;
			
			c.a = s;
			GUI.color = c;
			GUI.DrawTexture(r, t);
		}
	}

}
