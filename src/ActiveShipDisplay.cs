using UnityEngine;

/// <summary>
/// Centrepiece UI class, used to show current ship and 
/// adjust attack / defence to suit player preference
/// </summary>
public class ActiveShipDisplay : MonoBehaviour
{
	public GUISkin skin;
	public Texture2D[] MissileTexture;		// Green and red missiles
	public Vector2[] MissileIconSize;		// Size of relative missile texture
	
	public Texture2D blackTexture;
	public Texture2D shieldTexture;
	public Texture2D weaponTexture;
	public Texture2D repairTexture;
	public Rect shipDescriptionRect;
	public Rect statusLabelRect;
	public Rect statusRect;
	public Rect missileAreaRect;
	public Rect repairIconRect;
	public Color statusColor;
	public Color warningColor;
	public Texture2D edgeTexture;
	
	ShipInfo _activeShip;
	SlidingUIPanel _panel;
	
	Rect _sliderRect;
	float sliderValue;
	
	#region MonoBehaviour
	void Start()
	{
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnChangeActiveShip,gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnRequestAdjustStats,gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnEndAdjustStats,gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnBeginCombat,gameObject);
		_panel = GetComponent<SlidingUIPanel>();
		
		// Fixed coordinates in the scaled 1024-wide reference space used by GUIEx.BeginScaling.
		_sliderRect = new Rect(372,40,280,40);
		
		// Slide on screen
		_panel.Appear();
	}
	
	void OnDestroy()
	{
		if (Manager<PubSub>.Exists)
		{
			Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}		
	}
	#endregion
	#region Public properties

	/// <summary>
	/// True when the overlay is displaying stat adjustment widgets
	/// </summary>
	public bool IsDisplayingStats
	{
		get { return (_panel.Visibility == SlidingPanelUIState.Visible); }
	}
	
	#endregion
	#region PubSub Responses
	void OnChangeActiveShip(object obj)
	{
		// ShipInfo.NoShip is a sentinel object compared by reference.
		if (obj == ShipInfo.NoShip)
		{
			// No ship ... hide the whole panel
			_activeShip		= null;
			_panel.Disappear();
		}
		else
		{
			_activeShip = obj as ShipInfo;
			// The slider holds defence as a percentage of power points.
			sliderValue = ((float)_activeShip.DefenceRating/(float)_activeShip.PowerPoints) * 100;
	
			// Show the panel
			_panel.Appear();
		}
	}
	
	void OnBeginCombat()
	{
		Hide ();
	}
	
	public void Show()
	{
		_panel.Appear();
	}
	
	public void Hide()
	{
		_panel.Disappear();
	}
	#endregion
	#region UI
	void OnGUI()
	{		
		if (_activeShip == null)
		{
			return;
		}
		
		GUIEx.BeginScaling();
		GUI.skin	= skin;
		GUI.depth	= -1;
		
		// Background
		GUI.DrawTexture(new Rect(0,_panel.UIPosition.y,1024,80),edgeTexture);
			
		// Ship and Description
		string description	= _activeShip.Description;
		GUIContent sizeTest	= new GUIContent(description);
		Vector2 size		= skin.GetStyle("ShipDescriptionLabel").CalcSize(sizeTest);
	
		Rect rect			= shipDescriptionRect;
		rect.y				+= _panel.UIPosition.y;
		GUIEx.LabelDropShadow(rect,description,skin.GetStyle("ShipDescriptionLabel"),Color.white);
		
		// Health
		Color color			= statusColor;
		
		if ((float)_activeShip.LifePoints / (float)_activeShip.MaxLifePoints < 0.5f)
		{
			color			= Color.Lerp(statusColor,warningColor,Mathf.PingPong(Time.time * 3,1));
		}
		
		rect				= statusLabelRect;
		rect.y				+= _panel.UIPosition.y;
		GUIEx.LabelDropShadow(rect,"Status:",skin.GetStyle("ShipStatsLabel"),color);
		
		rect				= statusRect;
		rect.y				+= _panel.UIPosition.y;
		description			= _activeShip.LifePoints + "/" + _activeShip.MaxLifePoints;
		GUIEx.LabelDropShadow(rect,description,skin.GetStyle("ShipStatsLabel"),color);
		
		// If being repaired then show the key icon
		if (_activeShip.RepairCountdown > 0)
		{
			rect			= repairIconRect;
			rect.y			+= _panel.UIPosition.y;
			GUI.DrawTexture(rect,repairTexture);
		}
		
		//---------------------------------------------------					
		// Attack & Defence
		if (_activeShip != null)
		{
			_sliderRect.y	= _panel.UIPosition.y + 40;
			
			// Grey out if AI
			GUI.enabled = _activeShip.Team == 0 && _activeShip.AttackRating != 0;
			
			// The range 25..75 keeps each stat at least a quarter of total power.
			sliderValue		= GUI.HorizontalSlider(_sliderRect,sliderValue,25,75);
		
			int PowerAssigned	= _activeShip.PowerPoints;
			float defenceValue	= sliderValue/100 * PowerAssigned;

			// Attack is derived as the remainder so the two always sum exactly to PowerPoints,
			// e.g. 10 power at 33 gives defence 3 and attack 7. A greyed-out slider leaves them as
			// they are.
			if (GUI.enabled)
			{
				_activeShip.DefenceRating	= Mathf.RoundToInt(defenceValue);
				_activeShip.AttackRating	= PowerAssigned - _activeShip.DefenceRating;
			}

			// Weapon icon
			GUIEx.DrawTextureCentred(350,(int)_panel.UIPosition.y+60,weaponTexture);
		
			rect				= new Rect(343,_panel.UIPosition.y+22,30,30);
			GUIEx.LabelDropShadow(rect,_activeShip.AttackRating.ToString(),skin.GetStyle("ShipStatsLabel"),Color.white);
			
			// Shield icon
			GUIEx.DrawTextureCentred(670,(int)_panel.UIPosition.y+60,shieldTexture);
			
			rect				= new Rect(655,_panel.UIPosition.y+22,30,30);
			GUIEx.LabelDropShadow(rect,_activeShip.DefenceRating.ToString(),skin.GetStyle("ShipStatsLabel"),Color.white);
		}
		
		//---------------------------------------------------				
		// Missile Icons
		if (_activeShip.MaxMissiles > 0)
		{
			// Each icon advances by its width plus 4 pixels of spacing; the row is centred in
			// missileAreaRect.
			int width			= _activeShip.MaxMissiles * ((int)(MissileIconSize[_activeShip.Team].x + 4));
			
			rect				= new Rect(missileAreaRect.x + (missileAreaRect.width-width)/2,
											_panel.UIPosition.y + missileAreaRect.y + (32 - MissileIconSize[_activeShip.Team].y) / 2,
											MissileIconSize[_activeShip.Team].x,
											MissileIconSize[_activeShip.Team].y);

			// Always draw x number of missile icons
			for (int m=0;m<_activeShip.MaxMissiles;m++)
			{
				Color iconColor	= Color.white;
				
				// Highlight icon if we used a missile this turn
				if (_activeShip.MissileCountdown > 0)
				{
					iconColor	= warningColor;
				}
				else
				{
					// Gray out icon if the user doesn't have a missile
					if (m >= _activeShip.Missiles)
						iconColor	= Color.gray;
				}
				
				// GUI.color is not reset afterwards, so the last icon tint carries into later GUI
				// calls this frame.
				GUI.color			= iconColor;
				GUI.DrawTexture(rect,MissileTexture[_activeShip.Team]);
				
				// Space along
				rect.x	+= MissileIconSize[_activeShip.Team].x + 4;
			}

			rect				= missileAreaRect;
			rect.y				+= _panel.UIPosition.y;
			
			// write a description about the missiles we have
			if (_activeShip.Missiles == 0)
			{
				GUIEx.LabelDropShadow(rect,"Empty",skin.GetStyle("ShipStatsLabel"),statusColor);
			}
			else
			{
				// Show reloading?
				// used a missile this turn but can fire again...
				if (_activeShip.MissileCountdown > 0)
				{
					GUIEx.LabelDropShadow(rect,"Reloading",skin.GetStyle("ShipStatsLabel"),statusColor);
				}
			}
		}
		
		GUIEx.EndScaling();
	}
	#endregion
	
	void OnRequestAdjustStats()
	{
		Debug.Log("adust stats");
		_panel.Appear();
	}
	
	void OnEndAdjustStats()
	{
		Debug.Log("end adjust stats");
		_panel.Disappear(); 
	}
}
