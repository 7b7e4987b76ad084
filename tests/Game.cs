using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, with a prefs file of the test's own, and drives it
/// with the example's commands.</summary>
static class Game
{
	public static string Prefs;

	public static void Start(string scene = "PrepareScene", bool freshPrefs = true)
	{
		if (freshPrefs || Prefs == null)
		{
			Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		}
		PlayerLoop.Reset(Prefs);
		Scenes.Register();
		PlayerLoop.LoadLevel(scene);
		PlayerLoop.Frame();
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Command(c);
	}

	/// <summary>Runs frames until the condition holds, for at most the given real seconds.</summary>
	public static bool Until(Func<bool> condition, float seconds = 10f)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition())
		{
			if (DateTime.Now > end) return false;
			PlayerLoop.Frame();
		}
		return true;
	}

	public static bool Logged(string text) { return PlayerLoop.log.Any(l => l.Contains(text)); }
}
