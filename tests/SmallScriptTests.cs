/*
 * Checks smaller scripts one at a time: the FPS counter, the stage background blend, the chain
 * lightning, homing particles, unscaled animation coroutines and the story scene. Most tests start
 * a stage and read the visible effect of one script. Spy counts the chainDmg messages that reach
 * each enemy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallScriptTests
{
	/// <summary>Counts the chain lightning's hits on an enemy.</summary>
	class Spy : MonoBehaviour
	{
		public int chained;
		/// <summary>
		/// Unity calls this by name for each chainDmg message.
		/// </summary>
		void chainDmg() { chained++; }
	}

	[Fact]
	public void TheFpsCounterShowsTheAverageFrameRate()
	{
		Game.StartStage(1);
		Game.Do("wait 0.6");
		GUIText fps = GameObject.Find("HUDFPS").guiText;
		// The exact text is possible because Game.Start turns PlayerLoop.realTime off.
		Assert.Equal("35.00 FPS", fps.text);
		// Only the green channel is compared.
		Assert.Equal(Color.green.g, fps.material.color.g);
	}

	[Fact]
	public void TheBackgroundBlendsTheTextureSetOfItsStage()
	{
		Game.StartStage(5);
		PlayerScript player = GameObject.Find("pivot").GetComponent<PlayerScript>();
		Material background = GameObject.Find("background").renderer.material;
		// Stage 5 uses set1. After 3.2 seconds the third texture must sit in _MainTex1, with
		// _Blend between 0.8 and 1.
		Assert.Same(player.set1, GameObject.Find("background").GetComponent<BlendingSkripta>().teksture);
		Assert.Same(player.set1[0], background.GetTexture("_MainTex1"));
		Game.Do("wait 3.2");
		Assert.Same(player.set1[2], background.GetTexture("_MainTex1"));
		Assert.InRange(background.GetFloat("_Blend"), 0.8f, 1f);

		// Stage 25 switches to set3 and shows the Moon.
		Game.StartStage(25);
		Assert.Same(GameObject.Find("pivot").GetComponent<PlayerScript>().set3, GameObject.Find("background").GetComponent<BlendingSkripta>().teksture);
		Assert.True(GameObject.Find("Moon").renderer.enabled);

		// A one-texture set makes a new BlendingSkripta throw, and the exception must show in the
		// log.
		GameObject.Find("pivot").GetComponent<PlayerScript>().set3 = new Texture[] { new Texture2D(4, 4) };
		new GameObject("background2").AddComponent<BlendingSkripta>();
		Game.Do("wait 0.1");
		Assert.True(Game.Logged("Exception: System.Exception"));
	}

	[Fact]
	public void TheChainLightningHitsUpToFiveEnemiesInTurn()
	{
		Game.StartStage(12, () => PlayerPrefs.SetInt("tutorijal", 1));
		// At least six enemies are needed so that spies[5] exists.
		Assert.True(Game.Until(() => GameObject.FindGameObjectsWithTag("Enemy").Length >= 6, 30));
		Spy[] spies = GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.AddComponent<Spy>()).ToArray();
		// Stopping every enemy keeps their positions, and so the chain's order, fixed.
		foreach (Spy spy in spies) spy.GetComponent<EnemyScript>().Speed = 0;
		GameObject chain = GameObject.Find("chainLighting");
		// Expected counts are one each for 0, 2, 3 and 4 and none for 5. So the destroyed spies[1]
		// was one of five targets, and the second FireChain added no hits.
		chain.SendMessage("FireChain");
		Object.Destroy(spies[1].gameObject);
		Game.Do("wait 0.1");
		chain.SendMessage("FireChain");
		Assert.True(Game.Until(() => spies[4].chained == 1, 10));
		Game.Do("wait 1");
		Assert.Equal(new[] { 1, 1, 1, 1, 0 }, new[] { 0, 2, 3, 4, 5 }.Select(i => spies[i].chained));
		LevelManager manager = GameObject.Find("Manager").GetComponent<LevelManager>();
		int enemies = manager.numberOfEnemys;
		// A chainDmg sent straight to an enemy must lower the manager's count by one.
		spies[5].SendMessage("chainDmg");
		Assert.Equal(enemies - 1, manager.numberOfEnemys);
	}

	[Fact]
	public void HomingParticlesSteerTowardAnEnemyInThePlane()
	{
		Game.StartStage(1, () => PlayerPrefs.SetInt("tutorijal", 1));
		ParticleSystem homing = GameObject.Find("HomingParticles").particleSystem;
		// Three particles are emitted before any enemy exists, giving a baseline velocity.
		homing.Emit(3);
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[3];
		homing.GetParticles(particles);
		Vector3 before = particles[0].velocity;
		Assert.True(Game.Until(() => GameObject.FindGameObjectWithTag("Enemy") != null, 10));
		Vector3 enemy = GameObject.FindGameObjectWithTag("Enemy").transform.position;
		Game.Do("wait 0.1");
		homing.GetParticles(particles);
		// The velocity change must stay in the z = 0 plane and point toward the enemy, shown by a
		// positive dot product.
		Vector3 turn = particles[0].velocity - before;
		Assert.Equal(0f, turn.z);
		Assert.True(Vector3.Dot(turn, enemy - particles[0].position) > 0);
	}

	[Fact]
	public void UnscaledAnimationsPlayAndReverseOnTheRealClock()
	{
		Game.Start();
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		Animation animation = new GameObject("Animated").animation;
		MonoBehaviour runner = new GameObject("Runner").AddComponent<MonoBehaviour>();
		// With timeScale 0, scaled time stops, so the clip and its reverse must still finish and
		// report done.
		Time.timeScale = 0;
		bool played = false, reversed = false;
		runner.StartCoroutine(animation.Play("clip", false, done => played = done));
		Assert.True(Game.Until(() => played, 3));
		runner.StartCoroutine(animation.Reverse("clip", false, done => reversed = done));
		Assert.False(reversed);
		Assert.True(Game.Until(() => reversed, 3));

		Time.timeScale = 1;
		played = false;
		// With timeScale 1 and true passed, the clip must be playing and the callback not yet
		// called after 0.1 seconds.
		runner.StartCoroutine(animation.Play("clip", true, done => played = true));
		Assert.True(animation.IsPlaying("clip"));
		Game.Do("wait 0.1");
		Assert.False(played);
	}

	[Fact]
	public void TheStorySceneHasNoWavesNoPauseAndNoDeath()
	{
		// Loads StoryScene directly, bypassing the map.
		Game.Start("StoryScene");
		Game.Do("wait 8");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.False(GameObject.Find("ButtonPause").collider.enabled);
		Assert.False(GameObject.Find("ButtonPause").renderer.enabled);
		Assert.Null(GameObject.Find("FireImg"));
		Assert.Null(GameObject.Find("CloneImg"));
		Assert.NotNull(GameObject.Find("TutorialHand"));
		PlayerScript player = GameObject.Find("pivot").GetComponent<PlayerScript>();
		Assert.Equal("muzzleFlash/turretMuzzleDamageFlash01", player.a11.name);
		float life = player.GetLife();
		// The story scene must ignore a 10000 hit yet take a hit of 1.
		player.Hit(10000);
		Assert.Equal(life, player.GetLife());
		player.Hit(1);
		Assert.Equal(life - 1, player.GetLife());
	}
}
