/*
 * Drives the game from launch to the level-select scene and checks what startup leaves behind:
 * default prefs and stats on a first launch, saved values on a relaunch, the same numbers from the
 * data files under a decimal-comma culture, and the route through LoadingScene to a requested
 * level.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchWritesTheDefaultsAndALaterLaunchLoadsTheSavedStats()
	{
		Game.Start();
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		Assert.Equal(1, PlayerPrefs.GetInt("fristStart"));
		Assert.Equal(18, PlayerPrefs.GetInt("playerDamage"));
		Assert.Equal(string.Join("|", Enumerable.Repeat("1", 30)), PlayerPrefs.GetString("waveNumbers"));
		Assert.Equal(12, EnemyStats.proBomberStartLevel);
		Assert.Equal("2|2|3|4", EnemyStats.octopodNumberToSpawn[0]);
		Assert.Equal(new[] { 5, 15, 10, 20 }, RewardsManager.levelsWithRewards);
		Assert.True(RewardsManager.cloneUpgrades.ContainsKey(2));

		// Changing a saved value and nulling the inventory means the relaunch with freshPrefs
		// false must rebuild both from prefs rather than keep in-memory state.
		PlayerPrefs.SetInt("playerDamage", 30);
		PlayerPrefs.Save();
		PlayerScript.Invertory = null;
		Game.Start(freshPrefs: false);
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		Assert.Equal(30, PlayerScript.playerDamage);
		// Thirty matches the number of entries in the default waveNumbers string checked above.
		Assert.Equal(30, PlayerScript.totalStages);
		Assert.Equal("turretsDamage2", PlayerScript.Invertory[6].Name);
	}

	[Fact]
	public void TheDataFilesReadTheSameOnAPhoneWithADecimalComma()
	{
		// de-DE writes decimals with a comma, so the fractions below match only if the data files
		// are not parsed with the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Game.Start();
			Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
			Assert.Equal(0.4f, PlayerScript.chargedBlast);
			Assert.Equal(1.9f, EnemyStats.swarmerStartSpeed);
			Assert.Equal(3.5f, EnemyStats.swarmerStartDamage);
		}
		finally
		{
			// Sets the invariant culture rather than the previous one, so later tests do not run
			// under de-DE.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}
	}

	[Fact]
	public void LoadingGoesThroughLoadingSceneToTheNextLevelAndFadesTheOverlayOut()
	{
		Game.Start();
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		Game.Do("wait 2");
		LoadingManager.nextLevel = "PlayScene";
		GameObject quad = GameObject.Find("quadLoading");
		// Plays the transition backwards from its last frame; after this the test expects
		// LoadingScene and then the level named in nextLevel.
		quad.animation["transition"].speed = -1;
		quad.animation["transition"].normalizedTime = 1;
		quad.animation.Play("transition");

		Assert.True(Game.Until(() => Application.loadedLevelName == "LoadingScene"));
		Assert.True(GameObject.Find("killHim").animation.IsPlaying("FadeStuff"));
		Assert.True(Game.Until(() => Application.loadedLevelName == "PlayScene"));
		// killHim is still present when PlayScene loads and must disappear afterwards.
		Assert.True(Game.Until(() => GameObject.Find("killHim") == null));
		Assert.True(GameObject.Find("quadLoading").animation.IsPlaying("transition"));
	}
}
