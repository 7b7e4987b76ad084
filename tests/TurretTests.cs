/*
 * Plays stage 1 with different equipped turret slots and checks aiming, fire rate, the extra guns
 * and laser, how hits and combos change life and multiplier, saving on pause, and finishing a
 * stage through the level-up cards.
 */
using UnityEngine;
using Xunit;

public class TurretTests
{
	/// <summary>
	/// Counts live particles on the turret's first child as the number of shots in flight.
	/// </summary>
	static int Shots() { return GameObject.Find("turet").transform.GetChild(0).particleSystem.particleCount; }

	[Fact]
	public void TheTurretAimsAndFiresAtItsFireRate()
	{
		Game.StartStage(1);
		Transform pivot = GameObject.Find("pivot").transform;
		Game.Do("aim 1280 360", "hold t", "wait 2");
		// Aiming at 1280,360 must turn the pivot to 270 degrees and at 640,720 to 0, compared to
		// one decimal place.
		Assert.Equal(270f, pivot.eulerAngles.z, 1);
		// Two seconds of held fire must leave three to five shots, which bounds the fire rate.
		Assert.InRange(Shots(), 3, 5);
		Game.Do("release t", "aim 640 720", "hold mouse0", "wait 1");
		Assert.Equal(0f, pivot.eulerAngles.z, 1);
		Assert.True(GameObject.Find("turretGun1").animation.IsPlaying("DuckHeadBobAnimation01"));
		Game.Do("release mouse0", "wait 1");
		int shots = Shots();
		Game.Do("wait 1");
		// An unchanged count over one more second shows firing stopped on release.
		Assert.Equal(shots, Shots());
	}

	[Fact]
	public void GunsLaserHitsCombosAndSavingFollowTheRules()
	{
		Game.StartStage(1, () => PlayerScript.equipped = 2);
		// Slot 2 gives three children, and the third must fire in step with the first.
		Assert.Equal(3, GameObject.Find("turet").transform.childCount);
		Game.Do("aim 640 720", "hold t", "wait 1.2");
		Assert.Equal(Shots(), GameObject.Find("turet").transform.GetChild(2).particleSystem.particleCount);
		Assert.True(Shots() > 0);

		ParticleSystem laser = GameObject.Find("pivot").transform.FindChild("LaserWeapon(Clone)").GetChild(0).GetChild(0).particleSystem;
		Game.Do("hold b");
		Assert.True(laser.isPlaying);
		Game.Do("release b");
		Assert.False(laser.isPlaying);

		PlayerScript player = GameObject.Find("pivot").GetComponent<PlayerScript>();
		float life = player.GetLife();
		// A Player-tagged hit must not cost life.
		Game.Do("hit pivot Player");
		Assert.Equal(life, player.GetLife());
		player.SendMessage("Hit", 10);
		Assert.Equal(life - 10, player.GetLife());
		player.AddPoints(1);
		player.AddPoints(1);
		player.AddPoints(1);
		Assert.Equal(3, PlayerScript.multiplier);
		Game.Do("hit pivot Enemy");
		// Ten from Hit plus two from the Enemy hit; that hit also resets the multiplier of 3 built
		// by three AddPoints calls.
		Assert.Equal(life - 12, player.GetLife());
		Assert.Equal(1, PlayerScript.multiplier);

		PlayerScript.playerDamage = 77;
		// Pausing must write the static playerDamage to prefs.
		player.SendMessage("OnApplicationPause", true);
		Assert.Equal(77, PlayerPrefs.GetInt("playerDamage"));
	}

	[Fact]
	public void AnySavedTurretSlotOrNoneFiresTakesHitsAndPassesTheStage()
	{
		// Slot 4, and slot -1 with tutorijal set, each leave a single child under the turret.
		Game.StartStage(1, () => PlayerScript.equipped = 4);
		Assert.Equal(1, GameObject.Find("turet").transform.childCount);

		Game.StartStage(1, () => { PlayerPrefs.SetInt("tutorijal", 1); PlayerScript.equipped = -1; });
		Assert.Equal(1, GameObject.Find("turet").transform.childCount);
		Game.Do("aim 640 720", "hold t", "wait 1.2", "release t");
		Assert.True(Shots() > 0);
		PlayerScript player = GameObject.Find("pivot").GetComponent<PlayerScript>();
		player.SendMessage("Hit", 10);
		// Life is 90 after a hit of 10, so this stage starts at 100.
		Assert.Equal(90f, player.GetLife());
		Assert.True(Game.Until(() =>
		{
			// While Enemy-tagged objects remain, each check sends a Player hit at a swarmer clone
			// until the level finishes.
			if (GameObject.FindGameObjectsWithTag("Enemy").Length > 0) Game.Do("hit aswarmer(Clone) Player");
			return LevelManager.LevelFinished;
		}, 30));
		// The level-up cards have appeared once their z is -12.
		Assert.True(Game.Until(() => GameObject.Find("CardsLevelUp").transform.position.z == -12f, 30));
		Game.Do("wait 1", "tap cardDamage");
		// Tapping the damage card must set cloneDmg to 50; tapping the pivot then saves
		// stageReached as 1.
		Assert.True(Game.Until(() => PlayerScript.cloneDmg == 50f, 30));
		Game.Do("wait 1", "tap pivot");
		Assert.True(Game.Until(() => PlayerPrefs.GetInt("stageReached") == 1, 30));
	}
}
