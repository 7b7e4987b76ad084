/*
 * Checks the three power buttons and their keys: firing, disabling the buttons while a power runs,
 * and cooling down. StartWithAllPowers sets the power values before the stage loads, then switches
 * PlayerLoop to the real clock after half a second. Target spawns a still swarmer above the
 * planet, and Spy counts the SuperIce messages that reach it.
 */
using UnityEngine;
using Xunit;

public class PowerTests
{
	/// <summary>A stage with the three powers shown, run on the real clock, which the powers' own
	/// waits follow.</summary>
	static void StartWithAllPowers()
	{
		// Cool-downs of 3 seconds keep the waits below short.
		Game.StartStage(1, () =>
		{
			PlayerPrefs.SetInt("tutorijal", 1);
			PlayerScript.cloneDmg = 50;
			PlayerScript.chargedBlast = 0.5f;
			PlayerScript.laserCoolDown = 3;
			PlayerScript.cloneCoolDown = 3;
			PlayerScript.megaCoolDown = 3;
		});
		Game.Do("wait 0.5");
		PlayerLoop.realTime = true;
	}

	static bool Ready(string button) { return GameObject.Find(button).collider.enabled; }

	[Fact]
	public void ThePowerButtonsFireTheirPowersAndCoolDown()
	{
		StartWithAllPowers();
		ParticleSystem laser = GameObject.Find("pivot").transform.FindChild("LaserWeapon(Clone)").GetChild(0).GetChild(0).particleSystem;
		Assert.True(Ready("FireImg") && Ready("CloneImg") && Ready("MegaImg"));
		// Firing the laser disables all three buttons. The other two return after 0.6 seconds,
		// while FireImg stays off until its cool-down ends.
		Game.Do("tap FireImg");
		Assert.True(laser.isPlaying);
		Assert.False(Ready("FireImg") || Ready("CloneImg") || Ready("MegaImg"));
		Assert.True(GameObject.Find("FireImg").transform.GetChild(0).animation.IsPlaying("SalvoGlow"));
		Game.Do("wait 0.6");
		Assert.True(Ready("CloneImg") && Ready("MegaImg"));
		Assert.False(Ready("FireImg"));
		Game.Do("wait 1.5");
		Assert.False(laser.isPlaying);
		Game.Do("wait 1");
		Assert.True(Ready("FireImg"));

		Game.Do("tap CloneImg");
		Assert.True(Game.Until(() => GameObject.Find("turet(Clone)") != null, 2));
		Assert.False(Ready("CloneImg"));
		SwarmerScript swarmer = Target().GetComponent<SwarmerScript>();
		// The expected clone hit is damage times cloneDmg as a percent times the scatter factor. A
		// critical hit doubles it, so either value is accepted.
		float life = swarmer.lifePoints, hit = PlayerScript.getDmg() * PlayerScript.cloneDmg / 100f * PlayerScript.GetScater();
		Program.Hit(swarmer.gameObject, "Player");
		Assert.Contains(life - swarmer.lifePoints, new[] { hit, 2 * hit });
		// The clone turret must be gone about five seconds after it appears.
		Game.Do("wait 4.9");
		Assert.Null(GameObject.Find("turet(Clone)"));

		Assert.True(Game.Until(() => Ready("MegaImg"), 5));
		// The spy is added before the tap, so its count starts at zero.
		Spy enemy = Target().AddComponent<Spy>();
		Game.Do("tap MegaImg");
		Assert.False(Ready("MegaImg"));
		Assert.True(Game.Until(() => enemy.superIce == 1, 5));
		Game.Do("wait 3.1");
		Assert.True(Ready("MegaImg"));
	}

	/// <summary>Counts the powers' messages that reach an enemy.</summary>
	class Spy : MonoBehaviour
	{
		public int superIce;
		/// <summary>
		/// Unity calls this by name for each SuperIce message the enemy receives.
		/// </summary>
		void SuperIce() { superIce++; }
	}

	[Fact]
	public void TheKeysFireThePowersWithoutTheButtons()
	{
		StartWithAllPowers();
		PlayerScript.iceDmg = 1000;
		Game.Do("hold q", "release q");
		Assert.True(Game.Until(() => GameObject.Find("turet(Clone)") != null, 2));

		GameObject enemy = Target();
		Spy spy = enemy.AddComponent<Spy>();
		Game.Do("hold w", "release w");
		Assert.True(Game.Until(() => spy.superIce == 1, 5));

		// Resets the planet's rotation before the e key fires, so the aim is the same on every
		// run.
		GameObject.Find("pivot").transform.eulerAngles = Vector3.zero;
		Game.Do("hold e", "wait 0.2", "release e");
		Assert.True(Game.Until(() => enemy.tag == "Untagged", 5));
	}

	/// <summary>A swarmer held still straight above the planet.</summary>
	static GameObject Target()
	{
		// Instantiates the Swarmers prefab 4 units up the y axis. After a 0.1-second wait its
		// speed is set to 0 so it stays put.
		GameObject enemy = (GameObject)Object.Instantiate(GameObject.Find("Manager").GetComponent<LevelManager>().Swarmers, new Vector3(0, 4, 0), Quaternion.identity);
		Game.Do("wait 0.1");
		enemy.GetComponent<EnemyScript>().Speed = 0;
		return enemy;
	}
}
