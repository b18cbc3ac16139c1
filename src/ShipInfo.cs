/*
 * Per-ship component holding a ship's type, footprint, combat stats and turn state, filled in by
 * ShipFactory right after AddComponent. Life changes go through LifePoints, which clamps at 0 and
 * marks the ship dead; after that, further life writes and tint changes are ignored. Position and
 * Area convert between world coordinates and grid cells, with grid Y stored as negative world z.
 */
using System;
using UnityEngine;

public class ShipInfo : MonoBehaviour
{
		public ShipType ShipType;
		public int ShipIndex;
		public int Team;
		public Point Size;
		public bool IsAlive;
		public int MaxLifePoints;
		public int MaxMissiles;
		public int Missiles;
		public int MissileCountdown;
		public GameObject MissileType;
		public AudioClip FireSound;
		public int Range;
		public int AttackRating;
		public int DefenceRating;
		public float MovementRate;
		public bool Moved;
		public bool IsOnAutopilot;
		public bool DontCarryForward;
		public bool CanHeal;
		public bool CanRepair;
		public bool CanDoCriticalHit;
		public bool CanBeCriticallyHit;
		public int RepairCountdown;
		public bool CanUndoMovement;
		public Point InitialPosition;		
		public AIBrain Brain;
		public Point AutoPilotDest;
		private float defaultOrientation;
		private int _lifePoints;
	
		public static ShipInfo NoShip = new ShipInfo (); // used in some cases where ship value is unavailable
	
		/// <summary>
		/// Init instance
		/// </summary>
		public void Awake ()
		{				
				IsAlive = true;
				MissileType = null;
				IsOnAutopilot = false;
		}
	
		public void Start ()
		{
				// Start runs after CreateShip has set the life values, so the first tint already
				// reflects full health.
				TintColor = HealthShade;
		}
	
		/// <summary>
		/// False when the ship has no missiles, is still counting down, or has Moved set, which
		/// FireMissile also sets.
		/// </summary>
		public bool CanFireMissile {
				get {
						if (MaxMissiles == 0 || Missiles == 0)
								return false;
						if (MissileCountdown > 0)
								return false;
						if (Moved)
								return false;
						return true;
				}
		}

		public bool CanDoRepairs {
				get {
						if (!CanRepair) {
								return false;
						}
						if (LifePoints == MaxLifePoints) {
								return false;
						}
						return true;
				}
		}
	
		public int PowerPoints {
				get { return AttackRating + DefenceRating; }
		}

		public Point Position {
				get { return new Point (gameObject.transform.position); }
				set {
						Vector3 position = new Vector3 (value.X, 0, -value.Y);
						gameObject.transform.position = position;
				}
		}
	
		public Rectangle Area {
		
				get {
						// The casts truncate toward zero, so a ship at world (3.7, 0.5, -2.2)
						// reports cell (3, 2).
						return new Rectangle ((int)transform.position.x, (int)(-transform.position.z), this.Size);
				}
		}

		public Color TintColor {
				set {
						if (IsAlive) {
								// Needs a MeshRenderer on the ship or a child; reading material
								// gives this renderer its own material instance, so the tint does
								// not spread to other ships.
								Renderer renderer = gameObject.GetComponentInChildren<MeshRenderer> ();
								renderer.material.color = value;
						}
				}
		}
	
		public Color HealthShade {
				get {
						// Brightness runs from 0.5 at zero life to 1.0 at full life: 4 of 8 points
						// gives 0.5 + 0.5 / 2 = 0.75.
						float br = 0.5f + (float)this.LifePoints / this.MaxLifePoints / 2.0f;
						return new Color (br, br, br, 1);
				}
		}
	
		public int LifePoints {
				get { return _lifePoints; }
				set {
						if (!IsAlive) {
								return;
						}
						_lifePoints = value;
						if (_lifePoints <= 0) {
								_lifePoints = 0;
								IsAlive = false;
						}
				}
		}

		public string Description {
				get {
						switch (ShipType) {
						case ShipType.HumanFigher:
								return "Fighter";
						case ShipType.HumanHeavyFighter:
								return "Heavy Fighter";
						case ShipType.HumanCorvette:
								return "Corvette";
						case ShipType.HumanDestroyer:
								return "Destroyer";
						case ShipType.HumanTransport:
								return "Transport";
						case ShipType.NautilidFighter:
								return "Krill";
						case ShipType.NautilidBomber:
								return "Sentinel";
						case ShipType.NautilidGunship:
								return "Guardian";
						case ShipType.NautilidWarrior:
								return "Warrior";
						case ShipType.NautilidHive:
								return "Hive";
						}
						// Types without a case, such as NautilidTransport, fall back to the enum
						// name.
						return ShipType.ToString ();
				}
		}

		public Missile FireMissile (GameObject target)
		{
				// MissileType must be set, which CreateShip does only for armed types; a failed
				// Launch destroys the clone and returns null without marking the ship Moved.
				GameObject missile = (GameObject)Instantiate (MissileType);
				Missile missileComponent = missile.GetComponent<Missile> ();
				ShipInfo targetInfo = target.GetComponent<ShipInfo> ();
				if (!missileComponent.Launch (this, targetInfo)) {
						Destroy (missile);
						return null;
				}
				Moved = true;
				return missileComponent;
		}

		public void Autopilot (Point dest)
		{
				IsOnAutopilot = true;
				AutoPilotDest = dest;
		}

		public override string ToString ()
		{
				return string.Format ("[ShipInfo: PowerPoints={0}, Position={1}, Area={2}, LifePoints={3}, Description={4}]", PowerPoints, Position, Area, LifePoints, Description);
		}
}
