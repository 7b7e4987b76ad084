// The scenes' set-up: the game's scripts on the objects the code finds them on, the inspector's
// fields filled with blanks, the clips whose events move the game on, and the colliders and places
// of what the raycasts and the jobs need. Everything else the scripts look up stays a blank
// placeholder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// Each clip gets a length and one message sent to its object when playback passes the
		// given time; LoadingManager plays "transition" backwards from its end, so its Transition
		// event at 0 comes last.
		PlayerLoop.RegisterClip("transition", 1f, "Transition", 0f);
		PlayerLoop.RegisterClip("FadeStuff", 1f, "killStuff", 0f);
		PlayerLoop.RegisterClip("MenuCameraMovement", 1.5f, "playBluBackgorund", 1.5f);
		PlayerLoop.RegisterClip("DuckHeadBobAnimation01", 0.5f, "FireThisParticle", 0.25f);
		PlayerLoop.RegisterClip("DuckHeadBobAnimation03", 0.5f, "FireThisParticle", 0.25f);
		// Program.Main passes one of these names, PrepareScene by default, to
		// PlayerLoop.LoadLevel.
		PlayerLoop.RegisterScene("PrepareScene", Prepare);
		PlayerLoop.RegisterScene("LevelSelectScene", LevelSelect);
		PlayerLoop.RegisterScene("LoadingScene", Loading);
		PlayerLoop.RegisterScene("PlayScene", Play);
		PlayerLoop.RegisterScene("StoryScene", Play);
	}

	static void Prepare()
	{
		MainCamera(null);
		GameObject prepare = new GameObject("Prepare");
		prepare.transform.GetChild(0).guiTexture.texture = new Texture2D(1024, 512);
		prepare.AddComponent<PrepareScript>();
		// These are managers the other scripts find by name, and only PrepareScene creates them.
		new GameObject("RewardsManager").AddComponent<RewardsManager>();
		new GameObject("NotificationManager").AddComponent<NotificationManager>();
		new GameObject("DownloadManager").AddComponent<DownloadManager>();
		// Moga_ControllerManager's Awake names its object MogaControllerManager and keeps it
		// through later loads, so the other scenes find it without making one.
		new GameObject("MogaControllerManager").AddComponent<Moga_ControllerManager>();
	}

	static void LevelSelect()
	{
		// The camera sits at local z -10 under CameraHolder, and the four menu buttons below are
		// its children at local z 10, so with the holder at the origin they stand at world z 0 and
		// move with the camera.
		GameObject camera = MainCamera(new GameObject("CameraHolder").transform);
		Overlay();
		LevelSelectScript menu = camera.AddComponent<LevelSelectScript>();
		// Fill runs before the stage loop, so menu.lockedMaterial already holds a blank named
		// lockedMaterial when each stage button takes it.
		Fill(menu);
		menu.selector = new GameObject("selector");
		Button("StartButton", 0, -2, 10, camera.transform);
		Button("SoundButton", -7.5f, -4, 10, camera.transform);
		Button("MusicButton", -6, -4, 10, camera.transform);
		Button("QuitButton", 7.5f, -4, 10, camera.transform);
		GameObject levels = new GameObject("Levels");
		// Thirty stages three units apart along x, Stage1 at 0 and Stage30 at 87; each holds a
		// chest at y 1.5 under chestHolder, a stage button with a collider, and star0 to star2 at
		// x -1, 0 and 1 under stars, 1.2 lower.
		for (int i = 1; i <= 30; i++)
		{
			GameObject stage = Place(new GameObject("Stage" + i), (i - 1) * 3, 0, 0, levels.transform);
			Place(new GameObject("chest"), 0, 1.5f, 0, Place(new GameObject("chestHolder"), 0, 0, 0, stage.transform).transform).transform.GetChild(0);
			Button("stageButton" + i, 0, 0, 0, stage.transform).renderer.sharedMaterial = menu.lockedMaterial;
			GameObject stars = Place(new GameObject("stars"), 0, -1.2f, 0, stage.transform);
			for (int j = 0; j < 3; j++) Place(new GameObject("star" + j), j - 1, 0, 0, stars.transform);
		}
		// The map holds Stage1 to Stage30 only: the names beside them are found as null.
		foreach (int i in new[] { 0, 31 }) new GameObject("Stage" + i).SetActive(false);
		// The two map ends sit 5 units past the outer stages (Stage1 at 0, Stage30 at 87) and are
		// stretched 5 times in x.
		Place(new GameObject("MenuMapLeftEnd01"), -5, 0, 0, null).transform.localScale = new Vector3(5, 1, 1);
		Place(new GameObject("MenuMapRightEnd01"), 92, 0, 0, null).transform.localScale = new Vector3(5, 1, 1);
	}

	static void Loading()
	{
		MainCamera(null);
		Overlay();
		// LoadingManager.Start looks up killHim, TextLoading and quadLoading, which Overlay has
		// just set up.
		new GameObject("LoadingManager").AddComponent<LoadingManager>();
	}

	/// <summary>PlayScene, and StoryScene, which holds the same scripts.</summary>
	static void Play()
	{
		MainCamera(null, -30);
		Overlay();
		// Program.Hit finds "pivot" and its "turet" child to parent its projectiles, so both names
		// are needed.
		GameObject pivot = new GameObject("pivot");
		new GameObject("turet").transform.parent = pivot.transform;
		PlayerScript player = pivot.AddComponent<PlayerScript>();
		player.projectileEmitterWater = Emitter("WaterEmitter", "Player");
		player.projectileEmitterFire = Emitter("FireEmitter", "Player");
		player.projectileEmitterIce = Emitter("IceEmitter", "Ice");
		player.laserWeapon = PlayerLoop.Prefab("LaserWeapon");
		player.laserWeapon.transform.GetChild(1).gameObject.AddComponent<LaserScript>();
		player.turretGun1 = new GameObject("turretGun1");
		player.turretGun1.AddComponent<FireParticle>();
		player.turretGun2 = new GameObject("turretGun2");
		player.turretGun2.AddComponent<FireParticle>();
		player.chainLighting = Place(new GameObject("chainLighting"), 0, 0, 0, pivot.transform);
		player.chainLighting.AddComponent<TrailRenderer>();
		player.chainLighting.AddComponent<ChainLightningScript>();
		player.turret = new GameObject("turret");
		player.rubberRing = new GameObject("rubberRing");
		player.generator = new GameObject("generator");
		// Runs after the assignments above, so only the player's remaining empty fields get
		// blanks.
		Fill(player);

		LevelManager manager = new GameObject("Manager").AddComponent<LevelManager>();
		manager.ringParticle = new GameObject("RingParticle").particleSystem;
		manager.Text = new GameObject("Text");
		manager.paths = Enumerable.Range(0, 8).Select(i => new GameObject("path" + i)).ToArray();
		// Ordinary enemies are tagged Enemy, the three bosses BossEnemy and the tentacle Tenticle;
		// Fill(manager) again comes only after these fields are set.
		manager.Swarmers = Enemy<SwarmerScript>("aswarmer", "Enemy");
		manager.SwarmersHard = Enemy<SwarmerScriptHard>("aswarmerHard", "Enemy");
		manager.Copters = Enemy<CopterScript>("Copter", "Enemy");
		manager.CoptersHard = Enemy<CopterScriptHard>("CopterHard", "Enemy");
		manager.ProBombers = Enemy<ProBomber>("ProBomber", "Enemy");
		manager.ProBombersHard = Enemy<ProBomberHard>("ProBomberHard", "Enemy");
		manager.Direktor = Enemy<ChargerScript>("NewEnemyPrefab", "Enemy");
		manager.DirektorHard = Enemy<ChargerScriptHard>("NewEnemyPrefabHard", "Enemy");
		manager.Dirigible = Enemy<DirigibleScript>("DirigiblePrefab", "BossEnemy");
		manager.HammerFish = Enemy<SecondBossScript>("SecondsBossPrefab", "BossEnemy");
		manager.Octopod = Enemy<OctopodScript>("OctopodPrefab", "BossEnemy");
		manager.TenticleHard = Enemy<TentacleMinionScript>("TenticlePrefab", "Tenticle");
		manager.Dopler = Enemy<MothershipScript>("Mothership", "Enemy");
		manager.DoplerHard = Enemy<DoplerScriptHard>("DoplerPrefabHard", "Enemy");
		manager.MothershipHard = Enemy<MothershipScriptHard>("MothershipHard", "Enemy");
		Fill(manager);
		Part<ProBomberDmg>(manager.ProBombers, "Driller");
		Part<ProBomberDmg>(manager.ProBombersHard, "Driller");
		foreach (GameObject mothership in new[] { manager.Dopler, manager.MothershipHard })
		{
			foreach (string part in new[] { "leftSide1", "rightSide1", "BodyHead" }) Part<MothershipPartsScript>(mothership, "BAM1_group/" + part);
			// MothershipScriptHard derives from MothershipScript, so this lookup finds the script
			// on either mothership, and both get the same three parts, spawn prefabs and paths.
			MothershipScript script = mothership.GetComponent<MothershipScript>();
			script.smallennemy = manager.Swarmers;
			script.biggerennemy = manager.Copters;
			script.Chargerennemy = manager.Direktor;
			// DefPath and DefPath2 share one TopPath object for each mothership.
			script.DefPath = script.DefPath2 = TopPath();
		}
		manager.DoplerHard.GetComponent<DoplerScriptHard>().DefPath = manager.DoplerHard.GetComponent<DoplerScriptHard>().DefPath2 = TopPath();
		// Part returns the enemy it was given, so the minion prefab, with ProBomberDmg on its
		// Driller child, goes straight into the boss's field.
		manager.Dirigible.GetComponent<DirigibleScript>().smallennemy = Part<ProBomberDmg>(Enemy<DirigibleMinion>("DirigibleMinion", "Enemy"), "Driller");
		manager.HammerFish.GetComponent<SecondBossScript>().minion = Part<ProBomberDmg>(Enemy<SecondsBossMinion>("SecondsBossMinion", "Enemy"), "Driller");
		manager.Octopod.GetComponent<OctopodScript>().tenticle = manager.TenticleHard;
		manager.Octopod.transform.position = new Vector3(0, 3, 0);
		GameObject spawningPoints = new GameObject("SpawningPoints");
		// Four spawn points, one at each corner, at x 12 or -12 and y 7 or -7.
		Place(new GameObject("SpawnPoint0"), 12, 7, 0, spawningPoints.transform);
		Place(new GameObject("SpawnPoint1"), 12, -7, 0, spawningPoints.transform);
		Place(new GameObject("SpawnPoint2"), -12, 7, 0, spawningPoints.transform);
		Place(new GameObject("SpawnPoint3"), -12, -7, 0, spawningPoints.transform);

		SuperWeapons powers = new GameObject("SuperWeapons").AddComponent<SuperWeapons>();
		powers.player = pivot;
		powers.superCharger = new GameObject("SuperCharger");
		Fill(powers);
		Button("FireImg", 0, 0, 0, null);
		Button("CloneImg", 0, 0, 0, null);
		Button("MegaImg", 0, 0, 0, null);
		Button("ButtonPause", -0.7f, -0.7f, 0, new GameObject("ButtonPauseHolder").transform);

		GameObject pauseMenu = Place(new GameObject("PauseMenu"), 0, 10, -2, null);
		Fill(pauseMenu.AddComponent<PauseScript>());
		string[] pauseButtons = { "Resume", "Restart", "MainMenu", "Settings", "Sound", "Music", "SettingsSound", "SettingsMusic" };
		// The first four buttons stack at x 0 from y 2 down to -1; the last four form pairs at x
		// -2 and 2, Sound and Music at y -2 and the settings pair at y -3. For example, i = 5 is
		// odd, so x is 2, and below 6, so y is -2.
		for (int i = 0; i < pauseButtons.Length; i++) Button(pauseButtons[i], i < 4 ? 0 : (i % 2 == 0 ? -2 : 2), i < 4 ? 2 - i : (i < 6 ? -2 : -3), 0, pauseMenu.transform);

		GameObject endButtons = new GameObject("EndLevelButtons");
		Button("NextButton", 3, -2, 0, endButtons.transform);
		Button("RepeatButton", 0, -2, 0, endButtons.transform);
		Button("MenuButton", -3, -2, 0, endButtons.transform);
		GameObject cards = Place(new GameObject("CardsLevelUp"), 0, 100, 0, null);
		string[] cardNames = { "cardDamage", "cardSpeed", "cardHP" };
		// The three cards sit at x -3, 0 and 3, each under its own cardHolder, inside CardsLevelUp
		// at y 100.
		for (int i = 0; i < 3; i++) Button(cardNames[i], 3 * i - 3, 0, 0, Place(new GameObject("cardHolder" + i), 0, 0, 0, cards.transform).transform);

		new GameObject("HUDFPS").AddComponent<GUIText>().gameObject.AddComponent<HUDFPS>();
		new GameObject("background").AddComponent<BlendingSkripta>();
		new GameObject("HomingParticles").AddComponent<HomingSystem>();
	}

	static GameObject MainCamera(Transform holder, float z = -10)
	{
		// The name matters: Camera.main in this program finds the camera by the name Main Camera,
		// and Program.Tap projects through it.
		GameObject camera = Place(new GameObject("Main Camera"), 0, 0, z, holder);
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>The loading quad and the overlay that LoadingScene carries over to the next scene.</summary>
	static void Overlay()
	{
		new GameObject("quadLoading").AddComponent<LoadingScreenTransition>();
		foreach (string name in new[] { "killHim", "TextLoading" })
		{
			GameObject overlay = GameObject.Find(name);
			// LoadingManager keeps killHim and TextLoading across loads, so in the scene after
			// LoadingScene they already carry SendCollisionToParent and no second one is added.
			if (overlay.GetComponent<SendCollisionToParent>() == null) overlay.AddComponent<SendCollisionToParent>();
		}
	}

	static GameObject Place(GameObject go, float x, float y, float z, Transform parent)
	{
		// The parent is set first and localPosition second, so x, y and z land relative to the
		// parent, or as world coordinates when parent is null.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Button(string name, float x, float y, float z, Transform parent)
	{
		GameObject button = Place(new GameObject(name), x, y, z, parent);
		// The collider is what the screen raycasts hit, so this is what lets a tap reach the
		// button.
		button.AddComponent<Collider>();
		return button;
	}

	static GameObject Emitter(string name, string tag)
	{
		GameObject emitter = PlayerLoop.Prefab(name);
		emitter.tag = tag;
		emitter.AddComponent<ParticleSystem>();
		return emitter;
	}

	/// <summary>An enemy prefab: a blank carrying its script, with a renderer for visibility and a collider.</summary>
	static GameObject Enemy<T>(string name, string tag) where T : EnemyScript
	{
		GameObject enemy = PlayerLoop.Prefab(name);
		enemy.tag = tag;
		enemy.AddComponent<MeshRenderer>();
		enemy.AddComponent<Collider>();
		// Each enemy gets its own Moneyy prefab with PointsScript and its own RewardChestHolder
		// before Fill blanks the script's remaining empty fields.
		T script = enemy.AddComponent<T>();
		script.Moneyy = PlayerLoop.Prefab("Moneyy");
		script.Moneyy.AddComponent<PointsScript>();
		script.chest = PlayerLoop.Prefab("RewardChestHolder");
		Fill(script);
		return enemy;
	}

	/// <summary>A flight path of one curve across the top of the screen, clear of the planet.</summary>
	static GameObject TopPath()
	{
		GameObject path = PlayerLoop.Prefab("TopPath");
		// The control points (-4,4), (-2,6), (2,6) and (4,4) make a curve that rises from y 4 at
		// the sides to y 6 in the middle.
		float[] x = { -4, -2, 2, 4 }, y = { 4, 6, 6, 4 };
		for (int i = 0; i < 4; i++) path.transform.GetChild(0).GetChild(i).position = new Vector3(x[i], y[i], 0);
		return path;
	}

	/// <summary>A part of an enemy that hands its hits to the enemy.</summary>
	static GameObject Part<T>(GameObject enemy, string path) where T : MonoBehaviour
	{
		// The path is relative to the enemy, as in "BAM1_group/leftSide1"; the enemy, not the
		// part, is returned so calls can chain.
		enemy.transform.Find(path).gameObject.AddComponent<T>();
		return enemy;
	}

	/// <summary>The inspector: each empty public prefab, material, texture and mesh field gets a blank,
	/// and a particle system field a child of that name.</summary>
	static void Fill(MonoBehaviour script)
	{
		// Only public instance fields are looked at, so private and static fields keep whatever
		// they hold.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// A field that is already set is left alone, which is why callers assign their own
			// values before they call Fill.
			if (f.GetValue(script) != null) continue;
			Type t = f.FieldType;
			object blank = null;
			// A GameObject field gets a prefab named after the field; a Material[] field named x
			// gets four materials x0 to x3 and a Texture[] field three textures x0 to x2; a
			// ParticleSystem field needs a child of the field's name; any other type stays null.
			if (t == typeof(GameObject)) blank = PlayerLoop.Prefab(f.Name);
			else if (t == typeof(Material)) blank = new Material(Shader.Find(f.Name));
			else if (t == typeof(Material[])) blank = Enumerable.Range(0, 4).Select(i => new Material(Shader.Find(f.Name + i))).ToArray();
			else if (t == typeof(Texture)) blank = new Texture2D(64, 64) { name = f.Name };
			else if (t == typeof(Texture[])) blank = Enumerable.Range(0, 3).Select(i => (Texture)new Texture2D(64, 64) { name = f.Name + i }).ToArray();
			else if (t == typeof(Mesh)) blank = new Mesh { name = f.Name };
			else if (t == typeof(ParticleSystem)) blank = script.transform.FindChild(f.Name).gameObject.AddComponent<ParticleSystem>();
			if (blank != null) f.SetValue(script, blank);
		}
	}
}
