using UnityEngine;

/// <summary>
/// Tracks where the player is dragging a ship, and shows a ghost of the ship at the end of the path,
/// tinted green when there is a valid path and red when there is not.
/// </summary>
public class PathEndMarker : MonoBehaviour 
{
	private ShipInfo		shipInfo;
	private Path 			path;
	private Point			endPoint;
	private SpriteFactory	spriteFactory;		// used to make a sprite for the ship
	private ShipFactory		shipFactory;
	private GameObject 		markerSprite;
	private Material		material;
	private bool			_updateColor;

	private void Awake()
	{
		spriteFactory = GameObject.Find("SpriteFactory").GetComponent<SpriteFactory>();
		shipFactory = GameObject.Find("ShipFactory").GetComponent<ShipFactory>();
	}
		
	// housekeeping
	private void OnDestroy()
	{
		if (markerSprite != null)
		{
			// The marker sprite is a separate object, so it has to be destroyed here.
			Destroy(markerSprite);
		}
	}
	
	// the following 3 properties are given their values by the BattleManager, when a ship is being dragged
	public Point EndPoint
	{
		set { endPoint = value; }
	}
	
	public Path Path
	{
		set
		{
			// A colour refresh is flagged only when the path switches between null and non-null.
			if ((value == null && path != null) ||
				(value != null && path == null))
			{
				_updateColor = true;
			}
			path = value;
			
			if (path != null)
			{
				// have to create lazily, because we don't know the type of the ship before this point
				if (markerSprite == null)
				{
					// CreateSprite returns without a sprite while ActiveShip is unset, so
					// ActiveShip must be set first. A later non-null Path tries again.
					CreateSprite();
				}
			}
		}
	}
	
	public ShipInfo ActiveShip
	{
		set { shipInfo = value; }
	}
	
	// animate red/green to show valid/invalid
	private void Update ()
	{
		if (markerSprite != null)
		{
			// ship moves, so marker must move too
			markerSprite.transform.position = new Vector3(endPoint.X, 5.0f, -endPoint.Y);
				
			// valid path? green or red
			if (_updateColor)
			{
				Color color = (path == null) ? new Color(1.0f, 0.5f, 0.5f) : new Color(0.5f, 1.0f, 0.5f);
				// PingPong over 0.4 keeps alpha pulsing between 0.6 and 1.0.
				color.a = 0.6f + Mathf.PingPong(Time.time, 0.4f);
				
				// The sprite's shader must expose a "_TintColor" property.
				material.SetColor("_TintColor", color);
				// Left true, so the tint is reapplied every frame and the alpha keeps pulsing.
				_updateColor = true;
			}
		}
	}
	
	private void CreateSprite()
	{
		if (shipInfo == null)
		{
			return;	
		}
		
		// the sprite is a ghost of the ship to be located at the path end marker
		Texture2D ghost = shipFactory.GetShipSprite(shipInfo.ShipType);
		// A missing sprite is only logged. The marker is still created, with a null texture.
		if (ghost == null)
		{
			Debug.LogError("No sprite for " + shipInfo.ShipType);
		}
		
		// get a sprite from the SpriteFactory: gameobject with the right texture, and a quad mesh
		markerSprite = spriteFactory.CreateSprite(ghost, shipInfo.Size.X, shipInfo.Size.Y);
		material = markerSprite.renderer.material;
		_updateColor = true;
	}
}
