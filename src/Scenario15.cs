using UnityEngine;

public class Scenario15 : IScenarioScript
{    
	/// <summary>
	/// Set only by a NautilidHive death; CheckGameOver returns it, so the battle ends on that event
	/// alone.
	/// </summary>
	bool _hiveDead;
	
    void Awake()
    {
        FindGameObjects();
		
		_hiveDead = false;
    }
	
	public override string ObjectiveDescription 
	{
		get{ return "Attack and destroy the Hive"; }
	}

	public override bool CheckGameOver()
	{
		return _hiveDead;
	}
	
	void Start()
	{
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnShipDestroyed, gameObject);
	}
	
	void OnDestroy()
	{
		if(Manager<PubSub>.Exists)
		{
			Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}
	}
	
	void OnShipDestroyed(object e)
	{
		// Assumes the argument is always ShipDestroyedEventArgs; any other type gives null and
		// throws on the next line.
		ShipDestroyedEventArgs destroyEvent = e as ShipDestroyedEventArgs;
		if(destroyEvent.DeadShip.ShipType == ShipType.NautilidHive)
		{
			// Winner 0 is the player's side here, and it is set before the game-over flag is
			// raised.
			_battleManager.Winner = 0;
			_battleManager.GameOverMessage = "The Hive has been destroyed!";
			_hiveDead = true;
		}
	}
}
