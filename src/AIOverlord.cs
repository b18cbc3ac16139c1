using UnityEngine;

/// <summary>
/// Manages missile levels and other information for AI
/// Apply one to your level objects for each team
/// </summary>
public class AIOverlord : MonoBehaviour
{
	// Team ID
	public int TeamID;
	
	// Number of missiles that will be launched before AI stop using the missile goal
	public int maxMissilesInPlay;
	/// <summary>
	/// Recounted from live Missile objects on every launch or detonation event rather than
	/// incremented, so it cannot drift.
	/// </summary>
	public int missilesInPlay;
	public float MissileInterestFactorWhenHealthy;
		
	#region MonoBehaviour
	void Start ()
	{
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnMissileLaunched,gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnMissileDetonate,gameObject);
	}
	
	void OnDestroy()
	{
		if (Manager<PubSub>.Exists)
		{
			Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}	
	}
	#endregion
	#region PubSub Responses
	/// <summary>
	/// Called by missile controller when the missile fires,
	/// checks to see if the missle is on team
	/// </summary>
	void OnMissileLaunched (object missile)
	{		
		// Events for other teams' missiles or non-missile payloads are ignored.
		Missile m		= missile as Missile;
		
		if (m != null && m.Launcher.Team == TeamID)
		{
			CountMissiles(null);
		}
	}
	
	/// <summary>
	/// Called by missile controller when a missile detonates, 
	/// checks to see if the missle is on team
	/// </summary>
	void OnMissileDetonate (object missile)
	{
		Missile m		= missile as Missile;
		
		if (m != null && m.Launcher.Team == TeamID)
		{
			CountMissiles(m);
		}
	}
	#endregion
	#region Inernal Functions
	
	void CountMissiles(Missile detonating)
	{
		missilesInPlay	= 0;			// Clear out the launch count
		// On detonation the detonating missile may still exist during this scan, so it is left out.
		Missile[] temp	= FindObjectsOfType(typeof(Missile)) as Missile[];
		
		foreach (Missile m in temp)
		{
			// Check this object is on team
			if (m.Launcher.Team == TeamID && m != detonating)
			{				
				// Add the launch count
				missilesInPlay ++;
			}
		}
	}
	#endregion
}
