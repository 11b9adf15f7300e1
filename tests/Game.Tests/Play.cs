using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's stand-in keeps the current world in a static field: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's level as its host does: clicks the menu, runs frames and reads the worlds.
/// </summary>
static class Play
{
	public static World SinglePlayer()
	{
		UnityEngine.Random.seed = 1;
		World game = Level.Build();
		game.click = "Single Player";
		game.Frame();
		return game;
	}

	// One game hosts, the other joins it as Alice.
	public static (World host, World joiner) Multiplayer()
	{
		UnityEngine.Random.seed = 1;
		World host = Level.Build("Host"), joiner = Level.Build("Alice");
		host.click = "Host Game";
		joiner.click = "Join Game";
		Run(0.02f, host, joiner);
		return (host, joiner);
	}

	// Stops the crates and the ennemies before the first comes.
	public static void Quiet(World game)
	{
		GameObject gameManager = game.objects.First(o => o.name == "GameManager");
		gameManager.GetComponent<CrateManager>().enabled = false;
		gameManager.GetComponent<EnnemyManager>().enabled = false;
	}

	public static void Run(float seconds, params World[] games)
	{
		for (int frame = 0; frame < Math.Round(seconds / World.step); frame++)
			foreach (World game in games)
				game.Frame();
	}

	// What the managers dropped from height 10, with the time it came.
	public static List<(float time, GameObject made)> Drops(World game, float seconds, params string[] tags)
	{
		var made = new List<(float, GameObject)>();
		for (float end = game.time + seconds; game.time < end;)
		{
			game.Frame();
			made.AddRange(game.objects.Where(o => tags.Contains(o.tag) && o.transform.position.y == 10).Select(o => (game.time, o)));
		}
		return made;
	}

	public static GameObject[] Tagged(World game, string tag)
	{
		return game.objects.Where(o => o.tag == tag).ToArray();
	}

	public static GameObject Player(World game)
	{
		return Tagged(game, "Player").Single();
	}

	// The one weapon under the player's CameraHead, if any.
	public static GameObject Held(World game)
	{
		Transform head = Player(game).transform.FindChild("CameraHead");
		return game.objects.SingleOrDefault(o => o.transform.parent == head);
	}

	public static bool Shows(World game, string text)
	{
		return game.drawn.Any(d => d.text == text);
	}

	public static bool AtASpawn(World game, GameObject player)
	{
		return Tagged(game, "Spawn").Any(s => Vector3.Distance(s.transform.position, player.transform.position) < 0.1f);
	}

	// A crate dropped on the player, picked up on the next frame, which starts the weapon too.
	public static void PickUp(World game)
	{
		UnityEngine.Object.Instantiate(GameObject.Find("GameManager").GetComponent<CrateManager>().crate, Player(game).transform.position, Quaternion.identity);
		Run(0.02f, game);
	}
}
