using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game as its host would: builds the level, clicks a menu button, holds Fire1, walks the player to
/// the nearest crate and prints what the GUI drew every five seconds of game time, and what stands in the scene.
/// Arguments: [--seconds N] [--multiplayer NAME] (one game hosts, another joins it as NAME).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--seconds");
		float seconds = at >= 0 ? float.Parse(args[at + 1]) : 300;
		at = Array.IndexOf(args, "--multiplayer");
		World[] games = at >= 0 ? new[] { Level.Build("Host"), Level.Build(args[at + 1]) } : new[] { Level.Build() };
		string[] buttons = at >= 0 ? new[] { "Host Game", "Join Game" } : new[] { "Single Player" };
		World me = games.Last();
		for (int frame = 0; me.time < seconds; frame++)
		{
			if (frame < games.Length)
				games[frame].click = buttons[frame];
			me.input["Fire1"] = 1;
			Walk(me);
			foreach (World game in games)
				game.Frame();
			bool over = me.drawn.Any(d => d.text == "game over");
			if (frame % 250 == 0 || over)
				for (int i = 0; i < games.Length; i++)
					Console.WriteLine("[" + buttons[i] + " " + games[i].time.ToString("0.0") + "s] " + string.Join(" | ", games[i].drawn) + "\n    " + Scene(games[i]));
			if (over)
				return;
		}
	}

	// What the GUI does not show: the players, what they hold, and the bodies about them.
	static string Scene(World game)
	{
		var players = game.objects.Where(o => o.tag == "Player").Select(p => p.name + " at " + p.transform.position + " holding "
			+ (game.objects.FirstOrDefault(o => o.transform.parent == p.transform.FindChild("CameraHead"))?.name ?? "nothing"));
		var bodies = game.objects.Where(o => o.tag != "Player" && o.GetComponent<Rigidbody>() != null).GroupBy(o => o.name).Select(g => g.Count() + " " + g.Key);
		return string.Join(", ", players.Concat(bodies));
	}

	// The player's hands: the axes point at the nearest crate.
	static void Walk(World game)
	{
		GameObject player = game.objects.FirstOrDefault(o => o.tag == "Player");
		GameObject crate = player == null ? null : game.objects.Where(o => o.tag == "Crate").OrderBy(o => Vector3.Distance(o.transform.position, player.transform.position)).FirstOrDefault();
		Vector3 way = crate == null ? new Vector3() : crate.transform.position - player.transform.position;
		game.input["Horizontal"] = Mathf.Clamp(way.x, -1, 1);
		game.input["Vertical"] = Mathf.Clamp(way.z, -1, 1);
	}
}
