/*
 * Builds ship GameObjects for the battle grid from per-type prefabs and a fixed set of stats.
 * CreateShip instantiates the model at a grid position, attaches a ShipInfo filled by AddShipInfo
 * and AddShipStats, then adds a box collider sized from ShipInfo.Size, a child health bar and, for
 * AI ships, an AIBrain. GetShipSprite, GetShipSize and Cost answer per-type lookups without
 * creating anything, and each switch throws NotImplementedException for a type it does not list.
 */
using System;
using UnityEngine;

public class ShipFactory : MonoBehaviour
{
		public Texture2D HumanFighterTexture;
		public Texture2D HumanBomberTexture;
		public Texture2D HumanCorvetteTexture;
		public Texture2D HumanDestroyerTexture;
		public Texture2D HumanTransportTexture;
		public Texture2D NautilidFighterTexture;
		public Texture2D NautilidBomberTexture;
		public Texture2D NautilidGunshipTexture;
		public Texture2D NautilidWarriorTexture;
		public Texture2D NautilidHiveTexture;
		public Texture2D NautilidTransportTexture;
	
		public GameObject HumanMissile;		
		public GameObject NautilidMissile;

	
		public GameObject HumanFighterModel;
		
		public GameObject HumanBomberModel;		
		public GameObject HumanCorvetteModel;		
		public GameObject HumanDestroyerModel;		
		public GameObject HumanTransportModel;		
		public GameObject NautilidFighterModel;
		
		public GameObject NautilidBomberModel;		
		public GameObject NautilidGunshipModel;		
		public GameObject NautilidWarriorModel;		
		public GameObject NautilidHiveModel;		
		public GameObject NautilidTransportModel;
		public AudioClip HumanFireSound;
		public AudioClip NautilidFireSound;
	
		public GameObject HealthBarPrefab;
		
		private SpriteFactory _spriteFactory;
	
		/// <summary>
		/// Cost reads this table at the ShipType's integer value, so its order must follow
		/// ShipType's declaration order: five Human entries, then five Nautilid.
		/// </summary>
		private static int[] _cost = new int[] {
			5, 9, 22, 31, 0, // Human
			5, 10, 25, 36, 60 // Nautilid
		};
	
		// Use this for initialization
		void Awake ()
		{
				// Needs a scene object named exactly SpriteFactory that carries that component, or
				// this lookup fails.
				_spriteFactory = GameObject.Find ("SpriteFactory").GetComponent<SpriteFactory> ();
		}
	
		public static int Cost (ShipType type)
		{
				// Returns the table entry at the enum's integer value; for example, value 7 gives
				// 25.
				return _cost [(int)type];
		}

		public Texture2D GetShipSprite (ShipType type)
		{
				// A type listed in the switch but whose texture is unassigned in the inspector
				// still returns null.
				Texture2D spriteToReturn = null;
				switch (type) {
				case ShipType.HumanFigher:
						spriteToReturn = HumanFighterTexture; 
						break;
				case ShipType.HumanHeavyFighter:
						spriteToReturn = HumanBomberTexture; 
						break;
				case ShipType.HumanCorvette: 
						spriteToReturn = HumanCorvetteTexture; 
						break;
				case ShipType.HumanDestroyer: 
						spriteToReturn = HumanDestroyerTexture; 
						break;
				case ShipType.HumanTransport: 
						spriteToReturn = HumanTransportTexture; 
						break;
				case ShipType.NautilidFighter: 
						spriteToReturn = NautilidFighterTexture; 
						break;
				case ShipType.NautilidBomber: 
						spriteToReturn = NautilidBomberTexture; 
						break;
				case ShipType.NautilidGunship: 
						spriteToReturn = NautilidGunshipTexture; 
						break;
				case ShipType.NautilidWarrior: 
						spriteToReturn = NautilidWarriorTexture; 
						break;
				case ShipType.NautilidHive: 
						spriteToReturn = NautilidHiveTexture; 
						break;
				case ShipType.NautilidTransport: 
						spriteToReturn = NautilidTransportTexture; 
						break;
				default :
						throw new NotImplementedException ("Ship type not implemented : " + type.ToString ());
				}
				
				return spriteToReturn;
		}

		public Point GetShipSize (ShipType type)
		{
				// These footprints, X by Y grid cells, repeat the sizes CreateShip passes to
				// CreateShipModel and AddShipInfo, so a change belongs in both places.
				Point sizeToReturn = Point.Zero;
				switch (type) {
				case ShipType.HumanFigher:
						sizeToReturn = new Point (1, 1); 
						break;
				case ShipType.HumanHeavyFighter:
						sizeToReturn = new Point (2, 2); 
						break;
				case ShipType.HumanCorvette: 
						sizeToReturn = new Point (4, 2); 
						break;
				case ShipType.HumanDestroyer: 
						sizeToReturn = new Point (5, 3); 
						break;
				case ShipType.HumanTransport: 
						sizeToReturn = new Point (3, 2); 
						break;
				case ShipType.NautilidFighter: 
						sizeToReturn = new Point (1, 1); 
						break;
				case ShipType.NautilidBomber: 
						sizeToReturn = new Point (2, 2); 
						break;
				case ShipType.NautilidGunship: 
						sizeToReturn = new Point (4, 2); 
						break;
				case ShipType.NautilidWarrior: 
						sizeToReturn = new Point (5, 4); 
						break;
				case ShipType.NautilidHive: 
						sizeToReturn = new Point (6, 4); 
						break;
				case ShipType.NautilidTransport: 
						sizeToReturn = new Point (3, 3); 
						break;
				default :
						throw new NotImplementedException ("Ship type not implemented : " + type.ToString ());
				}
		
				return sizeToReturn;
		}

		public GameObject CreateShip (ShipType type, float gridX, float gridY, bool aiControlled)
		{
				// Every case sets both locals before the shared steps below, and the default
				// throws, so the later steps always get a ship.
				GameObject shipToReturn = null;
				ShipInfo shipInfo = null;
				switch (type) {
				case ShipType.HumanFigher:
						shipToReturn = CreateShipModel (HumanFighterModel, gridX, gridY, 1, 1);
						// The arguments after the size are missile count, range and movement rate;
						// fighters carry no missiles and so get no MissileType.
						shipInfo = AddShipInfo (shipToReturn, ShipType.HumanFigher, new Point (1, 1), 0, 9, 12.0f);
						shipInfo.FireSound = HumanFireSound;
						// Health 8 and power 100, which AddShipStats splits into attack 50 and
						// defence 50; the flags are can critically hit, can be critically hit, can
						// heal and can repair.
						AddShipStats (shipInfo, 8, 100, true, false, false, false);
						
						break;
				case ShipType.HumanHeavyFighter:
						shipToReturn = CreateShipModel (HumanBomberModel, gridX, gridY, 2, 2);
						shipInfo = AddShipInfo (shipToReturn, ShipType.HumanHeavyFighter, new Point (2, 2), 1, 7, 9.0f);
						shipInfo.MissileType = HumanMissile;
						shipInfo.FireSound = HumanFireSound;
						AddShipStats (shipInfo, 12, 110, false, true, false, false);
						break;
				case ShipType.HumanCorvette: 
						shipToReturn = CreateShipModel (HumanCorvetteModel, gridX, gridY, 4, 2);
						shipInfo = AddShipInfo (shipToReturn, ShipType.HumanCorvette, new Point (4, 2), 2, 6, 7.0f);
						shipInfo.MissileType = HumanMissile; 
						shipInfo.FireSound = HumanFireSound;
						AddShipStats (shipInfo, 25, 120, false, true, false, true);
						break;
				case ShipType.HumanDestroyer: 
						shipToReturn = CreateShipModel (HumanDestroyerModel, gridX, gridY, 5, 3);
						shipInfo = AddShipInfo (shipToReturn, ShipType.HumanDestroyer, new Point (5, 3), 3, 6, 5.0f);
						shipInfo.MissileType = HumanMissile;
						shipInfo.FireSound = HumanFireSound;
						AddShipStats (shipInfo, 30, 130, false, true, false, true);
						break;
				case ShipType.HumanTransport: 
						shipToReturn = CreateShipModel (HumanTransportModel, gridX, gridY, 3, 2);
						shipInfo = AddShipInfo (shipToReturn, ShipType.HumanTransport, new Point (3, 2), 0, 5, 5.0f);
						// AddShipStats writes both ratings from power 0, so the overrides on the
						// next two lines must come after it or they would be overwritten.
						AddShipStats (shipInfo, 5, 0, false, false, false, true);
						shipInfo.AttackRating = 0;
						shipInfo.DefenceRating = 60;
						break;
				case ShipType.NautilidFighter: 
						shipToReturn = CreateShipModel (NautilidFighterModel, gridX, gridY, 1, 1);
						shipInfo = AddShipInfo (shipToReturn, ShipType.NautilidFighter, new Point (1, 1), 0, 8, 12.0f);
						AddShipStats (shipInfo, 8, 90, true, false, true, false);
						shipInfo.FireSound = NautilidFireSound;
						break;
				case ShipType.NautilidBomber: 
						shipToReturn = CreateShipModel (NautilidBomberModel, gridX, gridY, 2, 2);
						shipInfo = AddShipInfo (shipToReturn, type, new Point (2, 2), 1, 7, 9.0f);
						shipInfo.MissileType = NautilidMissile;
						shipInfo.FireSound = NautilidFireSound;
						// Power 102 halves to attack 51 and defence 51; every Nautilid case sets
						// canHeal, while only the larger Human ships and the transport set
						// canRepair.
						AddShipStats (shipInfo, 10, 102, false, true, true, false);
						break;
				case ShipType.NautilidGunship: 
						shipToReturn = CreateShipModel (NautilidGunshipModel, gridX, gridY, 4, 2);
						shipInfo = AddShipInfo (shipToReturn, type, new Point (4, 2), 2, 6, 7.0f);
						shipInfo.MissileType = NautilidMissile;
						shipInfo.FireSound = NautilidFireSound;
						AddShipStats (shipInfo, 21, 114, false, true, true, false);
						break;
				case ShipType.NautilidWarrior: 
						shipToReturn = CreateShipModel (NautilidWarriorModel, gridX, gridY, 5, 4);
						shipInfo = AddShipInfo (shipToReturn, type, new Point (5, 4), 3, 6, 5.0f);
						shipInfo.MissileType = NautilidMissile;
						shipInfo.FireSound = NautilidFireSound;
						AddShipStats (shipInfo, 27, 124, false, true, true, false);
						break;
				case ShipType.NautilidHive: 
						shipToReturn = CreateShipModel (NautilidHiveModel, gridX, gridY, 6, 4);
						// The hive gets five missiles, range 0 and movement rate 1.0.
						shipInfo = AddShipInfo (shipToReturn, type, new Point (6, 4), 5, 0, 1.0f);
						shipInfo.MissileType = NautilidMissile;
						shipInfo.FireSound = NautilidFireSound;
						AddShipStats (shipInfo, 100, 90, true, false, true, false);
						break;
				case ShipType.NautilidTransport: 
						shipToReturn = CreateShipModel (NautilidTransportModel, gridX, gridY, 3, 3);
						// Stats as the Human transport's, with the Nautilid flags.
						shipInfo = AddShipInfo (shipToReturn, type, new Point (3, 3), 0, 6, 5.0f);
						AddShipStats (shipInfo, 5, 0, false, false, true, false);
						shipInfo.DefenceRating = 60;
						break;
				default :
						throw new NotImplementedException ("Ship type not implemented : " + type.ToString ());
				}
		
				// Runs after AddShipInfo because AddCollider reads ShipInfo.Size, and it keeps any
				// collider the prefab already has.
				AddCollider (shipToReturn);
				// The bar is parented to the ship, so it follows the ship's transform.
				AddHealthBar (shipToReturn);
		
				// Player ships get no AIBrain, so ShipInfo.Brain stays null for them.
				if (aiControlled) {
						AIBrain brain = shipToReturn.AddComponent<AIBrain> ();
						shipInfo.Brain = brain;
						// Fighters swarm at 0.5 and bombers at 0.25, and the transport gets
						// aggression 0; other types keep AIBrain's own defaults.
						if (type == ShipType.NautilidFighter) {
								brain.SwarmFactor = 0.5f;
						} else if (type == ShipType.NautilidBomber) {
								brain.SwarmFactor = 0.25f;
						} else if (type == ShipType.NautilidTransport) {
								brain.Aggression = 0.0f;
						}
				}
				return shipToReturn;
		}
	
		/// <summary>
		/// Places a flat textured object from SpriteFactory instead of a prefab, using the same
		/// grid-to-world mapping as CreateShipModel.
		/// </summary>
		private GameObject CreateShipSprite (Texture2D texture, float x, float y, int w, int h)
		{
				GameObject shipPlate = _spriteFactory.CreateSprite (texture, w, h);
				// Grid X maps to world x and grid Y to negative world z, lifted to height 0.5;
				// cell (3, 2) lands at (3, 0.5, -2).
				Vector3 position = new Vector3 (x, 0.5f, -y);
				shipPlate.transform.position = position;
				return shipPlate;
		}
	
		private GameObject CreateShipModel (GameObject prefab, float x, float y, int w, int h)
		{
				GameObject shipModel = (GameObject)Instantiate (prefab);
				Vector3 position = new Vector3 (x, 0.5f, -y);
				shipModel.transform.position = position;
				return shipModel;
		}

		/// <summary>
		/// Starts the ship fully armed, with Missiles equal to MaxMissiles and MissileCountdown at
		/// 0. AddComponent runs ShipInfo.Awake at once, so Awake's reset of MissileType happens
		/// before CreateShip assigns one.
		/// </summary>
		private ShipInfo AddShipInfo (GameObject ship, ShipType shipType, Point size, int missiles, int range, float movementRate)
		{
				ShipInfo shipInfo = ship.AddComponent<ShipInfo> ();
				shipInfo.ShipType = shipType;
				shipInfo.Size = size;
				shipInfo.MaxMissiles = missiles;
				shipInfo.Missiles = missiles;
				shipInfo.MissileCountdown = 0;
				shipInfo.Range = range;
				shipInfo.MovementRate = movementRate;
				return shipInfo;
		}

		/// <summary>
		/// Current and maximum life get the same value, so a new ship starts at full health, and
		/// the LifePoints write is accepted because Awake has already set IsAlive. Power is halved
		/// with integer division into both ratings: 120 gives 60 and 60, and an odd 25 would give
		/// 12 and 12.
		/// </summary>
		private void AddShipStats (ShipInfo ship, int health, int power, bool canCriticallyHit, bool canBeCriticallyHit, bool canHeal, bool canRepair)
		{
		
				ship.LifePoints = health;
				ship.MaxLifePoints = health;
				ship.AttackRating = power / 2;
				ship.DefenceRating = power / 2;
				ship.CanDoCriticalHit = canCriticallyHit;
				ship.CanBeCriticallyHit = canBeCriticallyHit;
				ship.CanHeal = canHeal;
				ship.CanRepair = canRepair;
		}

		private void AddCollider (GameObject ship)
		{
				if (ship.collider != null) {
						return; // if has collider to begin, just leave it
				}
			
				ShipInfo shipInfo = ship.GetComponent<ShipInfo> ();
				// Without a ShipInfo there is no footprint to size from, so no collider is added.
				if (shipInfo == null) {
						return;
				}
			
				BoxCollider collider = ship.AddComponent<BoxCollider> ();
				// The box spans the footprint with height 1, and the centre offset puts it over
				// the cells toward +x and -z from the ship's origin: a 5 by 3 destroyer gets size
				// (5, 1, 3) and centre (2.5, 0, -1.5).
				collider.size = new Vector3 (shipInfo.Size.X, 1, shipInfo.Size.Y);
				collider.center = new Vector3 (shipInfo.Size.X / 2.0f, 0, -shipInfo.Size.Y / 2.0f);
		}

		private void AddHealthBar (GameObject ship)
		{
				// Each ship gets its own bar instance, handed the ship through SetTarget before
				// being parented.
				GameObject healthbar = Instantiate (HealthBarPrefab) as GameObject;
				Healthbar healthbarComponent = healthbar.GetComponent<Healthbar> ();
				healthbarComponent.SetTarget (ship);
				healthbar.transform.parent = ship.transform;
		}
}
