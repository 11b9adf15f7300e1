/*
 * Builds one complete game in two stages. First, with no world current, it makes the shared
 * explosion and crosshair, five weapons with their projectiles, the player, the crate and two
 * kinds of enemy as prefabs, and wires them to one another. Then it creates a World, and the scene
 * objects made after that receive those prefabs in their fields. Several prefabs hold the very
 * same explosion and crosshair instances. Each call makes fresh objects, so two calls give two
 * games with separate prefabs.
 */
using UnityEngine;

/// <summary>
/// Plays the part of the scene file and the editor: builds the prefabs and the level as plain objects, with
/// blank placeholders for the art, and sets their public fields as the inspector would.
/// </summary>
public static class Level
{
	/// <summary>
	/// Corner (-10, -10) plus size 20 gives a square from -10 to 10 on each axis, handed to both
	/// the crate and the enemy manager.
	/// </summary>
	public static readonly Rect terrainBounds = new Rect(-10, -10, 20, 20);

	// A new world, current, with the level in it and the menu on GUIManager.
	public static World Build(string playerName = "Player")
	{
		// With no current world each new GameObject is a prefab outside any scene; clearing it
		// here keeps an earlier game's world from collecting these prefabs.
		World.current = null;
		GameObject explosion = new GameObject("Explosion");
		explosion.AddComponent<ParticleSystem>();
		Texture crosshair = new Texture { name = "Crosshair" };

		FireBlaster blaster = Weapon<FireBlaster>("Blaster Rifle");
		blaster.crosshair = crosshair;
		// Mass 10, no gravity and size 0, so Projectile gives this shot no Collider; the machine
		// gun and revolver bullets are built the same way.
		blaster.blaster = Projectile("Blaster Shot", 10, false, 0);
		blaster.blaster.AddComponent<BlasterScript>().explosion = explosion;
		MachinGun machineGun = Weapon<MachinGun>("Machine Gun");
		machineGun.crosshair = crosshair;
		machineGun.bullet = Projectile("Machine Gun Bullet", 10, false, 0);
		machineGun.bullet.AddComponent<BulletMGScript>().explosion = explosion;
		FireRevolver revolver = Weapon<FireRevolver>("Revolver");
		revolver.crosshair = crosshair;
		revolver.bullet = Projectile("Revolver Bullet", 10, false, 0);
		revolver.bullet.AddComponent<BulletRVScript>().explosion = explosion;
		FireGrenade grenade = Weapon<FireGrenade>("Grenade Launcher");
		grenade.crosshair = crosshair;
		// Grenade and rocket are the only projectiles with gravity and a 0.3 collider; the
		// rocket's mass is 5 instead of 10.
		grenade.grenade = Projectile("Grenade", 10, true, 0.3f);
		grenade.grenade.AddComponent<GrenadeScript>().explosion = explosion;
		FireRocket rocket = Weapon<FireRocket>("Rocket Launcher");
		rocket.crosshair = crosshair;
		rocket.rocket = Projectile("Rocket", 5, true, 0.3f);
		rocket.rocket.AddComponent<RocketScript>().explosion = explosion;

		GameObject player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<Rigidbody>().freezeRotation = true;
		player.AddComponent<Collider>().size = new Vector3(1, 2, 1);
		player.AddComponent<Renderer>();
		player.AddComponent<NetworkView>();
		// The head carries its own NetworkView, which the weapon held under it checks.
		Child(player, "CameraHead", new Vector3(0, 0.8f, 0)).gameObject.AddComponent<NetworkView>();
		PlayerStat stat = player.AddComponent<PlayerStat>();
		stat.bigHealthBarTexture = new Texture { name = "HealthBar" };
		stat.hurtTexture = new Texture { name = "Hurt" };
		stat.GUIFont = new Font();
		// The weapon prefabs in a fixed order, blaster at index 0 through rocket launcher at 4;
		// the array holds the prefabs themselves.
		player.AddComponent<WeaponManager>().weapons = new[] { blaster.gameObject, machineGun.gameObject, revolver.gameObject, grenade.gameObject, rocket.gameObject };
		player.AddComponent<CursorControl>();
		player.AddComponent<MovementUpdate>();
		player.AddComponent<PlayerInfoForOther>();

		GameObject crate = new GameObject("Crate") { tag = "Crate" };
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<Collider>();
		crate.AddComponent<Renderer>();
		crate.AddComponent<NetworkView>();
		crate.AddComponent<CrateBehaviour>();

		// Ennemy gives this prefab a 2-unit collider, a HealthBar child 2 units up and the tag
		// "Ennemy"; the boss below gets size 3 and the tag "Boss".
		EnnemyBehaviour ennemy = Ennemy("Ennemy", 2).AddComponent<EnnemyBehaviour>();
		// This depends on the child name that Ennemy gives; any other name would make FindChild
		// return null and the .gameObject access fail.
		ennemy.healthBar = ennemy.transform.FindChild("HealthBar").gameObject;
		ennemy.healingSphere = new GameObject("HealingSphere");
		ennemy.explosion = explosion;
		ennemy.damageAmplitude = 10;
		BossBehaviour boss = Ennemy("Boss", 3).AddComponent<BossBehaviour>();
		boss.healthBar = boss.transform.FindChild("HealthBar").gameObject;
		boss.bigHealingSphere = new GameObject("BigHealingSphere");
		boss.explosion = explosion;
		// Only the boss has its health set here; the common enemy keeps the health its class
		// starts with.
		boss.health = 30;
		boss.damageAmplitude = 25;

		World world = new World();
		GameObject gameManager = new GameObject("GameManager");
		int[] crateNeededPerLevel = new int[50];
		for (int level = 0; level < crateNeededPerLevel.Length; level++)
			crateNeededPerLevel[level] = (level + 1) * (level + 2);
		gameManager.AddComponent<GameManager>().crateNeededPerLevel = crateNeededPerLevel;
		gameManager.AddComponent<SpawnScript>().player = player.transform;
		CrateManager crateManager = gameManager.AddComponent<CrateManager>();
		crateManager.crate = crate;
		crateManager.terrainBounds = terrainBounds;
		EnnemyManager ennemyManager = gameManager.AddComponent<EnnemyManager>();
		ennemyManager.ennemy = ennemy.gameObject;
		ennemyManager.boss = boss.gameObject;
		ennemyManager.terrainBounds = terrainBounds;
		new GameObject("GUIManager").AddComponent<Multiplayer>().playerName = playerName;
		GameObject floor = new GameObject("Floor") { tag = "Floor" };
		floor.AddComponent<Collider>().size = new Vector3(40, 2, 40);
		floor.transform.position = new Vector3(0, -1, 0);
		// Four spawn points at (±5, 1, ±5), one at each corner of a square around the origin.
		foreach (Vector3 at in new[] { new Vector3(-5, 1, -5), new Vector3(5, 1, -5), new Vector3(-5, 1, 5), new Vector3(5, 1, 5) })
			new GameObject("Spawn") { tag = "Spawn" }.transform.position = at;
		return world;
	}

	/// <summary>
	/// The parent is set before localPosition, because setting the parent keeps the world position;
	/// assigning localPosition afterwards makes the offset relative to the parent.
	/// </summary>
	static Transform Child(GameObject parent, string name, Vector3 localPosition)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent.transform;
		child.localPosition = localPosition;
		return child;
	}

	// The shooting point's x axis looks forward: the scripts fire along it.
	static T Weapon<T>(string name) where T : Weapons
	{
		GameObject weapon = new GameObject(name);
		weapon.AddComponent<Renderer>();
		// A -90° turn about y maps the child's local x axis (1, 0, 0) to (0, 0, 1), the weapon's
		// forward, with the point 1 unit ahead.
		Child(weapon, "ShootingPoint", new Vector3(0, 0, 1)).localRotation = Quaternion.Euler(0, -90, 0);
		return weapon.AddComponent<T>();
	}

	/// <summary>
	/// A size of 0 or less adds no Collider, leaving the projectile with only a Rigidbody and a
	/// Renderer.
	/// </summary>
	static GameObject Projectile(string name, float mass, bool useGravity, float size)
	{
		GameObject projectile = new GameObject(name);
		Rigidbody body = projectile.AddComponent<Rigidbody>();
		body.mass = mass;
		body.useGravity = useGravity;
		if (size > 0)
			projectile.AddComponent<Collider>().size = new Vector3(size, size, size);
		projectile.AddComponent<Renderer>();
		return projectile;
	}

	static GameObject Ennemy(string name, float size)
	{
		GameObject ennemy = new GameObject(name) { tag = name };
		ennemy.AddComponent<Rigidbody>();
		ennemy.AddComponent<Collider>().size = new Vector3(size, size, size);
		Child(ennemy, "Sphere", new Vector3()).gameObject.AddComponent<Renderer>();
		Child(ennemy, "HealthBar", new Vector3(0, size, 0)).gameObject.AddComponent<Renderer>();
		return ennemy;
	}
}
