using UnityEngine;

/// <summary>
/// Prefabs of the battle scene: ship models, missiles, lasers, health bars, explosions and obstacles,
/// each a blank stand-in for the imported model with the components the scripts look for.
/// </summary>
public static class BattlePrefabs
{
	/// <summary>
	/// A ship model: a renderer child covering width x height cells from the ship's corner, the
	/// explosions, the orientation and either engines (humans) or tentacles (Nautilids).
	/// </summary>
	public static GameObject ShipPrefab(string name, int width, int height, bool nautilid, GameObject flare, Material deadMaterial)
	{
		GameObject ship = Player.Prefab(name);
		GameObject model = Rendered(Child(ship, "Model"));
		model.transform.localPosition = new Vector3(width / 2f, 0, -height / 2f);
		model.transform.localScale = new Vector3(width, 0.5f, height);

		Explosions explosions = ship.AddComponent<Explosions>();
		explosions.hitExplosions = new Detonator[] { Blast(ship, "HitExplosion"), Blast(ship, "HitExplosion") };
		explosions.deathExplosion = Blast(ship, "DeathExplosion");
		explosions.smallExplosion = Art.Clip();
		explosions.largeExplosion = Art.Clip();
		explosions.explosionFlare = flare;
		explosions.deadMaterial = deadMaterial;

		ship.AddComponent<Orientation>().transformToOrientate = model.transform;
		if (nautilid)
		{
			ship.AddComponent<TentacleAnimation>().animation = model.AddComponent<Animation>();
		}
		else
		{
			ship.AddComponent<Engines>().engines = new ParticleEmitter[] { Child(ship, "Engine").AddComponent<ParticleEmitter>() };
		}
		return ship;
	}

	public static GameObject MissilePrefab(string name, GameObject explosion)
	{
		GameObject missile = Player.Prefab(name);
		Rendered(Child(missile, "Model"));
		Missile m = missile.AddComponent<Missile>();
		m.Sprite = Art.Texture(name);
		m.detonationExplosion = explosion;
		return missile;
	}

	public static GameObject LaserPrefab(string name)
	{
		GameObject laser = Player.Prefab(name);
		laser.AddComponent<LaserBolt>().laserSpriteTexture = Art.Texture(name);
		return laser;
	}

	public static GameObject HealthBarPrefab()
	{
		GameObject bar = Player.Prefab("HealthBar");
		Healthbar healthbar = bar.AddComponent<Healthbar>();
		healthbar.blackTexture = Art.Texture("Black");
		healthbar.healthBarTexture = Art.Texture("HealthBar", 24, 4);
		return bar;
	}

	public static GameObject ExplosionPrefab(string name)
	{
		GameObject explosion = Player.Prefab(name);
		explosion.AddComponent<Detonator>().duration = 1f;
		return explosion;
	}

	public static GameObject AsteroidPrefab(string name, int size, GameObject rock)
	{
		GameObject asteroid = Player.Prefab(name);
		Asteroid a = asteroid.AddComponent<Asteroid>();
		a.size = size;
		a.models = new GameObject[] { rock };
		return asteroid;
	}

	public static GameObject MinePrefab()
	{
		GameObject mine = Player.Prefab("NautilidMine");
		NautilidMine m = mine.AddComponent<NautilidMine>();
		m.size = 1;
		m.explosion = Blast(mine, "Explosion");
		m.explosion.duration = 2f;
		m.mesh = Rendered(Child(mine, "Mesh"));
		m.explosionSound = Art.Clip();
		return mine;
	}

	/// <summary>
	/// A plain prefab with a renderer (sprite quads, asteroid rocks, explosion flares).
	/// </summary>
	public static GameObject RenderedPrefab(string name)
	{
		return Rendered(Player.Prefab(name));
	}

	static GameObject Rendered(GameObject go)
	{
		go.AddComponent<MeshRenderer>().material = Art.Material();
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static Detonator Blast(GameObject parent, string name)
	{
		Detonator detonator = Child(parent, name).AddComponent<Detonator>();
		detonator.duration = 1f;
		return detonator;
	}
}
