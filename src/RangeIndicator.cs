/*
 * Shows a square range sprite around the active ship while it is being dragged. The sprite is
 * created on OnDragStart and destroyed on OnDragEnd, both received through PubSub, and the object
 * unsubscribes when it is destroyed.
 */
using UnityEngine;

public class RangeIndicator : MonoBehaviour 
{
	public Texture2D 	rangeTexture;

	private ShipInfo 	_ship;
	private BattleManager	_battleManager;
	private SpriteFactory	_spriteFactory;
	private GameObject		_sprite;
	
	// initialisation
	private void Start()
	{
		_ship = null;
		_battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
		_spriteFactory = GameObject.Find("SpriteFactory").GetComponent<SpriteFactory>();
		// PubSub delivers an event by SendMessage with the event's name, which is how the private
		// OnDragStart and OnDragEnd below get called.
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnDragStart, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnDragEnd, gameObject);
	}
	
	private void OnDestroy()
	{
		if (Manager<PubSub>.Exists)
		{
			Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}
	}
	
	private void Update()
	{
	}
	
	private void OnDragStart(object obj)
	{
		_ship = _battleManager.ActiveShip;
		_sprite = _spriteFactory.CreateSprite(rangeTexture, _ship.Range, _ship.Range);
		// The sprite is Range squares on each side. Range/2 is integer division. Example: Range 5
		// at (10, 4) gives (8, 1, -2).
		_sprite.transform.position = new Vector3(_ship.Position.X - _ship.Range/2, 1, -_ship.Position.Y+_ship.Range/2);
	}
	
	private void OnDragEnd(object obj)
	{
		_ship = null;
		Destroy(_sprite);
	}
}
