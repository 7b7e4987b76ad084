using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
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
		PlayerLoop.realTime = false;
		UnityEngine.Random.seed = 7;
		NewProcess();
		Scenes.Register();
		PlayerLoop.LoadLevel(scene);
		PlayerLoop.Frame();
	}

	/// <summary>The game's static fields as a new process has them, taken before any test runs.</summary>
	static readonly Dictionary<FieldInfo, object> fresh = new Dictionary<FieldInfo, object>();

	[ModuleInitializer]
	internal static void TakeFreshStatics()
	{
		PlayerLoop.Reset(Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		foreach (Type type in typeof(PlayerScript).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsLiteral && !f.IsInitOnly) fresh[f] = f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null);
			}
		}
	}

	static void NewProcess()
	{
		foreach (var pair in fresh) pair.Key.SetValue(null, pair.Value is Array a ? a.Clone() : pair.Value);
	}

	/// <summary>A first launch that goes from the map to the given stage.</summary>
	public static void StartStage(int stage, System.Action before = null)
	{
		Game.Start();
		Assert.True(Until(() => Application.loadedLevelName == "LevelSelectScene"));
		if (before != null) before();
		Do("wait 2", "tap StartButton", "wait 4");
		LevelManager.Stage = stage;
		LoadingManager.nextLevel = "PlayScene";
		GameObject.Find("quadLoading").animation["transition"].speed = -1;
		GameObject.Find("quadLoading").animation["transition"].normalizedTime = 1;
		GameObject.Find("quadLoading").animation.Play("transition");
		Assert.True(Until(() => Application.loadedLevelName == "PlayScene"));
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
