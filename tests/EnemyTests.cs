/*
 * Drives whole stages to check enemies: they approach the planet, lose life to tagged hits, die,
 * and damage the player. Each test starts a stage with Game.StartStage, runs frames with
 * Game.Until or timed "wait" commands, and then reads the enemy scripts, LevelManager and
 * PlayerScript statics. Hits go through Program.Hit with a tag naming their source. The expected
 * life values therefore depend on the settings each test makes in its before callback.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// Filters the tagged enemies by object name. Spawned copies carry the "(Clone)" suffix, so
	/// callers pass names like "aswarmer(Clone)". The result is empty when none match.
	/// </summary>
	static GameObject[] Enemies(string name) { return GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.name == name).ToArray(); }

	[Fact]
	public void ARegularEnemyFliesInTakesHitsAndDiesOrHitsThePlanet()
	{
		// The callback runs on the map before the stage loads, so the pref is already set when the
		// stage starts.
		Game.StartStage(1, () => PlayerPrefs.SetInt("tutorijal", 1));
		Assert.True(Game.Until(() => Enemies("aswarmer(Clone)").Length > 0));
		GameObject first = Enemies("aswarmer(Clone)")[0];
		SwarmerScript swarmer = first.GetComponent<SwarmerScript>();
		LevelManager manager = GameObject.Find("Manager").GetComponent<LevelManager>();
		// The planet sits at the origin, so this is the distance to it. After half a second the
		// swarmer must be nearer and flagged as colliding.
		float distance = first.transform.position.magnitude;
		Game.Do("wait 0.5");
		Assert.True(swarmer.Colission);
		Assert.True(first.transform.position.magnitude < distance);
		Assert.Equal(40f, swarmer.lifePoints);

		// One Player hit takes 40 down to 22, an 18-point loss. The health bar's x scale follows
		// the remaining fraction, 22 / 40 = 0.55, compared to three decimals.
		Program.Hit(first, "Player");
		Assert.Equal(22f, swarmer.lifePoints);
		Assert.Equal(22f / 40f, first.transform.FindChild("hpHolder").GetChild(0).FindChild("HealthHolder").localScale.x, 3);
		// Counters are read before the killing hit, so the asserts check a change of exactly one
		// whatever came before.
		int enemies = manager.numberOfEnemys, kills = PlayerScript.enemysKilled;
		// An Ice hit must kill: the tag drops to Untagged at once, while the object itself goes
		// only after about two seconds.
		Program.Hit(first, "Ice");
		Assert.Equal("Untagged", first.tag);
		Assert.Equal(kills + 1, PlayerScript.enemysKilled);
		Assert.Equal(enemies - 1, manager.numberOfEnemys);
		Game.Do("wait 2.1");
		// Unity's overloaded == reports a destroyed object as null even though this reference is
		// still held.
		Assert.True(first == null);

		PlayerScript player = GameObject.Find("pivot").GetComponent<PlayerScript>();
		// Waits up to 30 real seconds for the next enemy to reach the planet. A life below 100
		// marks its arrival, and that single arrival must leave 95 to 97.
		Assert.True(Game.Until(() => player.GetLife() < 100f, 30));
		Assert.InRange(player.GetLife(), 95f, 97f);
	}

	[Fact]
	public void HitsFollowTheirTagAndOnlyCountOnceTheEnemyIsSeen()
	{
		// criticalChance 100 makes every Player hit critical, which the doubled 2 * 18 below
		// relies on.
		Game.StartStage(8, () => { PlayerPrefs.SetInt("tutorijal", 1); PlayerScript.criticalChance = 100; });
		Assert.True(Game.Until(() => Enemies("aswarmer(Clone)").Length > 0 && Enemies("NewEnemyPrefab(Clone)").Length > 0, 30));
		Game.Do("wait 0.1");
		// The charger farthest from the planet is taken as one not yet seen, so a Player hit on it
		// must leave its life unchanged.
		GameObject charger = Enemies("NewEnemyPrefab(Clone)").OrderByDescending(c => c.transform.position.magnitude).First();
		float life = charger.GetComponent<ChargerScript>().lifePoints;
		Program.Hit(charger, "Player");
		Assert.Equal(life, charger.GetComponent<ChargerScript>().lifePoints);

		SwarmerScript swarmer = Enemies("aswarmer(Clone)")[0].GetComponent<SwarmerScript>();
		// The short wait lets the swarmer come into view before its hits are counted.
		Game.Do("wait 0.1");
		life = swarmer.lifePoints;
		Program.Hit(swarmer.gameObject, "Player");
		Assert.Equal(life - 2 * 18, swarmer.lifePoints);
		Program.Hit(swarmer.gameObject, "SuperIce");
		// SuperIce must take a further 100 * 0.4 = 40, compared to three decimals because of float
		// rounding.
		Assert.Equal(life - 2 * 18 - 100 * 0.4f, swarmer.lifePoints, 3);
		life = swarmer.lifePoints;
		// Places the swarmer 4 units out at 80 degrees before RegularBlast is sent to it with 10.
		// The test asks only that some life is lost.
		swarmer.transform.position = new Vector3(Mathf.Cos(80 * Mathf.Deg2Rad), Mathf.Sin(80 * Mathf.Deg2Rad), 0) * 4;
		swarmer.SendMessage("RegularBlast", 10f);
		Assert.True(swarmer.lifePoints < life);
	}

	[Fact]
	public void AHitCopterGetsItsLookBackAndAFrozenOneStopsFiringAndGetsItsSpeedBack()
	{
		// The large MaxHP keeps the player alive through the long waits. iceDmg and iceDur set the
		// freeze the two SuperIce hits apply.
		Game.StartStage(4, () => { PlayerPrefs.SetInt("tutorijal", 1); PlayerScript.MaxHP = 100000; PlayerScript.iceDmg = 1; PlayerScript.iceDur = 20; });
		Assert.True(Game.Until(() => Enemies("Copter(Clone)").Any(c => c.GetComponent<CopterScript>().Colission), 30));
		CopterScript copter = Enemies("Copter(Clone)").First(c => c.GetComponent<CopterScript>().Colission).GetComponent<CopterScript>();
		Renderer body = copter.transform.FindChild("assaultBot").renderer;
		Material look = body.sharedMaterial;
		Program.Hit(copter.gameObject, "Player");
		Game.Do("wait 0.3");
		// Assert.Same compares references: once the hit effect ends, the renderer must be back on
		// the very same shared material.
		Assert.Same(look, body.sharedMaterial);

		float speed = copter.Speed;
		Program.Hit(copter.gameObject, "SuperIce");
		Game.Do("wait 0.6");
		Program.Hit(copter.gameObject, "SuperIce");
		// Eight seconds after the second freeze, the cannon must have no live particles. Fourteen
		// seconds later, Speed must equal the value read before the freezes.
		Game.Do("wait 8");
		Assert.Equal(0, copter.transform.FindChild("Cannon").particleSystem.particleCount);
		Game.Do("wait 14");
		Assert.Equal(speed, copter.Speed);
	}

	[Fact]
	public void AProBomberTakesHitsThroughItsDrillerAndShowsItsPoints()
	{
		// playerDamage 1000 lets a single hit through the Driller kill the ProBomber.
		Game.StartStage(12, () => { PlayerPrefs.SetInt("tutorijal", 1); PlayerScript.playerDamage = 1000; });
		Assert.True(Game.Until(() => Enemies("ProBomber(Clone)").Length > 0, 30));
		Game.Do("wait 0.1");
		int kills = PlayerScript.enemysKilled;
		// Sent as a command, so Program finds the Driller by name and the test holds no reference
		// to it.
		Game.Do("hit Driller Player");
		Assert.Equal(kills + 1, PlayerScript.enemysKilled);
		GameObject points = GameObject.Find("Moneyy(Clone)");
		// The spawned points text must parse as an integer from 15 to 19 and be gone within two
		// seconds.
		Assert.InRange(int.Parse(points.GetComponent<TextMesh>().text), 15, 19);
		Game.Do("wait 2");
		Assert.True(points == null);
	}
}
