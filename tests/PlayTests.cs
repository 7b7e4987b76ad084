/*
 * Plays stages end to end. One path runs from a first launch through the tutorial, the waves, the
 * level-up card and saved progress; the other runs through game over, repeat and back to the map.
 * Enemies are killed by sending hit commands on each frame inside Game.Until. Results are read
 * from LevelManager and PlayerScript statics and from PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	static GameObject[] Enemies() { return GameObject.FindGameObjectsWithTag("Enemy"); }

	[Fact]
	public void AStageRunsFromTheTutorialToLevelPassed()
	{
		Game.Start();
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		// Fresh prefs, so the tutorial card shows and no enemies spawn until it is dismissed.
		Game.Do("wait 2", "tap StartButton", "wait 4", "tap stageButton1");
		Assert.True(Game.Until(() => Application.loadedLevelName == "PlayScene"));
		Game.Do("wait 2");
		Assert.True(GameObject.Find("cardTutorijal").animation.IsPlaying("CardAnimation"));
		Assert.Empty(Enemies());
		// Tapping the planet dismisses the tutorial and starts the waves.
		Game.Do("tap pivot", "wait 1");
		Assert.Equal("Stage 1", GameObject.Find("NewWave").GetComponentInChildren<TextMesh>().text);
		Game.Do("wait 3");
		Assert.Equal("Final wave", GameObject.Find("NewWave").GetComponentInChildren<TextMesh>().text);
		Assert.Equal("100%", GameObject.Find("Text").transform.FindChild("HealthText").GetComponent<TextMesh>().text);
		// On each frame a Player hit is sent while any enemy exists, until LevelFinished, for at
		// most 30 real seconds.
		Assert.True(Game.Until(() =>
		{
			if (Enemies().Length > 0) Game.Do("hit aswarmer(Clone) Player");
			return LevelManager.LevelFinished;
		}, 30));
		// Stage 1 spawns three or four enemies, and every one must count as a kill.
		Assert.InRange(LevelManager.maxEnemys, 3, 4);
		Assert.Equal(LevelManager.maxEnemys, PlayerScript.enemysKilled);
		Assert.True(Game.Until(() => GameObject.Find("CardsLevelUp").transform.position.z == -12f, 30));
		// Choosing the damage card must set playerDamage to 23 and save it to prefs at once.
		Game.Do("wait 1", "tap cardDamage");
		Assert.Equal(23, PlayerScript.playerDamage);
		Assert.Equal(23, PlayerPrefs.GetInt("playerDamage"));
		Assert.True(Game.Until(() => PlayerScript.cloneDmg == 50f, 30));
		Game.Do("wait 1", "tap pivot");
		// Clearing stage 1 must store stageReached 1 and a three-star entry, and raise the player
		// to level 2.
		Assert.True(Game.Until(() => PlayerPrefs.GetInt("stageReached") == 1, 30));
		Assert.Equal("3", PlayerPrefs.GetString("starsOnLevels"));
		Assert.Equal(2, PlayerScript.playerLevel);
		Game.Do("wait 3", "tap NextButton");
		Assert.Equal(2, LevelManager.Stage);
		Assert.True(Game.Until(() => Application.loadedLevelName == "PlayScene"));
		Assert.True(Game.Until(() =>
		{
			if (Enemies().Length > 0) Game.Do("hit aswarmer(Clone) Player");
			return PlayerScript.enemysKilled == 2;
		}, 30));
		// The experience read before quitting must equal what a new start on the same prefs finds,
		// so quitting has to save it.
		int experience = PlayerScript.expiriance;
		Game.Do("quit");
		PlayerLoop.Leave();
		Game.Start(freshPrefs: false);
		Assert.Equal(experience, PlayerPrefs.GetInt("expiriance"));
	}

	[Fact]
	public void GameOverRunsOnceAndRepeatAndMenuWork()
	{
		Game.StartStage(1);
		int repeats = LevelManager.repeat;
		Game.Do("wait 1");
		// Two 500-point hits a second apart must still count only one more repeat.
		GameObject.Find("pivot").SendMessage("Hit", 500);
		Game.Do("wait 1");
		GameObject.Find("pivot").SendMessage("Hit", 500);
		Assert.True(Game.Until(() => GameObject.Find("EndLevelButtons").animation.IsPlaying("UpadaEndButtons")));
		Assert.Equal(repeats + 1, LevelManager.repeat);
		Assert.True(GameObject.Find("BabyCry01").particleSystem.isPlaying);
		// NextButton's collider is off after a loss, so tapping it must leave PlayScene loaded.
		Assert.False(GameObject.Find("NextButton").collider.enabled);
		Assert.True(Game.Logged("currentActivity.Call(ShowAd)"));
		Game.Do("tap NextButton", "wait 2");
		Assert.Equal("PlayScene", Application.loadedLevelName);

		// RepeatButton reloads stage 1 through LoadingScene, and a second loss adds the second
		// repeat.
		Game.Do("tap RepeatButton");
		Assert.True(Game.Until(() => Application.loadedLevelName == "LoadingScene"));
		Assert.True(Game.Until(() => Application.loadedLevelName == "PlayScene"));
		Assert.Equal(1, LevelManager.Stage);
		GameObject.Find("pivot").SendMessage("Hit", 500);
		Assert.True(Game.Until(() => GameObject.Find("EndLevelButtons").animation.IsPlaying("UpadaEndButtons")));
		Assert.Equal(repeats + 2, LevelManager.repeat);
		Game.Do("tap MenuButton");
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
	}
}
