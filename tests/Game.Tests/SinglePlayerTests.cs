/*
 * Drives one single-player game per test. The field initializer builds the level with seed 1,
 * clicks the single-player button and runs one frame. Each test then sets player stats, manager
 * fields or input, runs frames, and checks objects, health and drawn HUD text. Play.Quiet turns
 * off the crate and ennemy managers wherever a stray spawn would spoil a count, and Made creates a
 * single ennemy or boss on demand. GameObject.Find is called without setting World.current,
 * because the world built here stays current between frames.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Single-player play, through the menu's single-player button on the example's level.
/// </summary>
public class SinglePlayerTests
{
	readonly World game = Play.SinglePlayer();

	PlayerStat Stat { get { return Play.Player(game).GetComponent<PlayerStat>(); } }
	EnnemyManager Ennemies { get { return GameObject.Find("GameManager").GetComponent<EnnemyManager>(); } }

	GameObject Projectile(int weapon)
	{
		GameObject held = Play.Player(game).GetComponent<WeaponManager>().weapons[weapon];
		// The order must match the weapon indices: blaster, machine gun, revolver, grenade,
		// rocket. The ?. leaves a null for components that the held weapon lacks, and only the
		// entry at the same index as the weapon is returned.
		GameObject[] projectiles = { held.GetComponent<FireBlaster>()?.blaster, held.GetComponent<MachinGun>()?.bullet, held.GetComponent<FireRevolver>()?.bullet, held.GetComponent<FireGrenade>()?.grenade, held.GetComponent<FireRocket>()?.rocket };
		return projectiles[weapon];
	}

	// Over the terrainBounds, whose y range is the world's z.
	static bool InBounds(GameObject made)
	{
		Vector3 at = made.transform.position;
		return Level.terrainBounds.xMin <= at.x && at.x <= Level.terrainBounds.xMax && Level.terrainBounds.yMin <= at.z && at.z <= Level.terrainBounds.yMax;
	}

	// An ennemy or a boss made by the manager, started, with no other coming.
	GameObject Made(string tag)
	{
		Play.Quiet(game);
		if (tag == "Boss")
			Ennemies.CreateBoss();
		else
			Ennemies.CreateEnnemy();
		game.Frame();
		return Play.Tagged(game, tag)[0];
	}

	[Fact]
	public void TheSinglePlayerButtonSpawnsThePlayerAndStartsCratesAndEnnemies()
	{
		Assert.True(Play.AtASpawn(game, Play.Player(game)));
		Assert.True(GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer);
		game.Frame();
		Assert.Single(Play.Tagged(game, "Crate"));
		Assert.Single(game.objects, o => o.tag == "Ennemy" || o.tag == "Boss");
	}

	[Fact]
	public void ThePlayerWalksFromTheAxesOnlyWhileMovementUpdateIsEnabled()
	{
		Play.Quiet(game);
		Transform player = Play.Player(game).transform;
		float z = player.position.z;
		game.input["Vertical"] = 1;
		Play.Run(1, game);
		// One second with Vertical at 1 moves the player 6 units along z, checked to two decimal
		// places.
		Assert.Equal(6, player.position.z - z, 2);
		player.GetComponent<MovementUpdate>().enabled = false;
		z = player.position.z;
		Play.Run(1, game);
		Assert.Equal(z, player.position.z);
	}

	[Fact]
	public void TheCursorIsLockedDuringPlayUnlessTheMenuSetsCursorLocked()
	{
		game.Frame();
		Assert.True(game.lockCursor);
		GameObject.Find("GUIManager").GetComponent<Multiplayer>().cursorLocked = true;
		game.Frame();
		Assert.False(game.lockCursor);
	}

	[Fact]
	public void CratesFallFromHeightTenInsideTheBoundsTheFirstAtOnceThenEveryFiveSeconds()
	{
		Ennemies.enabled = false;
		var crates = Play.Drops(game, 10.5f, "Crate");
		Assert.Equal(3, crates.Count);
		// game.time is 0.02 after the setup frame, so 0.04 means the first crate came on Drops'
		// first frame.
		Assert.Equal(0.04f, crates[0].time, 3);
		// The 5.05 bound leaves room for a drop that lands a frame or two late at the 0.02 step.
		Assert.InRange(crates[2].time - crates[1].time, 5, 5.05f);
		Assert.All(crates, c => Assert.True(InBounds(c.made)));
	}

	[Fact]
	public void TouchingACrateRemovesItCountsItAndEquipsAWeaponUnderCameraHeadReplacingTheLast()
	{
		Play.Quiet(game);
		Play.PickUp(game);
		Assert.Empty(Play.Tagged(game, "Crate"));
		// Single player shows the count against the crates needed, 2 here, while the multiplayer
		// HUD shows the count alone.
		Assert.True(Play.Shows(game, "Crates : 1/2"));
		Assert.Equal("Blaster Rifle", Play.Held(game).name);
		Play.PickUp(game);
		// At level 0 only the first weapon is open, so the second pick-up gives the Blaster Rifle
		// again. Held would throw if both were still under CameraHead.
		Assert.Equal("Blaster Rifle", Play.Held(game).name);
	}

	[Fact]
	public void EachPickUpChoosesAmongTheWeaponsThatTheLevelUnlocks()
	{
		Play.Quiet(game);
		string[] names = Play.Player(game).GetComponent<WeaponManager>().weapons.Select(w => w.name).ToArray();
		int widest = 0;
		for (int i = 0; i < 12; i++)
		{
			// The level is read before each pick-up and is the upper bound for that pick's index.
			int level = Stat.GetLevel();
			Play.PickUp(game);
			int chosen = Array.IndexOf(names, Play.Held(game).name);
			Assert.InRange(chosen, 0, level);
			widest = Math.Max(widest, chosen);
		}
		// Over twelve pick-ups at seed 1 the level rises, so at least one pick must reach past
		// index 0.
		Assert.True(widest > 0);
	}

	[Fact]
	public void ReachingTheCratesNeededRaisesTheLevelHealsFiftyUpToAHundredAndAnnouncesTheWeapon()
	{
		Play.Quiet(game);
		// With needs of 2, 6 and 12, two crates reach level 1, six in total reach level 2, and
		// twelve stay at level 2.
		GameObject.Find("GameManager").GetComponent<GameManager>().crateNeededPerLevel = new[] { 2, 6, 12 };
		game.Frame();
		Stat.GetHurt(70);
		Stat.AddCrate();
		Stat.AddCrate();
		game.Frame();
		// Hurt by 70, the player is at 30, and the level-up's 50 gives 80. At level 2, 80 + 50 is
		// capped at 100.
		Assert.Equal(1, Stat.GetLevel());
		Assert.Equal(80, Stat.health);
		Assert.True(Play.Shows(game, "Level : 1"));
		Assert.True(Play.Shows(game, "Machine Gun unlocked"));
		for (int i = 0; i < 4; i++)
			Stat.AddCrate();
		game.Frame();
		Assert.Equal(2, Stat.GetLevel());
		Assert.Equal(100, Stat.health);
		Assert.Equal("Rocket Launcher", Play.Player(game).GetComponent<WeaponManager>().GetWeaponsName(9));
		// The last level of crateNeededPerLevel is the highest.
		for (int i = 0; i < 6; i++)
			Stat.AddCrate();
		game.Frame();
		Assert.Equal(2, Stat.GetLevel());
	}

	[Fact]
	public void EnnemiesAndBossesComeInsideTheBoundsAboutOneInFourABoss()
	{
		GameObject.Find("GameManager").GetComponent<CrateManager>().enabled = false;
		Ennemies.timeToSpawn = 1;
		// One ennemy a second for 40 seconds gives 40 drops, and at seed 1 between 4 and 18 of
		// them are bosses.
		var made = Play.Drops(game, 40, "Ennemy", "Boss");
		Assert.Equal(40, made.Count);
		Assert.InRange(made[1].time - made[0].time, 1, 1.05f);
		Assert.InRange(made.Count(m => m.made.tag == "Boss"), 4, 18);
		Assert.All(made, m => Assert.True(InBounds(m.made)));
	}

	[Fact]
	public void SpawnDelaysShortenByTheLevelOverFourForCratesInWholeSecondsAndOverFourAndAHalfForEnnemies()
	{
		Play.Player(game).transform.position = new Vector3(100, 1, 100);
		for (int i = 0; i < 20; i++)
			Stat.AddCrate();
		Play.Run(0.1f, game);
		Assert.Equal(4, Stat.GetLevel());
		// The two Drops calls run one after the other: crates are timed over the first ten seconds
		// and ennemies over the next ten.
		var crates = Play.Drops(game, 10, "Crate");
		var ennemies = Play.Drops(game, 10, "Ennemy", "Boss");
		// At level 4 the crate delay is 5 - 4/4 = 4 seconds. The ennemy bound 4.11 equals 5 -
		// 4/4.5, rounded down.
		Assert.InRange(crates[1].time - crates[0].time, 4, 4.05f);
		Assert.InRange(ennemies[1].time - ennemies[0].time, 4.11f, 4.16f);
	}

	[Fact]
	public void EnnemiesScaleWithTheLevelAndSteerAtThePlayerOnceGrounded()
	{
		Play.Quiet(game);
		for (int i = 0; i < 6; i++)
			Stat.AddCrate();
		Play.Run(0.1f, game);
		Ennemies.CreateEnnemy();
		Ennemies.CreateBoss();
		game.Frame();
		EnnemyBehaviour ennemy = Play.Tagged(game, "Ennemy")[0].GetComponent<EnnemyBehaviour>();
		BossBehaviour boss = Play.Tagged(game, "Boss")[0].GetComponent<BossBehaviour>();
		Assert.Equal(100, ennemy.speed, 1);
		Assert.Equal(9, ennemy.health);
		Assert.Equal(0.9f, ennemy.transform.FindChild("Sphere").renderer.material.color.g, 3);
		Assert.Equal(80, boss.speed, 1);
		Assert.Equal(34, boss.health);

		Vector3 player = Play.Player(game).transform.position;
		ennemy.transform.position = player + new Vector3(8, 0, 0);
		Play.Run(0.1f, game);
		// Starting 8 units away along x, the ennemy must close at least 1 unit in 0.1 seconds.
		Assert.True(ennemy.transform.position.x < player.x + 7);
		ennemy.GetHurt(3);
		game.Frame();
		// Health 9 less 3 leaves 6, so the bar's offset is (1 - 6/9) * 0.5 ≈ 0.167.
		Assert.Equal((1 - 6f / 9) * 0.5f, ennemy.healthBar.renderer.material.GetTextureOffset("_MainTex").y, 3);
	}

	[Theory]
	[InlineData("Ennemy", 90)]
	[InlineData("Boss", 75)]
	public void AnEnnemyThatTouchesThePlayerHurtsItAndBlowsUpWithNoDrop(string tag, int health)
	{
		// Placed on the player, the touch comes in the next frame's physics. An ennemy costs 10
		// health and a boss 25.
		Made(tag).transform.position = Play.Player(game).transform.position;
		game.Frame();
		Assert.Empty(Play.Tagged(game, tag));
		Assert.Equal(health, Stat.health);
		Assert.NotNull(GameObject.Find("Explosion"));
		Assert.Null(GameObject.Find("HealingSphere") ?? GameObject.Find("BigHealingSphere"));
	}

	[Fact]
	public void HoldingFire1FiresTheWeaponInHandEveryFireRateWhileTheCursorIsLocked()
	{
		Play.Quiet(game);
		Play.PickUp(game);
		game.input["Fire1"] = 1;
		Play.Run(1, game);
		// One second of Fire1 gives five Blaster Shots, which fits one shot per 0.2 seconds.
		Assert.Equal(5, game.objects.Count(o => o.name == "Blaster Shot"));
		Assert.True(Play.Shows(game, "Blaster Rifle"));
		Assert.Contains(game.drawn, d => d.image != null && d.image.name == "Crosshair");
		GameObject.Find("GUIManager").GetComponent<Multiplayer>().cursorLocked = true;
		Play.Run(1, game);
		// Still five: the shots already fired live for five seconds, and none are added while
		// cursorLocked is set.
		Assert.Equal(5, game.objects.Count(o => o.name == "Blaster Shot"));
	}

	[Theory]
	[InlineData(0, 5)]
	[InlineData(1, 2)]
	[InlineData(2, 5)]
	public void ShotsFlyAlongTheirUpAxisAndBlowUpOnWhatTheyHurt(int weapon, int damage)
	{
		BossBehaviour boss = Made("Boss").GetComponent<BossBehaviour>();
		boss.transform.position = new Vector3(6, 1.5f, 0);
		boss.speed = 0;
		// Rotated -90 about z, the shot's up axis points along +x, at the boss 6 units off at the
		// same height. The boss starts at 30 health and loses the weapon's damage.
		GameObject shot = (GameObject)UnityEngine.Object.Instantiate(Projectile(weapon), new Vector3(0, 1.5f, 0), Quaternion.Euler(0, 0, -90));
		Play.Run(1, game);
		Assert.Equal(30 - damage, boss.health);
		Assert.False(shot);
		Assert.NotNull(GameObject.Find("Explosion"));
	}

	[Theory]
	[InlineData(0, 5)]
	[InlineData(1, 2)]
	[InlineData(2, 5)]
	public void ShotsBlowUpOnTheFloorAndOnThePlayerThatTheyHurtOnceAndExpireAfterFiveSeconds(int weapon, int damage)
	{
		Play.Quiet(game);
		Vector3 player = Play.Player(game).transform.position;
		// A 180 turn about z points the first shot down at the floor. The second flies along +x
		// into the player 3 units away. The third flies straight up and meets nothing.
		GameObject down = (GameObject)UnityEngine.Object.Instantiate(Projectile(weapon), new Vector3(0, 1, 0), Quaternion.Euler(0, 0, 180));
		GameObject hit = (GameObject)UnityEngine.Object.Instantiate(Projectile(weapon), player - new Vector3(3, 0, 0), Quaternion.Euler(0, 0, -90));
		GameObject up = (GameObject)UnityEngine.Object.Instantiate(Projectile(weapon), new Vector3(0, 1, 0), Quaternion.identity);
		Play.Run(0.5f, game);
		Assert.False(down);
		Assert.False(hit);
		Assert.NotNull(GameObject.Find("Explosion"));
		Assert.Equal(100 - damage, Stat.health);
		// 4.4 more seconds makes 4.9 in all, so the upward shot still exists. 0.2 more passes five
		// seconds, and by then the explosion is gone too.
		Play.Run(4.4f, game);
		Assert.True(up);
		Play.Run(0.2f, game);
		Assert.False(up);
		Assert.Null(GameObject.Find("Explosion"));
	}

	// The player 1.3 away loses damage - 1*2; a second touch of the spent blast does nothing.
	[Theory]
	[InlineData(3, 15, 87)]
	[InlineData(4, 40, 62)]
	public void GrenadesAndRocketsBlowUpOnContactAndHurtAndPushWhatLiesWithinTheirRadius(int weapon, int damage, int health)
	{
		BossBehaviour boss = Made("Boss").GetComponent<BossBehaviour>();
		Vector3 player = Play.Player(game).transform.position;
		boss.transform.position = player + new Vector3(0, 0.5f, 5);
		// Fired downward from 0.9 below and 1 ahead of the player, the blast goes off at once. The
		// boss 5 ahead loses the full damage, and the player, behind the blast, is pushed toward
		// -z.
		GameObject blast = (GameObject)UnityEngine.Object.Instantiate(Projectile(weapon), player + new Vector3(0, -0.9f, 1), Quaternion.Euler(0, 0, 180));
		game.Frame();
		Assert.Equal(health, Stat.health);
		Assert.Equal(30 - damage, boss.health);
		Assert.True(Play.Player(game).GetComponent<Rigidbody>().velocity.z < 0);
		// The spent blast keeps its object with the renderer off. The player moved into it next
		// frame takes no damage, and the object is gone within 1.1 seconds.
		Assert.False(blast.renderer.enabled);
		Play.Player(game).transform.position = blast.transform.position;
		game.Frame();
		Assert.Equal(health, Stat.health);
		Play.Run(1.1f, game);
		Assert.False(blast);
	}

	[Theory]
	[InlineData("Ennemy", "HealingSphere")]
	[InlineData("Boss", "BigHealingSphere")]
	public void AnEnnemyKilledByDamageLeavesAHealingSphereABossABigOne(string tag, string drop)
	{
		GameObject killed = Made(tag);
		if (tag == "Boss")
			killed.GetComponent<BossBehaviour>().GetHurt(100);
		else
			killed.GetComponent<EnnemyBehaviour>().GetHurt(100);
		// The position is read before the frame that destroys the killed object, and the drop must
		// appear at exactly that spot.
		Vector3 at = killed.transform.position;
		game.Frame();
		Assert.False(killed);
		Assert.Equal(0, Vector3.Distance(at, GameObject.Find(drop).transform.position), 3);
	}

	[Fact]
	public void DamageLowersHealthAndFlashesTheScreenAndBelowZeroTheGameIsOver()
	{
		Play.Quiet(game);
		game.Frame();
		Stat.GetHurt(10);
		game.Frame();
		Assert.Equal(90, Stat.health);
		// An alpha above 0.9 means the hurt flash is near full opacity on the frame right after
		// the damage.
		Assert.Contains(game.drawn, d => d.image != null && d.image.name == "Hurt" && d.color.a > 0.9f);
		Stat.GetHurt(90);
		game.Frame();
		// 100 - 10 - 90 leaves health at exactly 0, which is not yet game over. One more point
		// below zero is.
		Assert.False(Play.Shows(game, "game over"));
		Stat.GetHurt(1);
		game.Frame();
		Assert.True(Play.Shows(game, "game over"));
		Assert.True(Play.Shows(game, "Total crates : 0"));
	}

	[Fact]
	public void HealAddsTwoAndBigHealTwentyUpToAHundred()
	{
		Stat.GetHurt(30);
		Stat.Heal();
		// Hurt by 30 the player is at 70, and Heal's 2 gives 72. BigHeal's 20 gives 92, and a
		// second BigHeal would reach 112 but stops at 100.
		Assert.Equal(72, Stat.health);
		Stat.BigHeal();
		Assert.Equal(92, Stat.health);
		Stat.BigHeal();
		Stat.Heal();
		Assert.Equal(100, Stat.health);
	}

	[Fact]
	public void TheHudShowsTheHealthBarTheLevelAndTheCratesNeeded()
	{
		Play.Quiet(game);
		game.Frame();
		Stat.GetHurt(25);
		game.Frame();
		// After 25 damage the health is 75, and the health bar is drawn 75 high.
		Assert.Contains(game.drawn, d => d.image != null && d.image.name == "HealthBar" && d.rect.height == 75);
		Assert.True(Play.Shows(game, "Level : 0"));
		Assert.True(Play.Shows(game, "Crates : 0/2"));
	}
}
