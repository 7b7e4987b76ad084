/*
 * xUnit tests that start boss stages through Game.StartStage, with a set-up action that writes the
 * tutorial pref and static player stats, then drive the game with Game.Until and Game.Do commands.
 * Bosses and minions are found by tag and clone name, and their life is read before and after
 * Laser hits. Bosses are hit in a loop until their tag changes, and then LevelManager.bossKilled
 * is checked. Further steps follow the dirigible's reward chest to the equipped turret, record the
 * hammerfish's bite damage through a helper behaviour, and check that the mothership's parts
 * vanish and that mirrored clones appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	/// <summary>
	/// Keeps only the tagged objects with exactly this name, so clones are matched by their (Clone)
	/// suffix.
	/// </summary>
	static GameObject[] Tagged(string tag, string name) { return GameObject.FindGameObjectsWithTag(tag).Where(e => e.name == name).ToArray(); }

	[Fact]
	public void TheDirigibleComesOnItsStageAndItsDeathBringsTheTurretChest()
	{
		Game.StartStage(5, () => { PlayerPrefs.SetInt("tutorijal", 1); PlayerScript.MaxHP = 100000; });
		Assert.True(Game.Until(() => Tagged("BossEnemy", "DirigiblePrefab(Clone)").Length == 1, 30));
		Assert.False(LevelManager.claimChest);
		Assert.True(Game.Until(() => Tagged("Enemy", "DirigibleMinion(Clone)").Length > 0, 30));
		GameObject dirigible = Tagged("BossEnemy", "DirigiblePrefab(Clone)")[0];
		DirigibleScript boss = dirigible.GetComponent<DirigibleScript>();
		float life = boss.lifePoints;
		// The command form here and Program.Hit are each asserted to take exactly 100 life points
		// per Laser hit.
		Game.Do("hit DirigiblePrefab(Clone) Laser");
		Assert.Equal(life - 100, boss.lifePoints);
		while (dirigible.tag == "BossEnemy") Program.Hit(dirigible, "Laser");
		// The loop above has no cap and ends only when the dirigible's tag stops being BossEnemy;
		// only after that is bossKilled checked.
		Assert.True(LevelManager.bossKilled);
		Assert.NotNull(GameObject.Find("RewardChestHolder(Clone)"));

		Assert.True(Game.Until(() => GameObject.Find("cardTurret").animation.IsPlaying("CardAnimation"), 60));
		Game.Do("wait 1", "tap pivot");
		Assert.Equal(1, PlayerScript.equipped);
		Assert.Equal(1, PlayerPrefs.GetInt("equipped"));
		Assert.True(Game.Until(() => LevelManager.claimChest, 5));
	}

	/// <summary>Records the hits the player takes while the hammerfish shows its biting frame.</summary>
	class Bites : MonoBehaviour
	{
		public Renderer body;
		public System.Collections.Generic.List<int> damage = new System.Collections.Generic.List<int>();
		/// <summary>
		/// Hit is private, yet it is reached by name because the stub's message lookup includes
		/// non-public methods; damage is counted only while the body's material is biteMat22.
		/// </summary>
		void Hit(int x) { if (body.sharedMaterial.name == "biteMat22") damage.Add(x); }
	}

	[Fact]
	public void TheHammerfishAndTheOctopodBringTheirMinionsAndTakeHits()
	{
		Game.StartStage(10, () => { PlayerPrefs.SetInt("tutorijal", 1); PlayerScript.MaxHP = 100000; });
		Assert.True(Game.Until(() => Tagged("Enemy", "SecondsBossMinion(Clone)").Length > 0, 30));
		SecondBossScript hammerfish = Tagged("BossEnemy", "SecondsBossPrefab(Clone)")[0].GetComponent<SecondBossScript>();
		float life = hammerfish.lifePoints;
		Program.Hit(hammerfish.gameObject, "Laser");
		Assert.Equal(life - 100, hammerfish.lifePoints);
		Renderer body = hammerfish.transform.FindChild("aphazer").renderer;
		Bites bites = GameObject.Find("pivot").AddComponent<Bites>();
		bites.body = body;
		Assert.True(Game.Until(() => bites.damage.Count > 0, 60));
		Assert.Equal(6, bites.damage[0]);

		Game.StartStage(25, () => { PlayerPrefs.SetInt("tutorijal", 1); PlayerScript.MaxHP = 100000; });
		Assert.True(Game.Until(() => Tagged("Tenticle", "TenticlePrefab(Clone)").Length > 0, 30));
		TentacleMinionScript tentacle = Tagged("Tenticle", "TenticlePrefab(Clone)")[0].GetComponent<TentacleMinionScript>();
		Game.Do("wait 0.1");
		life = tentacle.lifePoints;
		Program.Hit(tentacle.gameObject, "Laser");
		Assert.Equal(life - 100, tentacle.lifePoints);
		Assert.True(Game.Until(() => Tagged("BossEnemy", "OctopodPrefab(Clone)").Length == 1, 30));
		GameObject octopod = Tagged("BossEnemy", "OctopodPrefab(Clone)")[0];
		while (octopod.tag == "BossEnemy") Program.Hit(octopod, "Laser");
		Assert.True(LevelManager.bossKilled);
	}

	[Fact]
	public void TheMothershipsSpawnHelpersMirrorThemselvesAndTakeHitsThroughTheirParts()
	{
		Game.StartStage(1, () => { PlayerPrefs.SetInt("tutorijal", 1); PlayerScript.MaxHP = 100000; PlayerScript.playerDamage = 150; });
		GameObject.Find("Manager").SendMessage("DoplerSpawn");
		Assert.True(Game.Until(() => Tagged("Enemy", "Copter(Clone)").Length > 0, 30));
		Game.Do("hit leftSide1 Player", "wait 0.1", "hit rightSide1 Player", "wait 0.1");
		Assert.Null(GameObject.Find("leftSide1"));
		Assert.Null(GameObject.Find("rightSide1"));
		Game.Do("wait 1.5");
		Assert.True(Game.Until(() =>
		{
			Game.Do("hit BodyHead Player", "wait 0.5");
			// A second (Clone) suffix marks an Instantiate of an existing clone, since Unity
			// appends the suffix once per copy.
			return GameObject.Find("Mothership(Clone)(Clone)") != null;
		}, 30));

		GameObject.Find("Manager").SendMessage("DoplerSpawnH");
		Game.Do("wait 0.1", "hit DoplerPrefabHard(Clone) Ice");
		Assert.True(Game.Until(() => GameObject.Find("DoplerPrefabHard(Clone)(Clone)") != null, 30));
	}
}
