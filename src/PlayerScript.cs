/*
 * Runs the player's turret: it keeps the persistent upgrade stats in static fields, saves and
 * loads them through PlayerPrefs, restores defaults from a bundled XML resource, aims the turret
 * each frame from touch, mouse or gamepad input, and fires on a timed loop. Start picks the
 * projectile emitter, textures and sounds from the equipped Invertory slot, builds one emitter per
 * gun, and then starts the firing, regeneration and baby-animation coroutines. FireGun waits for
 * turrentsInitialized, which is set once that setup ends. Every damage path clamps life between 0
 * and MaxHP plus the equipped upgrade's Health. The static getters add Invertory[equipped] bonuses
 * whenever equipped is above -1.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

using System.Linq;
using System.Xml.Linq;

public class PlayerScript : MonoBehaviour
{
	

	Renderer fireanim;
	Renderer fireanim2;
	
	/// <summary>
	/// Upgrade list that is shared across scenes. Whenever equipped is above -1 it must index a
	/// valid entry, because every bonus getter and Start read Invertory[equipped] without a bounds
	/// check.
	/// </summary>
	public static Upgrade[] Invertory;
	public GameObject laserWeapon;
	
	public float rotationSpd;
	public float movmentSpd;
	
	public GameObject projectileEmitterWater;
	public GameObject projectileEmitterFire;
	public GameObject projectileEmitterIce;
	
	GameObject projectileEmitter;
	
	/// <summary>
	/// Per-stage wave counters. savePlayer writes the first totalStages entries, so the array needs
	/// at least that many items; the default length and totalStages are both 30.
	/// </summary>
	public static int[] waveNumbers = new int[]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};
	
	public GameObject Explosion;
	public GameObject Enemy;
	public GameObject chainLighting;
	
	public static bool waitImMirroring = false;
	
	GameObject cameraPan;
	
	/// <summary>
	/// Ability timings that savePlayer persists alongside the other stats; ResetStuff restores them
	/// from XML elements 0, 1, 2 and 16.
	/// </summary>
	public static float laserCoolDown=2.0f;
	public static float laserDuration=2.0f;
	public static float cloneCoolDown=2.0f;
	public static float megaCoolDown=2.0f;
	public static bool ActiveSupperPower=false;

	public static int ScatterLevel = 0;
	public static bool Gameover=false;
	public static int rate=-5;
	public static int rate2=-5;
	
	public static bool Boss=false;
	public static bool DontMove=false;
	
	/// <summary>
	/// Count of waveNumbers entries written by savePlayer. loadPlayer replaces it with the number
	/// of '|'-separated items it reads back.
	/// </summary>
	public static int totalStages = 30;
	
	public Texture[] set1;
	public Texture[] set2;
	public Texture[] set3;
	
	/// <summary>
	/// Awake and Start set this to MaxHP plus the equipped Health. Hits lower it, Regen raises it,
	/// and both clamp it to that same ceiling.
	/// </summary>
	private float life; // health points
	private float mana;
	public static int enemysKilled=0;
	public static int enemysInaRow=0;
	public static int maxenemysInaRow=0;
	
	public static int expiriance;
	public static int gainedExpiriance; //expiriance aggregated in fight

	public static int movFingerID = -112; //ID of the finger that moves character
	
	private float movAngle; //angle of the movement
	private GameObject weap; //weapon
	private bool finishedStart = false;
	
	/// <summary>
	/// Base emitter count. Start caps it at 8 before it adds the equipped upgrade's GunNum.
	/// </summary>
	public static int gunNumber = 1;
	public static float scaterPercent=1.0f;
	
	Transform myTransform;
	
	public static int playerDamage = 18;
	public static float fireRate = 2f; //How many projectiles per second should be fired
	public static int playerSpeed = 100; //movement speed
	public static float fireDmg = 1;
	public static float fireDur = 5;
	
	public static float iceDmg = 100;
	public static float iceDur = 3;
	
	public static float ScrambleDmg = 1.5f;
	public static float ScrambleDur = 10f;
	
	
	public static float MaxHP = 100;
	
	public static float criticalChance = 0;
	public static float stunChance = 0;
	public static bool clone =false;
	public static float cloneDuration = 5;
	public static float cloneDmg = 49;
	public static float chargedBlast = 0.4f;

	public static bool splashDmg=false;
	public static float plscale=1;
	public bool cloneMov =false;

	bool laserFiring=false;

	/// <summary>
	/// Emitter count that Start actually builds. For example, a gunNumber of 10 is capped to 8, and
	/// a GunNum of 2 then makes 10.
	/// </summary>
	public static int Number=1;
	
	float newmana;
	float newmana2;
	
	/// <summary>
	/// Combo multiplier. AddPoints raises it from the second kill in a row onward, and any hit on
	/// the player sets it back to 1.
	/// </summary>
	public static int multiplier=1;
	public static int maxmultiplier=1;
	
	public static int stageReached = 0;
	
	public static int playerLevel = 1;
	/// <summary>
	/// Index of the active upgrade in Invertory. A value of -1 makes every getter return the bare
	/// base stat, and Start then uses the default turret textures.
	/// </summary>
	public static int equipped = 0;
		/// <summary>
		/// Muzzle-flash frames that Start loads by design name. animateFire shows a11 to a13 on odd
		/// shots and a14 to a16 on even shots.
		/// </summary>
		public Texture a11;
		public Texture a12;
		public Texture a13;

		public Texture a14;
		public Texture a15;
		public Texture a16;
	
		/// <summary>
		/// Blank frame that Start copies from the emptyTexture object and shows between flash
		/// sequences.
		/// </summary>
		public Texture aTrans;
		/// <summary>
		/// Update sets this from input. FireGun fires only while it is true, and AnimateBaby picks
		/// its branch by it.
		/// </summary>
		public bool WeaponOn  = false;
	
	
	
	GameObject shootingSound;
	GameObject enemiesHitPlanetSound;
	
	
	 /// <summary>
	 /// Percentage of MaxHP that Regen restores each second. For example, 5 with a MaxHP of 300
	 /// restores 15 per second.
	 /// </summary>
	 float regen=0;
	 /// <summary>
	 /// Start finds this renderer by name. FireShield replays its animation on hits.
	 /// </summary>
	 Renderer Shield; 
	
	public GameObject generator;
	public GameObject turret;
	public GameObject turretGun1;
	public GameObject turretGun2;
	public GameObject rubberRing;
	
	/// <summary>
	/// Laser instance created in Start. Its child at index 1 receives the ActivateLaser and
	/// TurnOffLaser messages.
	/// </summary>
	GameObject laserRealWeapon;

	GameObject babyHead;
	GameObject babyTears2;
	GameObject babyTears1;
	GameObject babyArmL;
	GameObject babyArmR;
	GameObject babyWaveArmL;
	GameObject babyWaveArmR;
	GameObject babyGameOverArmL;
	GameObject babyGameOverArmR;

	
	
	public Texture zatvoreneOci;
	public Texture otvoreneOci;
	public Texture idleOci;
	public Texture gameOverOci;
	
	Moga_ControllerManager mControllerManager;
	
	/// <summary>
	/// Stops AnimateBaby by name, which works because Start launched it with the string overload,
	/// and switches the baby to the crying, game-over pose.
	/// </summary>
	public void CryBaby(){
		babyTears1.particleSystem.Play();
		babyTears2.particleSystem.Play();
		StopCoroutine("AnimateBaby");
		babyHead.renderer.material.mainTexture = 	gameOverOci;
		babyGameOverArmL.renderer.enabled = true;
		babyGameOverArmL.animation.Play();
		babyGameOverArmR.renderer.enabled = true;
		babyGameOverArmR.animation.Play();
	}
	
	/// <summary>
	/// Endless coroutine. While WeaponOn, each pass either waits, waves one arm or raises both arms
	/// for 1 s, and then waits a further 2 s. While WeaponOn is off, it idles for 1 s on most
	/// passes and otherwise blinks twice over 0.3 s.
	/// </summary>
	IEnumerator AnimateBaby(){
		while(true){
			if(WeaponOn){
				if(!babyHead.animation.isPlaying){
					babyHead.animation.Play();
				}
				// Random.Range with int bounds excludes the maximum, so the roll is 0 to 99. The
				// branches come out as 20% plain wait, 10% single-arm wave split evenly left or
				// right, and 70% both arms.
				int rand = Random.Range(0, 100);
				if(rand < 20){
					yield return new WaitForSeconds(1.0f);
				}
				else if(rand < 30){
					if(Random.Range(0, 100) < 50){

						babyWaveArmL.renderer.enabled = true;
						babyWaveArmL.animation.Play();
						yield return new WaitForSeconds(1.0f);
						babyWaveArmL.renderer.enabled = false;
						babyWaveArmL.animation.Stop();
					}else{

						babyWaveArmR.renderer.enabled = true;
						babyWaveArmR.animation.Play();
						yield return new WaitForSeconds(1.0f);
						babyWaveArmR.renderer.enabled = false;
						babyWaveArmR.animation.Stop();
					}
				}
				else{

					babyArmL.renderer.enabled = true;
					babyArmL.animation.Play();
					babyArmR.renderer.enabled = true;
					babyArmR.animation.Play();

					babyHead.renderer.material.mainTexture = 	zatvoreneOci;
					yield return new WaitForSeconds(1.0f);
					babyArmL.renderer.enabled = false;
					babyArmL.animation.Stop();
					babyArmR.renderer.enabled = false;
					babyArmR.animation.Stop();
					// WeaponOn is read again because input may have changed it during the 1 s
					// wait, and the restored eye texture must match the current state.
					if(WeaponOn){
						babyHead.renderer.material.mainTexture = 	otvoreneOci;
					}     
					else{
						babyHead.renderer.material.mainTexture = 	idleOci;
					}
				}
				yield return new WaitForSeconds(2.0f);
			}else{
				babyHead.animation.Stop();
				int rand = Random.Range(0, 100);
				if(rand < 80){
					yield return new WaitForSeconds(1.0f);
				}else{
					babyHead.renderer.material.mainTexture = 	zatvoreneOci;
					yield return new WaitForSeconds(0.1f);
					babyHead.renderer.material.mainTexture = 	otvoreneOci;
					yield return new WaitForSeconds(0.1f);
					babyHead.renderer.material.mainTexture = 	zatvoreneOci;
					yield return new WaitForSeconds(0.1f);
					babyHead.renderer.material.mainTexture = 	otvoreneOci;
				}
			}
		}
	}
	
	/// <summary>
	/// Writes every persisted stat to PlayerPrefs under a fixed key and flushes with Save.
	/// loadPlayer must read the same keys. Invertory is stored separately through saveInvertory.
	/// </summary>
	public static void savePlayer(){
		PlayerPrefs.SetInt("playerSpeed", playerSpeed);
		PlayerPrefs.SetInt("expiriance",expiriance);
		PlayerPrefs.SetFloat("fireRate", fireRate);
		PlayerPrefs.SetInt("gunNumber", gunNumber);
		PlayerPrefs.SetInt("playerDamage", playerDamage);
		PlayerPrefs.SetFloat("MaxHP", MaxHP);
		PlayerPrefs.SetFloat("iceDmg", iceDmg);
		PlayerPrefs.SetFloat("iceDur", iceDur);
		PlayerPrefs.SetFloat("criticalChance", criticalChance);
		PlayerPrefs.SetFloat("stunChance", stunChance);
		PlayerPrefs.SetFloat("cloneDuration", cloneDuration);
		PlayerPrefs.SetFloat("cloneDmg", cloneDmg);
		PlayerPrefs.SetFloat("chargedBlast", chargedBlast);
		PlayerPrefs.SetInt("playerLevel", playerLevel);
		PlayerPrefs.SetInt("stageReached", stageReached);
		PlayerPrefs.SetFloat("scaterPercent", scaterPercent);
		PlayerPrefs.SetInt("totalStages", totalStages);
		PlayerPrefs.SetInt("equipped", equipped);
		PlayerPrefs.SetFloat("laserCoolDown", laserCoolDown);
		PlayerPrefs.SetFloat("laserDuration", laserDuration);
		PlayerPrefs.SetFloat("cloneCoolDown", cloneCoolDown);
		PlayerPrefs.SetFloat("megaCoolDown", megaCoolDown);

		// Joins the counters with '|' and leaves no trailing separator, so {3,1,2} becomes "3|1|2"
		// and loadPlayer's Split yields exactly totalStages items.
		string waveNumbersSave = string.Empty;
		for(int i = 0; i < totalStages - 1; i++){
			waveNumbersSave += waveNumbers[i] + "|";
		}
		waveNumbersSave += waveNumbers[totalStages - 1];
		PlayerPrefs.SetString("waveNumbers", waveNumbersSave);
		
		
		PlayerPrefs.Save();

	}
	
	/// <summary>
	/// Unity passes true when the app goes to the background, so progress is written before the app
	/// can be suspended or killed.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			savePlayer();
		}
	}
	
	/// <summary>
	/// Reads the stats back with the keys used by savePlayer. Any key that was never saved comes
	/// back as PlayerPrefs' default of 0.
	/// </summary>
	public static void loadPlayer(){
		playerSpeed = PlayerPrefs.GetInt("playerSpeed");
		fireRate = PlayerPrefs.GetFloat("fireRate");
		gunNumber = PlayerPrefs.GetInt("gunNumber");
		playerDamage = PlayerPrefs.GetInt("playerDamage");
		MaxHP = PlayerPrefs.GetFloat("MaxHP");
		iceDmg= PlayerPrefs.GetFloat("iceDmg");
		iceDur= PlayerPrefs.GetFloat("iceDur");
		criticalChance= PlayerPrefs.GetFloat("criticalChance");
		stunChance= PlayerPrefs.GetFloat("stunChance");	
		cloneDuration= PlayerPrefs.GetFloat("cloneDuration");	
		cloneDmg= PlayerPrefs.GetFloat("cloneDmg");
		chargedBlast= PlayerPrefs.GetFloat("chargedBlast");
		playerLevel= PlayerPrefs.GetInt("playerLevel");
		expiriance = PlayerPrefs.GetInt("expiriance");
		stageReached = PlayerPrefs.GetInt("stageReached");
		scaterPercent = PlayerPrefs.GetFloat("scaterPercent");
		equipped= PlayerPrefs.GetInt("equipped");
		laserCoolDown = PlayerPrefs.GetFloat("laserCoolDown");	
		laserDuration = PlayerPrefs.GetFloat("laserDuration");	
		cloneCoolDown = PlayerPrefs.GetFloat("cloneCoolDown");	
		megaCoolDown = PlayerPrefs.GetFloat("megaCoolDown");	
		
		// A missing key returns an empty string, which splits into one empty item that int.Parse
		// rejects with a FormatException. totalStages is rebuilt from the item count rather than
		// read from its own key.
		string[] receivedArray = PlayerPrefs.GetString("waveNumbers").Split('|');
		
        totalStages = receivedArray.Length;
		waveNumbers = new int[totalStages];
		for(int i = 0; i < totalStages; i++){
			waveNumbers[i] = int.Parse(receivedArray[i]);
		}
	}
	
	/// <summary>
	/// Parses the playerDefault XML resource and rebuilds Invertory from the children of its
	/// element at index 17. Each child becomes one Upgrade built from its own children's values.
	/// The yield after parsing defers the rest to the next frame.
	/// </summary>
	IEnumerator LoadTurrets(){
			
		Debug.Log("TuretLocal");
		
				TextAsset asset = (TextAsset)Resources.Load("xmls/playerDefault");
			
			
				XElement xmlNov = XElement.Parse(asset.ToString());
		yield return null;
				var xmls = xmlNov.Elements(); 
				var xmlHelp =  xmls.ElementAt(17).Elements();
		
			
		int turrentNumber = xmlHelp.Count();
				Invertory = new Upgrade[turrentNumber];
				for(int i = 0; i<turrentNumber;i++){
						// For an entry whose children hold a, b and c, fields becomes "a|b|c", the
						// format Upgrade.parseString receives.
						var xmlHelp2 =  xmlHelp.ElementAt(i).Elements();
						int numb = xmlHelp2.Count();
						string fields = string.Empty;
						for(int j = 0; j<numb-1;j++){
							fields = fields + xmlHelp2.ElementAt(j).Value.ToString() +"|";
						}
				
						
						fields = fields + xmlHelp2.ElementAt(numb-1).Value.ToString();
				
			
						Invertory[i] = new Upgrade();
						Invertory[i].parseString(fields);

				}
			
		
		
		
	}

	
	/// <summary>
	/// Runs before Start. The first time, it fills Invertory with seven built-in upgrades so that
	/// equipped values 0 to 6 are valid for Start's lookups. It also sets the starting life and
	/// zeroes the positions of the emitter templates that Start clones.
	/// </summary>
	void Awake(){
		if(GameObject.Find("MogaControllerManager") != null){
			mControllerManager = GameObject.Find("MogaControllerManager").GetComponent<Moga_ControllerManager>();
		}
		Debug.Log(Moga_Input.isConnected + "####MOGAAA");
		if(Invertory == null){
			Invertory = new Upgrade[7];
			Invertory[0] =  new Upgrade("turretsDefault",0,0,0,0,0,0, 0, true);
	
			Invertory[1] =  new Upgrade("turretsSpeed0",0,0,0,0,0,0.4f, 0, true);
			Invertory[2] =  new Upgrade("turretsSpeed1",0,0,0,0,2,1.2f, 0, true);
			Invertory[3] =  new Upgrade("turretsSpeed2",0,0,0,0,4,2, 0, true);
	
			Invertory[4] =  new Upgrade("turretsDamage0",12,0,0,0,0,0, 0, true);
			Invertory[5] =  new Upgrade("turretsDamage1",32,0,4,0,0,0, 0, true);
			Invertory[6] =  new Upgrade("turretsDamage2",48,0,6,0,0,0, 0, true);
		}
		if (equipped>-1)
		{
			life = MaxHP+Invertory[equipped].Health; // health points
		}
		else
		{
			life = MaxHP; // health points
		}
		
		DontMove=false;
		ActiveSupperPower=false;
		projectileEmitterWater.transform.position = Vector3.zero;
		projectileEmitterFire.transform.position = Vector3.zero;
		projectileEmitterIce.transform.position = Vector3.zero;

		myTransform = transform;
		
		
	}
	
	/// <summary>
	/// Appends a copy of nov, so 7 entries become 8 with the new one at index 7. Each existing
	/// entry is copied twice through Upgrade's copy constructor. Invertory must already exist,
	/// because its Length is read first.
	/// </summary>
	public static void AddToInvertory(Upgrade nov)
	{
		int number = Invertory.Length;
		if (number == 0)
		{
			Invertory = new Upgrade[1];
			Invertory[0] = new Upgrade(nov);
		}
		else
		{
			Upgrade[] copies = new Upgrade[number + 1];
			for (int i = 0; i < number; i++)
			{
				copies[i] = new Upgrade(Invertory[i]);
			}
			copies[number] = new Upgrade(nov);
			Invertory = new Upgrade[number + 1];
			for (int i = 0; i <= number; i++)
			{
				Invertory[i] = new Upgrade(copies[i]);
			}
			number = Invertory.Length;
		}
	}
	
	/// <summary>
	/// Adds the equipped Damage after truncating it to int. For example, a bonus of 3.7 adds 3.
	/// </summary>
	public static int getDmg(){
		if (equipped>-1)
		return playerDamage+(int)Invertory[equipped].Damage;
		else
		return playerDamage;
	}
	
	public static void incGun(){
		gunNumber++;
		
	}
	public static void incDmg(){
		playerDamage++;
		
	}
	
	public static void incBSpd(){
		fireRate++;
		
	}
	
	public static void incPlSpd(){
		playerSpeed += 10;
		

	}
	
	/// <summary>
	/// Toggles rather than sets the flag, so two calls restore the original value.
	/// </summary>
	public static void isSplash(){
		splashDmg = !splashDmg;
		
	}
	
	
	public void Reset(){
		 StartCoroutine("ResetStuff");
	}
	
	/// <summary>
	/// Restores defaults purely by element position. Children 0 to 16 map to the stats in the order
	/// below, and child 17 holds the turret list, so reordering the XML reassigns values. Floats
	/// are parsed with InvariantCulture so that '.' is the decimal mark on any device locale. The
	/// method also sets equipped to 0 and saves.
	/// </summary>
	public IEnumerator ResetStuff(){
		Debug.Log("TuretLocal");
		
		TextAsset asset = (TextAsset)Resources.Load("xmls/playerDefault");
			
		XElement xmlNov = XElement.Parse(asset.ToString());
		yield return null;
		var xmls = xmlNov.Elements(); 
		
		laserCoolDown = float.Parse(xmls.ElementAt(0).Value, CultureInfo.InvariantCulture);
		cloneCoolDown = float.Parse(xmls.ElementAt(1).Value, CultureInfo.InvariantCulture);
		megaCoolDown = float.Parse(xmls.ElementAt(2).Value, CultureInfo.InvariantCulture);
		playerSpeed = int.Parse(xmls.ElementAt(3).Value);
		fireRate = float.Parse(xmls.ElementAt(4).Value, CultureInfo.InvariantCulture);
		gunNumber = int.Parse(xmls.ElementAt(5).Value);
		playerDamage = int.Parse(xmls.ElementAt(6).Value);
		MaxHP = float.Parse(xmls.ElementAt(7).Value, CultureInfo.InvariantCulture);
		iceDmg = float.Parse(xmls.ElementAt(8).Value, CultureInfo.InvariantCulture);
		iceDur = float.Parse(xmls.ElementAt(9).Value, CultureInfo.InvariantCulture);
		criticalChance = float.Parse(xmls.ElementAt(10).Value, CultureInfo.InvariantCulture);
		stunChance = float.Parse(xmls.ElementAt(11).Value, CultureInfo.InvariantCulture);
		cloneDuration =  float.Parse(xmls.ElementAt(12).Value, CultureInfo.InvariantCulture);
		cloneDmg = float.Parse(xmls.ElementAt(13).Value, CultureInfo.InvariantCulture);
		chargedBlast = float.Parse(xmls.ElementAt(14).Value, CultureInfo.InvariantCulture);
		scaterPercent = float.Parse(xmls.ElementAt(15).Value, CultureInfo.InvariantCulture);
		laserDuration = float.Parse(xmls.ElementAt(16).Value, CultureInfo.InvariantCulture);
		
		var xmlHelp =  xmls.ElementAt(17).Elements();
		
			
		int turrentNumber = xmlHelp.Count();
				Invertory = new Upgrade[turrentNumber];
				equipped = 0;
		for(int i = 0; i<turrentNumber;i++){
						var xmlHelp2 =  xmlHelp.ElementAt(i).Elements();
						int numb = xmlHelp2.Count();
						string fields = string.Empty;
						for(int j = 0; j<numb-1;j++){
							fields = fields + xmlHelp2.ElementAt(j).Value.ToString() +"|";
						}
				
						
						fields = fields + xmlHelp2.ElementAt(numb-1).Value.ToString();
				
			
						Invertory[i] = new Upgrade();
						Invertory[i].parseString(fields);

				}
		savePlayer();
	}
	
	
	
	/// <summary>
	/// Applies a hard-coded stat set, sets LevelManager.Stage to 40 and rebuilds the seven built-in
	/// upgrades. It leaves the laser and clone timings as they are and writes nothing to
	/// PlayerPrefs.
	/// </summary>
	public static void Reset2(){
		playerSpeed = 100;
		fireRate = 5.2f;
		gunNumber = 3;
		playerDamage = 62;
		ScatterLevel = 13;
		MaxHP=300.0f;
		
		playerLevel = 1;
		expiriance = 0;
		stageReached = 0;
		iceDmg = 170;
		iceDur = 5;
		criticalChance = 10;
		stunChance = 10;
		cloneDuration =10;
		cloneDmg = 150;
		chargedBlast = 0.4f;
		scaterPercent = 1f;
		LevelManager.Stage = 40;
		equipped = 0;
		
		Invertory = new Upgrade[7];
		Invertory[0] = new Upgrade("turretsDefault", 0, 0, 0, 0, 0, 0, 0, true);
		
		Invertory[1] = new Upgrade("turretsSpeed0", 0, 0, 0, 0, 0, 0.4f, 0, true);
		Invertory[2] = new Upgrade("turretsSpeed1", 0, 0, 0, 0, 2, 1.2f, 0, true);
		Invertory[3] = new Upgrade("turretsSpeed2", 0, 0, 0, 0, 4, 2, 0, true);
		
		Invertory[4] = new Upgrade("turretsDamage0", 12, 0, 0, 0, 0, 0, 0, true);
		Invertory[5] = new Upgrade("turretsDamage1", 32, 0, 4, 0, 0, 0, 0, true);
		Invertory[6] = new Upgrade("turretsDamage2", 48, 0, 6, 0, 0, 0, 0, true);
	}
	
	
	public float GetLife(){
		
		return life;
	}
	
	/// <summary>
	/// Assigns the value directly, with no clamp to the 0 to max range that the damage paths keep.
	/// </summary>
	public void SetLife(int val){
		life = val;
	}
	
	public int GetPoints(){
		return 1;
	}
	
	/// <summary>
	/// Same pattern as getDmg without truncation. For example, a stunChance of 10 plus an upgrade
	/// Stun of 4 gives 14. GetCritical and GetScater work the same way.
	/// </summary>
	public static float GetStun(){
		if (equipped>-1)
			return stunChance+Invertory[equipped].Stun;
		else
			return stunChance;
	}
	
	public static float GetCritical(){
		if (equipped>-1)
			return criticalChance+Invertory[equipped].Critical;
		else
			return criticalChance;
	}
	
	/// <summary>
	/// Keeps the fractional bonus, whereas FireGun truncates it. With a base of 2 and a bonus of
	/// 1.2, this returns 3.2, but FireGun waits 1/3 s between shots.
	/// </summary>
	public static float GetFireRate(){
			if (equipped>-1)
			return fireRate+Invertory[equipped].FireRate;
		else
			return fireRate;
			
	}
	
	public static float GetScater(){
		if (equipped>-1)
			return scaterPercent+Invertory[equipped].Scater;
		else
			return scaterPercent;
			
	}
	
	public void SetPoints(int val){
		
	}
	

	/// <summary>
	/// Lowers only newmana. GetMana2 reports the smaller of newmana and mana.
	/// </summary>
	public void reduceMana (float val)
	{
		newmana = newmana - val;
	}

	/// <summary>
	/// Plays the spit clip at speed 3 and waits a third of its length; for example, a 1.2 s clip
	/// gives a 0.4 s wait. It then holds the clip while laserFiring stays true and stops it once
	/// UgasiLaser clears the flag.
	/// </summary>
	IEnumerator Pucaj ()
	{
		turretGun1.transform.GetChild (0).animation ["DuckSpitAnimation01"].speed = 3;
		turretGun1.transform.GetChild (0).animation.Play ("DuckSpitAnimation01");

		yield return new WaitForSeconds (4 * turretGun1.transform.GetChild (0).animation ["DuckSpitAnimation01"].length / 12);
		while (laserFiring) {
			yield return null;
		}
		turretGun1.transform.GetChild (0).animation.Stop ();
			
	}

	/// <summary>
	/// Pucaj runs only to its first wait inside StartCoroutine, so laserFiring is already true when
	/// its loop first checks the flag.
	/// </summary>
	public void UpaliLaser(){

		StartCoroutine("Pucaj");
		laserFiring = true;
		laserRealWeapon.transform.GetChild (1).SendMessage ("ActivateLaser");

	}
	
	/// <summary>
	/// Clearing the flag ends Pucaj's hold loop on its next frame and stops its animation.
	/// </summary>
	public void UgasiLaser(){
		laserFiring = false;
		laserRealWeapon.transform.GetChild (1).SendMessage ("TurnOffLaser");
	}

	public int getBonus ()
	{
		return multiplier;
	}

	public float GetMana2 ()
	{
		if (newmana > mana) {
			return mana;
		} else {
			return newmana;
		}
	}
	
	public float GetMana ()
	{
		return mana;
	}

	void Start ()
	{
		DontMove = false;
		ActiveSupperPower = false;
		clone = false;
		multiplier = 1;

		enemysInaRow = 0;
		enemysKilled = 0;

		
		Application.targetFrameRate = 35;
		
		enemiesHitPlanetSound = GameObject.Find("HitPlayerSound");
		
		Gameover = false;
		
		
		
		Shield = GameObject.Find ("PlanetShield").transform.renderer;
		
		// Textures are loaded by the equipped Name, such as "turrets/RubberRing" plus Name. A
		// resource that does not exist leaves the texture null.
		if (equipped>-1)
		{
			Debug.Log(equipped.ToString()+"  turrets/RubberRing"+Invertory[equipped].Name);
			// Slots 1 and 2 shoot ice and fire; the default slot and every other one water.
			switch(equipped)
			{
			case 0: default:{
					projectileEmitter=projectileEmitterWater;
					break;}
			case 1:{
					projectileEmitter=projectileEmitterIce;
					break;}
			case 2:{
					projectileEmitter=projectileEmitterFire;
					break;}
			}

			GameObject.Find("RubberRing01").renderer.material.mainTexture=Resources.Load("turrets/RubberRing"+Invertory[equipped].Name) as Texture;
			GameObject.Find ("DuckSpits01").renderer.material.mainTexture = Resources.Load ("turrets/SpitSpriteSheet"+Invertory[equipped].Name) as Texture;
			GameObject.Find ("DuckSpits02").renderer.material.mainTexture = Resources.Load ("turrets/SpitSpriteSheet"+Invertory[equipped].Name) as Texture;
		}
		else
		{
			projectileEmitter=projectileEmitterWater;
			turret.GetComponent<MeshRenderer>().material.mainTexture=Resources.Load("turrets/turretsDefault") as Texture;
			turret.transform.GetChild(0).renderer.material.mainTexture = Resources.Load("turrets/turretsDefaultGun") as Texture;
			turret.transform.GetChild(1).renderer.material.mainTexture = Resources.Load("turrets/turretsDefaultGun") as Texture;
		}

		// Sound is chosen by name substring, checking Damage before Speed, with shooting3Sound
		// otherwise. StoryScene always uses shooting2Sound.
		if(equipped>-1 && Invertory[equipped].Name.Contains("Damage")){
			shootingSound = GameObject.Find("shooting2Sound");
		}else if(equipped>-1 && Invertory[equipped].Name.Contains("Speed")){
			shootingSound = GameObject.Find("shootingSound");
		}else{
			shootingSound = GameObject.Find("shooting3Sound");
		}
		if(Application.loadedLevelName == "StoryScene"){
			shootingSound = GameObject.Find("shooting2Sound");
		}
		
		StartCoroutine("Regen");

		
		// Picks the muzzle-flash set, with Damage winning over Speed. For example, "turretsSpeed1"
		// loads muzzleFlash/turretMuzzleSpeedFlash01 to 06.
		string designNumber = "Default";
		if(equipped>-1 && Invertory[equipped].Name.Contains("Speed")){
			designNumber = "Speed";
		}
		if(equipped>-1 && Invertory[equipped].Name.Contains("Damage")){
			designNumber = "Damage";
		}
		if(Application.loadedLevelName == "StoryScene"){
			designNumber = "Damage";
		}

		a11=Resources.Load("muzzleFlash/turretMuzzle"+designNumber+"Flash01") as Texture;
		a12=Resources.Load("muzzleFlash/turretMuzzle"+designNumber+"Flash02") as Texture;
		a13=Resources.Load("muzzleFlash/turretMuzzle"+designNumber+"Flash03") as Texture;
		a14=Resources.Load("muzzleFlash/turretMuzzle"+designNumber+"Flash04") as Texture;
		a15=Resources.Load("muzzleFlash/turretMuzzle"+designNumber+"Flash05") as Texture;
		a16=Resources.Load("muzzleFlash/turretMuzzle"+designNumber+"Flash06") as Texture;

		aTrans=GameObject.Find ("emptyTexture").renderer.material.mainTexture;

		Input.multiTouchEnabled = true;
		
		plscale = transform.localScale.y + 0.5f;
		cameraPan=GameObject.Find("Main Camera");
		// In StoryScene, life keeps the value that Awake set.
		if (Application.loadedLevelName != "StoryScene"){
			if (equipped>-1)
			{
				life = MaxHP+Invertory[equipped].Health; // health points
			}
			else
			{
				life = MaxHP; // health points
			}
	
		}
		
		// Changes the shared material, so every renderer using it turns transparent too.
		Shield.sharedMaterial.color = new Color(Shield.sharedMaterial.color.r, Shield.sharedMaterial.color.g, 
		                                        Shield.sharedMaterial.color.b, 0.0f);
		ActiveSupperPower = false;
		// Started here but idles until turrentsInitialized is set below, after the emitters exist.
		StartCoroutine(FireGun());
		
		if (equipped>-1)
		{
			Number = ((gunNumber > 8) ? 8 : gunNumber)+Invertory[equipped].GunNum;
			Debug.Log(Number.ToString()+"####");
		}
		else
		{
			Debug.Log("2222");
			Number = (gunNumber>8)?8:gunNumber;
		}
		
		// Starting yaw offset that spreads the emitters 8 degrees apart, centred on the barrel.
		// Rotating by -x gives 0 for one emitter, 4 and -4 for two, 8, 0 and -8 for three, and 12,
		// 4, -4 and -12 for four.
		float x=0.0f;
		
		if (Number==1)
			x=0;
		if (Number==2)
				x=-4;
		else if(Number%2==0)
		{
				x=-4*(Number-1);
		}
		else
		{
				x=-8*(Number/2);
		}
		
		// With cloneMov set, no emitter is created, but x still advances.
		for (int i = 0; i < Number; i++) {
			if(!cloneMov){
				weap = Instantiate(projectileEmitter) as GameObject;

				weap.transform.position = (myTransform.GetChild(0).position);
				weap.transform.parent=transform.GetChild(0);
				weap.transform.Rotate(new Vector3(0, -x, 0), Space.Self);

				// Instantiated copies keep the template name plus "(Clone)", so this test sets a
				// particle start speed of 13 on every emitter except laser and shotgun templates.
				if(!weap.name.Contains("aser") && !weap.name.Contains("ShotGun")){
					weap.particleSystem.startSpeed = 13;
				}
			}
			x += 8;
		}
		
		laserRealWeapon =  Instantiate(laserWeapon) as GameObject;
		laserRealWeapon.transform.position = myTransform.position;
		laserRealWeapon.transform.Translate(-0.04606077f, 0, 0);
		laserRealWeapon.transform.parent = myTransform;

		turrentsInitialized = true;
		
		finishedStart = true;
		
		
		// The baby parts are found before AnimateBaby starts, because that coroutine uses them
		// immediately.
		babyHead = GameObject.Find("BabyHead01");
		babyTears1 = GameObject.Find("BabyCry01");
		babyTears2 = GameObject.Find("BabyCry02");
		babyArmL = GameObject.Find("BabyArm01");
		babyArmR = GameObject.Find("BabyArm02");
		babyWaveArmL = GameObject.Find("BabyArmWave01");
		babyWaveArmR = GameObject.Find("BabyArmWave02");
		babyGameOverArmL = GameObject.Find("BabyArm03");
		babyGameOverArmR = GameObject.Find("BabyArm04");
		StartCoroutine("AnimateBaby");
	}

	/// <summary>
	/// Once per second, unless the level is paused or over, it adds regen percent of MaxHP and
	/// clamps the result to the same ceiling that damage uses.
	/// </summary>
	IEnumerator Regen(){
		while(true){
			yield return new WaitForSeconds(1.0f);
			if(!LevelManager.paused && !Gameover){
				life = Mathf.Clamp(life + ((MaxHP * regen) / 100.0f), 0, MaxHP+((equipped > -1) ? Invertory[equipped].Health : 0));
			}
		}
	}

	/// <summary>
	/// saveInvertory ends every entry with '#', so the last split item is empty and is skipped. For
	/// example, "a#b#" yields two upgrades.
	/// </summary>
	public static void setInvertory(string inv){
		string[] entries = inv.Split('#');
		Invertory = new Upgrade[entries.Length-1];
		for (int i =0; i<entries.Length-1;i++)
		{
			Invertory[i] = new Upgrade();
			Invertory[i].parseString(entries[i]);
		}
	}
	
	/// <summary>
	/// Produces the '#'-terminated format that setInvertory expects.
	/// </summary>
	public static string saveInvertory(){
		string result=string.Empty;
		for (int i =0; i<Invertory.Length;i++)
		{
			result = result + Invertory[i].toString() + "#";
		} 
		return result;
	}

	/// <summary>
	/// Strict box test around pos2 with half-sizes taken from tolerance. For example, (100,100)
	/// against a centre of (80,90) with 50 is inside, while a point exactly on an edge is outside.
	/// </summary>
	bool isInside(Vector2 pos, Vector3 pos2, Vector2 tolerance){
		float mx = pos.x;
		float my = pos.y;
		
		
		if(pos2.x - tolerance.x < mx && mx < pos2.x + tolerance.x && pos2.y + tolerance.y > my && my > pos2.y - tolerance.y){
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Clones the turet child and faces the copy 180 degrees from the player. It places the copy at
	/// the origin and moves it 0.89 up in its own space. Setting clone makes FireGun animate
	/// turretGun2, and DestroyClone reverses all of this after cloneDuration.
	/// </summary>
	void SecondGun(){
		turretGun2.transform.GetChild(0).renderer.enabled = true;
		sndGun = Instantiate(myTransform.FindChild("turet").gameObject) as GameObject;
		sndGun.transform.parent = transform;
		sndGun.transform.rotation = Quaternion.Euler(0, 0, 180 + transform.rotation.eulerAngles.z);
		sndGun.transform.position = new Vector3(0f, 0f, 0f);
		sndGun.transform.Translate(new Vector3(0f, 0.89f, 0f),Space.Self);
		clone = true;
		StartCoroutine("DestroyClone");
	}
	
	IEnumerator DestroyClone(){
		yield return new WaitForSeconds(cloneDuration);
		clone = false;
		Destroy(sndGun);
		clone = false;
		turretGun2.transform.GetChild(0).renderer.enabled = false;
	}
	
	/// <summary>
	/// The one-frame yield defers the effect. Calling Stop before Play restarts the shield
	/// animation from its beginning even if it is mid-play.
	/// </summary>
	IEnumerator FireShield(){
		yield return null;
		if(SoundManager.soundOn){
			enemiesHitPlanetSound.audio.Play();
		}
		if( Shield.animation != null)
		{
		Shield.animation.Stop();
		Shield.animation.Play();
		}
		
	}
	
	int count2=0;
	int count =0;
	int nextBarel;
	
	/// <summary>
	/// count alternates between 1 and 2, so consecutive calls show the two flash sequences in turn.
	/// Each sequence runs five 0.02 s steps, about 0.1 s in total.
	/// </summary>
	IEnumerator animateFire(){
		if(++count == 1){
			fireanim.material.mainTexture = aTrans;
			yield return new WaitForSeconds(0.02f);
		fireanim.material.mainTexture = a11;
		yield return new WaitForSeconds(0.02f);
		fireanim.material.mainTexture = a12;
		yield return new WaitForSeconds(0.02f);

		fireanim.material.mainTexture = a13;
		yield return new WaitForSeconds(0.02f);

			fireanim.material.mainTextureScale = Vector2.zero;
			yield return new WaitForSeconds(0.02f);
			fireanim.material.mainTexture=aTrans;
		
		}
		else if(count == 2){
			count = 0;
						fireanim.material.mainTexture=aTrans;
			yield return new WaitForSeconds(0.02f);
		fireanim.material.mainTexture = a14;
		yield return new WaitForSeconds(0.02f);
		fireanim.material.mainTexture = a15;
		yield return new WaitForSeconds(0.02f);
		fireanim.material.mainTexture = a16;
		yield return new WaitForSeconds(0.02f);
			fireanim.material.mainTexture=aTrans;
		}
		
	}
	

	IEnumerator animateFire2(){
		if(++count2 == 1){
			fireanim2.material.mainTexture = aTrans;
			yield return new WaitForSeconds(0.02f);
			fireanim2.material.mainTexture = a11;
			yield return new WaitForSeconds(0.02f);
			fireanim2.material.mainTexture = a12;
			yield return new WaitForSeconds(0.02f);
			
			fireanim2.material.mainTexture = a13;
			yield return new WaitForSeconds(0.02f);
			
			fireanim2.material.mainTextureScale = Vector2.zero;
			yield return new WaitForSeconds(0.02f);
			fireanim2.material.mainTexture=aTrans;
			
		}
		else if(count2 == 2){
			count2 = 0;
			fireanim2.material.mainTexture=aTrans;
			yield return new WaitForSeconds(0.02f);
			fireanim2.material.mainTexture = a14;
			yield return new WaitForSeconds(0.02f);
			fireanim2.material.mainTexture = a15;
			yield return new WaitForSeconds(0.02f);
			fireanim2.material.mainTexture = a16;
			yield return new WaitForSeconds(0.02f);
			fireanim2.material.mainTexture=aTrans;
		}
	}
	
	/// <summary>
	/// FireGun polls this flag every frame so it cannot fire before Start has built the emitters.
	/// </summary>
	bool turrentsInitialized = false;
	/// <summary>
	/// Each cycle, when no super power or laser is active, the weapon is on and the first turret
	/// child is not a laser, it plays the bob and inflate animations at fireRate times 0.75; for
	/// example, a fireRate of 4 gives speed 3. It then waits 1/(fireRate + int bonus) seconds, or
	/// three times that for a shotgun.
	/// </summary>
	IEnumerator FireGun(){
		while(!turrentsInitialized){
			yield return null;
		}
		while (true) {
				if(!ActiveSupperPower && !laserFiring && WeaponOn && !myTransform.FindChild("turet").GetChild(0).name.Contains("aser")){
						turretGun1.animation["DuckHeadBobAnimation01"].speed = fireRate/4f*3f;
						rubberRing.animation["RubberRingInflates01"].speed = fireRate/4f*3f;
						rubberRing.animation.Play("RubberRingInflates01");
						turretGun1.animation.Play("DuckHeadBobAnimation01");
						if(SoundManager.soundOn){
							GameObject.Find("ShootSound").audio.Play();
						}
						if(clone){
							turretGun2.animation["DuckHeadBobAnimation03"].speed = fireRate/4f*3f;
							turretGun2.animation.Play("DuckHeadBobAnimation03");
							if(SoundManager.soundOn){
								GameObject.Find("ShootSound").audio.Play();
							}
					}
				}
				
				
				if(!myTransform.FindChild("turet").GetChild(0).name.Contains("ShotGun")){
					if (equipped>-1)
					{
						yield return new WaitForSeconds(1.0f /(fireRate+(int)Invertory[equipped].FireRate));
					}
					else
					{
						yield return new WaitForSeconds(1.0f /fireRate);
					}
				}
				else
				{
					if (equipped>-1)
					{
						yield return new WaitForSeconds(3f /(fireRate+(int)Invertory[equipped].FireRate));
					}
					else
					{
						yield return new WaitForSeconds(3.0f /fireRate);
					}
				}

			}
	}
	
	/// <summary>
	/// While the level runs, Start has finished and the game is not paused: b drives the laser, the
	/// gamepad toggles and aims, t with the mouse aims, and touches outside the button zones fire
	/// and aim. When the level is finished, the weapon turns off and the face goes idle.
	/// </summary>
	void Update ()
	{
		if(!LevelManager.LevelFinished){

		
			if(finishedStart && !LevelManager.paused)
			{
				if (Input.GetKeyDown ("b"))
				{
					laserFiring=true;
					laserRealWeapon.transform.GetChild(1).SendMessage ("ActivateLaser");
				}
				if (Input.GetKeyUp ("b"))
				{
					laserRealWeapon.transform.GetChild (1).SendMessage ("TurnOffLaser");
					laserFiring=false;
				}			
				
					if(Moga_Input.isConnected){
						if(Moga_Input.GetKeyUp(mControllerManager.p1ButtonA)){
							WeaponOn = !WeaponOn;
						}
						float h = Moga_Input.GetAxis(mControllerManager.p1AxisHorizontal);
						float v = -Moga_Input.GetAxis(mControllerManager.p1AxisVertical);
					
						// Maps the atan2 result from -180 to 180 onto a z rotation where straight
						// up is 0. Direction (0,1) gives 90, then 0; (1,0) gives 0, then 270;
						// (-1,0) gives 180, then 90.
						float angle = Mathf.Atan2(v, h) * Mathf.Rad2Deg;
						if(angle < 0){
							angle = 360 + angle;
						}
						if(angle >= 90){
							angle -= 90;
						}else{
							angle = 270 + angle;
						}
						if(!cloneMov){
							// At 1500 degrees per second and the 35 fps target, the turret turns
							// at most about 43 degrees per frame toward the aim.
							float turned = Mathf.MoveTowardsAngle(myTransform.eulerAngles.z, angle, 1500f * Time.deltaTime);
							if(!DontMove){
								myTransform.eulerAngles = new Vector3(0, 0, turned);
							}
						}
					}
				
				if(Input.GetKey("t")){
					WeaponOn = true;
					Vector3 localPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 2.0f));
					float angle = Mathf.Atan2(localPos.y, localPos.x) * Mathf.Rad2Deg;
					if(angle < 0){
						angle = 360 + angle;
					}
					if(angle >= 90){
						angle -= 90;
					}else{
						angle = 270 + angle;
					}
					if(!cloneMov){
						float turned = Mathf.MoveTowardsAngle(myTransform.eulerAngles.z, angle, 1500f * Time.deltaTime);
						if(!DontMove){
							myTransform.eulerAngles = new Vector3(0, 0, turned);
						}
					}
					
				}
				if(Input.GetKeyDown("t")){
					if(babyHead.renderer.material.mainTexture != zatvoreneOci && !Gameover){
						babyHead.renderer.material.mainTexture = 	otvoreneOci;
					}
					WeaponOn  = true;
				}
				if(Input.GetKeyUp("t")){
					if(babyHead.renderer.material.mainTexture != zatvoreneOci && !Gameover){
						babyHead.renderer.material.mainTexture = 	idleOci;
					}
					WeaponOn  = false;
				}				
				if(Input.GetKeyUp("l")){
					Debug.Log(GameObject.FindGameObjectsWithTag("BossEnemy").Length);
				}
				if(!Moga_Input.isConnected){
				if(Input.touchCount > 0){
					foreach (Touch touch in Input.touches){

   
							// Touches inside three 50-pixel half-size boxes, placed at fixed
							// fractions of the screen, are left to on-screen buttons and neither
							// fire nor aim.
							if (!isInside(touch.position, new Vector3(Screen.width * 0.07f, Screen.height * 0.25f, 1.0f), new Vector2(50,50))
							    &&!isInside(touch.position, new Vector3(Screen.width * 0.16f, Screen.height * 0.10f, 1.0f), new Vector2(50,50))
							    &&!isInside(touch.position, new Vector3(Screen.width * 0.93f, Screen.height * 0.1f, 1.0f), new Vector2(50,50))
							   ){

								
								//dugme pucanje!!!!
								if(babyHead.renderer.material.mainTexture != zatvoreneOci && !Gameover){
									babyHead.renderer.material.mainTexture = 	idleOci;
								}
								WeaponOn  = true;
								
								
								
								Vector3 localPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 2.0f));
								// Adds the camera's y offset so the aim stays correct when the
								// camera is panned.
								float angle = Mathf.Atan2(localPos.y + cameraPan.transform.position.y, localPos.x) * Mathf.Rad2Deg;
								bool canMove = false;
								if (!isInside(touch.position, new Vector3(Screen.width * 0.07f, Screen.height * 0.25f, 1.0f),new Vector2(50,50))){
									canMove = true;
								}
								
								if(canMove){

									if(angle < 0){
										angle = 360 + angle;
									}
									if(angle >= 90)
								       		angle -= 90;
									else{
										angle = 270 + angle;
									}
								
									if(!cloneMov){
	
									float turned = Mathf.MoveTowardsAngle(myTransform.eulerAngles.z,angle, 1500f * Time.deltaTime);
									if(!DontMove){
											myTransform.eulerAngles = new Vector3(0,0,turned);
									}
									}
								}else{
									myTransform.eulerAngles = new Vector3(0,0,180+angle);
								}
							}
					}
				}else if(!Input.GetKey("t")){
					WeaponOn = false;
					if(babyHead.renderer.material.mainTexture != zatvoreneOci){
						babyHead.renderer.material.mainTexture = idleOci;
					}
				}
				}
			}
			}else{
			if(babyHead.renderer.material.mainTexture != zatvoreneOci && !Gameover){
				babyHead.renderer.material.mainTexture = idleOci;
			}
			WeaponOn = false;
		}
	}

	private GameObject sndGun;
	
	/// <summary>
	/// The multiplier stays 1 on the first kill of a streak and then rises by one per kill, so
	/// three kills in a row give 1, 2 and 3. The records keep the highest multiplier and streak
	/// reached.
	/// </summary>
	public void AddPoints (int x)
	{
		enemysInaRow++;
		enemysKilled++;
		if(enemysInaRow > 1){
			multiplier++;
		}
		if(multiplier > maxmultiplier){
			maxmultiplier = multiplier;
		}
		if(enemysInaRow > maxenemysInaRow){
			maxenemysInaRow = enemysInaRow;
		}
	}
	/// <summary>
	/// When the particle's tag is Enemy, the finally block always takes 2 more life on top of the
	/// parent EnemyScript's weapon damage. For example, a weapon damage of 10 against a life of 50
	/// leaves 38. Other tags take only the weapon damage, and any exception is logged.
	/// </summary>
	void OnParticleCollision (GameObject other)
	{
		if(other.tag == "Enemy"){
			StartCoroutine("FireShield");
			try{
				if(other!=null && other.transform.parent != null && other.transform.parent.GetComponent<EnemyScript>() != null){
				life = Mathf.Clamp(life-	other.transform.parent.GetComponent<EnemyScript>().getWeaponDmg(), 0, MaxHP+((equipped > -1) ? Invertory[equipped].Health : 0));
				}
				enemysInaRow = 0;
				multiplier = 1;
				enemysInaRow = 0;
			}finally{
				multiplier = 1;
				enemysInaRow = 0;
				multiplier = 1;
				life = Mathf.Clamp(life - 2, 0, MaxHP+((equipped > -1) ? Invertory[equipped].Health : 0));
				if(SoundManager.soundOn){
					enemiesHitPlanetSound.audio.Play();
				}
			}
		}else{
			StartCoroutine("FireShield");
			try{
				if(other!=null && other.transform.parent != null && other.transform.parent.GetComponent<EnemyScript>() != null){
					life = Mathf.Clamp(life-	other.transform.parent.GetComponent<EnemyScript>().getWeaponDmg(), 0, MaxHP+((equipped > -1) ? Invertory[equipped].Health : 0));
				}
				if(SoundManager.soundOn){
					enemiesHitPlanetSound.audio.Play();
				}
				enemysInaRow = 0;
				multiplier = 1;
				multiplier = 1;
			}catch(System.Exception){
				Debug.Log("exc");
			}
		}

	}
	/// <summary>
	/// Outside StoryScene, damage is clamped at 0. In StoryScene, a hit that would bring life to 0
	/// or below is ignored, so a life of 5 with x of 5 stays at 5. Hits after game over change
	/// nothing.
	/// </summary>
	public void Hit(int x){
		if(!Gameover){
			StartCoroutine("FireShield");
			if(Application.loadedLevelName != "StoryScene"){
				life = Mathf.Clamp(life - x, 0, MaxHP+((equipped > -1) ? Invertory[equipped].Health : 0));
			}else{
				if(life - x > 0){
					life -= x;
				}
			}
			multiplier = 1;
			enemysInaRow = 0;
		}
	}
}
