using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class CombatResolver : MonoBehaviour
{
	public List<ShipInfo> Attackers;
	public List<ShipInfo> Defenders;
	public GameObject damageMarkerPrefab;
	public CombatConsole console;
	public Color attackColor;
	public Texture2D combatStatusRedTexture;
	public Texture2D combatStatusGreenTexture;
	public GameObject HumanLaserPrefab;
	public GameObject NautilidLaserPrefab;

	ShipInfo _attacker;
	ShipInfo _defender;
	bool _active = false;
	int _salvo = 0;
	Vector2 combatCentre;

	// hack for clicking skip battle.
	public bool Resolved = false;

	void Start()
	{
		_active = false;
	}

	void OnGUI()
	{
		if (!_active)
			return;

		if (Event.current.type.Equals(EventType.Repaint))
		{
			GUIEx.BeginScaling();

			float split = (10-_salvo)/10.0f;

			Rect pos = new Rect(20,718,combatStatusGreenTexture.width * split, combatStatusGreenTexture.height);
			Rect uv = new Rect(0,0,split,1);
			Graphics.DrawTexture(pos,combatStatusGreenTexture,uv,0,0,0,0);

			uv = new Rect(split,0,1-split,1);
			pos = new Rect(20+combatStatusRedTexture.width*split,718,combatStatusGreenTexture.width * (1-split), combatStatusRedTexture.height);
			Graphics.DrawTexture(pos,combatStatusRedTexture,uv,0,0,0,0);

			GUIEx.EndScaling();
		}
	}

	public void Reset()
	{
		Resolved = false;
	}
	
	public void BeginCombat()
	{
		Debug.Log (">>> begin combat!");
		Resolved = false;
		#if UNITY_ANDROID
		FlurryBinding.logEvent("EnterCombat",false);
		#endif

		OrientateShips(Attackers, DetermineCombatCentre(Defenders));
		OrientateShips(Defenders, DetermineCombatCentre(Attackers));
		
		StartCoroutine(DoCombat());
	}

	Vector2 DetermineCombatCentre(List<ShipInfo> ships)
	{
		Vector2 centre = Vector2.zero;

		foreach (ShipInfo ship in ships)
		{
			Vector2 pos = ship.Position.ToVector2();
			pos.x += ship.Size.X/2.0f;
			pos.y += ship.Size.Y/2.0f;
			centre += pos;
		}

		centre /= ships.Count;

		return centre;
	}

	void OrientateShips(List<ShipInfo> ships, Vector2 combatCentre)
	{
		foreach (ShipInfo ship in ships)
		{
			float shipCentre = ship.Position.X + ship.Size.X/2.0f;

			// Attacking ships
			if (ship.Team == 0)
			{
				if (shipCentre > combatCentre.x)
				{
					// if this ship is to the right of the centre point, it's facing the wrong way
					Orientation o = ship.gameObject.GetComponent<Orientation>();
					if (o != null)
						o.ReverseOrientation();
				}
			}
			// Defending ships
			else if (ship.Team == 1)
			{
				if (shipCentre < combatCentre.x)
				{
					// if this ship is to the left of the centre point, it's facing the wrong way
					Orientation o = ship.gameObject.GetComponent<Orientation>();
					if (o != null)
						o.ReverseOrientation();
				}
			}

		}
	}

	IEnumerator DoCombat()
	{
		_salvo = 0;
		_active = true;

		yield return new WaitForSeconds(1.0f);
		
		_salvo = 0;
		while (_salvo < 10)
		{
			SelectAttacker();
			SelectDefender();
			_attacker.TintColor = attackColor;

			// first round
			if (Resolve(_attacker,_defender))
			{
				Defenders.Remove(_defender);
				if (Defenders.Count == 0)
				{
					yield return new WaitForSeconds(2.0f);
				}
			}
			
			float delay = UnityEngine.Random.Range(0.1f,0.5f);
			yield return new WaitForSeconds(delay);
			_attacker.TintColor = _attacker.HealthShade;
			
			if (Defenders.Count == 0)
				break;
			
			SelectAttacker();
			SelectDefender();
			_defender.TintColor = attackColor;
			
			// second round
			if (Resolve(_defender,_attacker))
			{
				Attackers.Remove(_attacker);
				if (Attackers.Count == 0)
				{
					yield return new WaitForSeconds(2.0f);
				}
			}
			
			delay = UnityEngine.Random.Range(0.1f,0.5f);
			yield return new WaitForSeconds(delay);
			_defender.TintColor = _defender.HealthShade;
		
			if (Attackers.Count == 0)
				break;

			_salvo++;
		}
		
		ResetOrientation();

		Resolved = true;

		_active = false;

	}

	bool Resolve(ShipInfo attacker, ShipInfo defender)	// returns true if the defender has been destroyed
	{
		bool criticalHit = false;
		int attackRoll = RollDice(attacker.AttackRating);
		
		int defenceRoll = RollDice(defender.DefenceRating);
		
		// bit of a hack
		bool hit = false;
		
		if (attackRoll > defenceRoll)
		{
			int damage = Mathf.CeilToInt((attackRoll-defenceRoll)/5.0f);
			
			if (damage > 0)
			{
				hit = true;
				
				if (attacker.CanDoCriticalHit && defender.CanBeCriticallyHit)
				{
					if (RollDice(10) >= 8)
					{
						int criticalDamage = attacker.AttackRating/10;
						
						if (criticalDamage > 0)
						{
							damage+=criticalDamage;
							criticalHit = true;
						}
					}
				}
				
				defender.LifePoints-=damage;
				
				if (criticalHit)
					console.AddMessage("Critical Hit! " + attacker.Description + " hits " + defender.Description + " for "+damage.ToString(), Color.red);
				else
					console.AddMessage(attacker.Description + " hits " + defender.Description + " for "+damage.ToString(), Color.white);
				
				
				CreateDamageMarker(defender,damage);
				StartCoroutine(CreateExplosion(defender,false));
				Debug.Log ("Ship Damaged! : " + defender.Description + " : " + damage);

				Manager<PubSub>.Instance.Publish(GameEvent.OnShipDamaged, new ShipDamagedEventArgs {Ship = defender, Damage=damage, CriticalHit=criticalHit});
			}
			else
			{
				Manager<AudioManager>.Instance.Play(attacker.FireSound);
			}
		}
		else
		{
			Manager<AudioManager>.Instance.Play(attacker.FireSound);
		}
		
		// add in laser marker
		if (attacker.AttackRating > 0)
			FireLaser(attacker,defender,hit);
		
		if (!defender.IsAlive) 
		{
			Debug.Log ("Ship Killed! : " + defender.Description);
			Manager<PubSub>.Instance.Publish(GameEvent.OnShipDestroyed, new ShipDestroyedEventArgs {DeadShip = defender,IsAttacker = defender == _attacker});

			StartCoroutine(CreateExplosion(defender,true));
			
			return true;
		}

		return false;
	}
	
	void FireLaser(ShipInfo attacker, ShipInfo defender, bool hit)
	{
		GameObject orb = (GameObject)Instantiate(attacker.Team ==0 ? HumanLaserPrefab : NautilidLaserPrefab);
		
		LaserBolt marker = orb.GetComponent<LaserBolt>();
		
		Vector3 boltTarget = defender.gameObject.transform.position;
		boltTarget.x += UnityEngine.Random.Range(0f,defender.Size.X);
		boltTarget.z -= UnityEngine.Random.Range(0f,defender.Size.Y);
		
		marker.Fire(attacker.gameObject,boltTarget, hit );
	}

	void SelectAttacker()
	{
		int index;

		if (Attackers.Count == 1)
			index = 0;
		else
			index = UnityEngine.Random.Range(0,Attackers.Count);

		_attacker = Attackers[index];
	}

	void SelectDefender()
	{
		int index;

		if (Defenders.Count == 1)
			index = 0;
		else
			index = UnityEngine.Random.Range(0,Defenders.Count);

		_defender = Defenders[index];
	}

	void CreateDamageMarker(ShipInfo ship, int damage)
	{
		GameObject marker = (GameObject)Instantiate(damageMarkerPrefab);

		DamageMarker dm = marker.GetComponent<DamageMarker>();
		dm.Init(ship.gameObject, damage.ToString());
	}

	IEnumerator CreateExplosion(ShipInfo ship, bool death)
	{
		yield return new WaitForSeconds(0.15f);

		Explosions ex = ship.gameObject.GetComponent<Explosions>();
		
		if (ex != null)
		{
			if (death == false)
				ex.HitExplosion();	
			else
			{
				yield return new WaitForSeconds(0.5f);

				ex.DeathExplosion();
			}
		}
	}

	void ResetOrientation()
	{
		foreach (ShipInfo ship in Attackers)
		{
			Orientation o = ship.gameObject.GetComponent<Orientation>();
			if (o != null)
				o.ResetOrientation();
		}

		foreach (ShipInfo ship in Defenders)
		{
			Orientation o = ship.gameObject.GetComponent<Orientation>();
			if (o != null)
				o.ResetOrientation();
		}
	}

	struct CombatMessage
	{
		public string message;
		public Color color;

		public CombatMessage(string msg, Color col)
		{
			message = msg;
			color = col;
		}
	}
	
	public static int RollDice(int upperValue)
	{
		int noOfDice = Mathf.CeilToInt(upperValue/10.0f);
		
		int sum = 0;
		for (int i=0 ; i<noOfDice ; i++)
		{
			// The last die is limited to the remainder, unless the value is a whole number of dice.
			if (i != noOfDice - 1 || upperValue%10 == 0)
				sum += UnityEngine.Random.Range(1,10);
			else
				sum += UnityEngine.Random.Range(1,upperValue%10);
		}
		
		return sum;
	}
}
