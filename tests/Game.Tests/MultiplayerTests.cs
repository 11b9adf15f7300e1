/*
 * Checks a two-game session end to end. Each test starts from Play.Multiplayer, which builds a
 * host and a joiner world, clicks their menu buttons and runs one frame of each. The test then
 * runs both worlds' frames side by side and reads objects, tags and drawn text from each.
 * World.current is static, so a test that calls game code directly first sets it to the world that
 * code must act in.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Multiplayer play: one game hosts through the menu, another joins it as Alice.
/// </summary>
public class MultiplayerTests
{
	readonly World host, joiner;

	public MultiplayerTests()
	{
		(host, joiner) = Play.Multiplayer();
	}

	[Fact]
	public void TheJoiningGameSpawnsItsPlayerAtASpawnPointAndItAppearsOnTheHost()
	{
		host.Frame();
		GameObject mine = Play.Player(joiner), copy = Play.Player(host);
		Assert.True(Play.AtASpawn(joiner, mine));
		Assert.True(Play.AtASpawn(host, copy));
		Assert.True(mine.GetComponent<NetworkView>().isMine);
		Assert.False(copy.GetComponent<NetworkView>().isMine);
		// 0.1 seconds is five rounds at the 0.02 step, and the joiner runs first in each round.
		Play.Run(0.1f, joiner, host);
		Assert.True(mine.GetComponent<MovementUpdate>().enabled);
		Assert.False(copy.GetComponent<MovementUpdate>().enabled);
	}

	[Fact]
	public void TheHostDropsNetworkedCratesOnceAPlayerIsThereAndTheJoinerDropsNone()
	{
		// Reseeds before building a third world. Built last, that world is current until a frame
		// runs elsewhere.
		UnityEngine.Random.seed = 1;
		World alone = Level.Build("Host");
		alone.click = "Host Game";
		// Six seconds is 300 frames of a host that no game has joined, and no crate may appear in
		// that time.
		Play.Run(6, alone);
		Assert.Empty(Play.Tagged(alone, "Crate"));

		// The same six seconds on the joined pair gives two crates in each world.
		Play.Run(6, host, joiner);
		Assert.Equal(2, Play.Tagged(host, "Crate").Length);
		Assert.All(Play.Tagged(host, "Crate"), c => Assert.True(c.GetComponent<NetworkView>().isMine && c.GetComponent<Rigidbody>() != null));
		Assert.Equal(2, Play.Tagged(joiner, "Crate").Length);
		Assert.All(Play.Tagged(joiner, "Crate"), c => Assert.True(!c.GetComponent<NetworkView>().isMine && c.GetComponent<Rigidbody>() == null));
	}

	[Fact]
	public void TheHostHandlesAPickUpAndEveryCopyOfThePlayerEquipsTheSameWeapon()
	{
		Play.Run(2, host, joiner);
		// The crate is touched in the joiner's world. The checks after 0.1 seconds show that it is
		// gone from both worlds.
		Play.Player(joiner).transform.position = Play.Tagged(joiner, "Crate")[0].transform.position;
		Play.Run(0.1f, joiner, host);
		Assert.Empty(Play.Tagged(host, "Crate"));
		Assert.Empty(Play.Tagged(joiner, "Crate"));
		Assert.True(Play.Shows(joiner, "Crates : 1"));
		GameObject mine = Play.Held(joiner), copy = Play.Held(host);
		Assert.Equal(mine.name, copy.name);
		Assert.True(mine.GetComponent<Weapons>().enabled);
		Assert.False(copy.GetComponent<Weapons>().enabled);
	}

	[Fact]
	public void TheOwnerSendsTheSavedNameAndItsHealthAndTheOtherGamesShowThem()
	{
		Play.Run(0.1f, joiner, host);
		// The host draws Alice's saved name and health for the copy it holds, but the owner's own
		// game doesn't.
		Assert.True(Play.Shows(host, "Alice : 100"));
		Assert.False(Play.Shows(joiner, "Alice : 100"));
		// Frame puts back whatever world was current before it ran, so the joiner is made current
		// here for the direct call to act on its player.
		World.current = joiner;
		Play.Player(joiner).GetComponent<PlayerStat>().GetHurt(30);
		Play.Run(0.1f, joiner, host);
		Assert.True(Play.Shows(host, "Alice : 70"));
	}

	[Fact]
	public void TheDeadOwnerStopsAndIsHiddenThenComesBackAtASpawnAfterTheRespawnTime()
	{
		Play.Run(0.1f, joiner, host);
		GameObject mine = Play.Player(joiner), copy = Play.Player(host);
		World.current = joiner;
		// A crate is added before the death. The last assert shows that the count is back to 0
		// after respawn.
		mine.GetComponent<PlayerStat>().AddCrate();
		mine.GetComponent<PlayerStat>().GetHurt(200);
		Play.Run(0.1f, joiner, host);
		Assert.False(mine.GetComponent<MovementUpdate>().enabled);
		Assert.False(copy.renderer.enabled);
		Assert.False(copy.GetComponent<PlayerInfoForOther>().enabled);
		// After 0.1 seconds the countdown reads 4, and five more seconds bring the player back.
		Assert.True(Play.Shows(joiner, "Respawn Time : 4"));
		Play.Run(5, joiner, host);
		Assert.Equal(100, mine.GetComponent<PlayerStat>().health);
		Assert.True(Play.AtASpawn(joiner, mine));
		Assert.True(mine.GetComponent<MovementUpdate>().enabled);
		Assert.True(copy.renderer.enabled);
		Assert.True(Play.Shows(host, "Alice : 100"));
		Assert.True(Play.Shows(joiner, "Crates : 0"));
	}

	[Fact]
	public void FiringGoesThroughTheSpawnProjectileRpcOnTheOwnersWeaponToEveryGame()
	{
		World.current = host;
		// The host sends ChangeWeapon with index 99 through its copy's NetworkView in buffered
		// mode. Right after the call, before any frame, the joiner still holds no weapon.
		Play.Player(host).GetComponent<NetworkView>().RPC("ChangeWeapon", RPCMode.AllBuffered, 99, Network.AllocateViewID());
		Assert.Null(Play.Held(joiner));
		Play.Run(2, host, joiner);
		Play.Player(joiner).transform.position = Play.Tagged(joiner, "Crate")[0].transform.position;
		// Fire1 is held only in the joiner's input. The host's copy of the weapon must stay
		// disabled and fire on its own nowhere.
		joiner.input["Fire1"] = 1;
		Play.Run(0.5f, joiner, host);
		Assert.Equal("Grenade Launcher", Play.Held(joiner).name);
		Assert.Single(joiner.objects, o => o.name == "Grenade");
		Assert.Single(host.objects, o => o.name == "Grenade");
		Assert.False(Play.Held(host).GetComponent<Weapons>().enabled);
	}
}
