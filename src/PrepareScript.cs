/*
 * Prepares the game's static data in the startup scene and then moves on to level select. Awake
 * adjusts texture quality and frame rate and starts LoadStats, which reads enemy tuning from a
 * bundled XML resource into static EnemyStats fields. When the first-start PlayerPrefs key is
 * absent, Reset fills PlayerScript with defaults from a second XML resource and saves them.
 * Otherwise the saved player is loaded and only the turret inventory is rebuilt from that default
 * XML. Each coroutine raises a flag when it finishes, and Update polls those flags every frame.
 * Every XML value is read by element position, not by name, so the element order in both files is
 * what binds them to these fields.
 */
using UnityEngine;
using System.Globalization;
using System.Collections;
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

public class PrepareScript : MonoBehaviour {
	/// <summary>
	/// Set only as the last step of LoadStats; Update requires it in every case before it leaves
	/// the scene.
	/// </summary>
	private bool loadEnemyStats;
	private bool wait;

	/// <summary>
	/// Set when LoadTurrets has rebuilt the inventory on a start where the key exists; that path
	/// never sets reseted, so this flag takes its place in Update.
	/// </summary>
	public bool loadTurets;
	/// <summary>
	/// Becomes true only as the last step of ResetStuff, after the default player has been saved.
	/// </summary>
	private bool reseted;

	void Awake() {
		// Devices that report less than 650 MB of system memory get a master texture limit of 1,
		// which drops the top mip level and halves texture resolution.
		if (SystemInfo.systemMemorySize < 650) {
			QualitySettings.masterTextureLimit = 1;
		}
		// A coroutine runs synchronously up to its first yield, so LoadStats loads and parses its
		// XML during Awake and does the field assignments on the next frame.
		StartCoroutine("LoadStats");
		// Requests 35 frames per second.
		Application.targetFrameRate = 35;
		// The key's value is never read; only its presence matters. Saving straight away stores
		// the key on disk at once rather than leaving it to a later save.
		if(!PlayerPrefs.HasKey("fristStart")) {
			PlayerPrefs.SetInt("fristStart",1);
			PlayerPrefs.Save();
			// ResetStuff runs up to its first yield here, so the default XML is parsed during
			// Awake. The stats, inventory and stages are filled one frame later.
			Reset();
			// This only restates the default value. ResetStuff cannot have reached its final line
			// yet, because it is still suspended at its yield.
			reseted = false;
		}
		else {
			// LoadTurrets starts with a yield, so its body runs one frame after loadPlayer has
			// returned. PlayerScript.Invertory is then replaced with a new array built from the
			// default XML.
			PlayerScript.loadPlayer();
			StartCoroutine("LoadTurrets");
		}

		// GetString returns an empty string for a missing key, so a missing key and an empty
		// stored value both end up as "0".
		if(PlayerPrefs.GetString("starsOnLevels") == string.Empty) {
			PlayerPrefs.SetString("starsOnLevels", "0");
		}

		// Scales the first child's background texture to the screen height while keeping its
		// aspect ratio, centred on the GUITexture's position. For a 1024x512 texture on a
		// 720-pixel-high screen the scale is 720/512 = 1.40625, which gives a width of 1440, x =
		// -720, y = -360.5 and a height of 721.
		GUITexture backgroundTexture = transform.GetChild(0).guiTexture;		    
		// The width is cast to int before the halving, so the /2 is integer division truncated
		// toward zero; a width of 1441 gives x = -720. The height is one pixel taller than the
		// screen, and the rectangle starts half a pixel below centre.
		Rect backgroundRect = new Rect((int)(-backgroundTexture.texture.width*(Screen.height/(float)backgroundTexture.texture.height))/2, -Screen.height/2f-0.5f,
		                               (int)(backgroundTexture.texture.width*(Screen.height/(float)backgroundTexture.texture.height)),Screen.height+1);
		backgroundTexture.pixelInset = backgroundRect;
		// Stores this scene's name as the previous level in the shared LoadingManager state.
		LoadingManager.previousLevel = Application.loadedLevelName;
	}

	/// <summary>
	/// Rebuilds only the turret inventory from the default XML. It yields once first, so all of its
	/// work happens a frame after Awake.
	/// </summary>
	IEnumerator LoadTurrets() {
		yield return null;
		Debug.Log("TuretLocal");
		
		// Returns null if the resource is missing, and the ToString call on the next line would
		// then throw. ToString returns the asset's text.
		TextAsset aset= (TextAsset)Resources.Load ("xmls/playerDefault");
		XElement xmlNov = XElement.Parse(aset.ToString());

		IEnumerable<XElement> xmls = xmlNov.Elements();
		
		// Child 17 of the root holds one element per turret. Each turret's own child values are
		// joined with "|" and handed to Upgrade.parseString.
		IEnumerable<XElement> xmlHelp = xmls.ElementAt<XElement>(17).Elements();
		// The array length follows the XML, so adding a turret element adds an inventory slot
		// without any code change.
		int turrentNumber = xmlHelp.Count<XElement>();
		PlayerScript.Invertory = new Upgrade[turrentNumber];
		
		for(int i = 0; i < turrentNumber; i++) {
			IEnumerable<XElement> xmlHelp2 = xmlHelp.ElementAt<XElement>(i).Elements();
			// Each turret element needs at least one child. With zero children the ElementAt(numb
			// - 1) call below asks for index -1 and throws.
			int numb = xmlHelp2.Count<XElement>();
			string fields = string.Empty;
			// Every value except the last gets a "|" after it, and the last is appended bare, so
			// no separator trails. Children "a", "3" and "0.5" become "a|3|0.5".
			for(int j = 0; j < numb - 1; j++) {
				fields+= xmlHelp2.ElementAt<XElement>(j).Value + "|"; 
			}
			fields+= xmlHelp2.ElementAt<XElement>(numb - 1).Value;
			PlayerScript.Invertory[i] = new Upgrade();
			PlayerScript.Invertory[i].parseString(fields);
		}
		// Signals Update. The inventory is complete before this flag is set.
		loadTurets = true;
	}

	/// <summary>
	/// Public entry point that starts ResetStuff by name. The restore happens over two frames, not
	/// during this call.
	/// </summary>
	public void Reset() {
		StartCoroutine("ResetStuff");
	}
	
	/// <summary>
	/// Restores every default player value from the XML: root children 0 to 16 are scalar stats, 17
	/// is the turret list and 18 is the per-stage wave counts. It then saves the player and sets
	/// reseted. The parse happens before the yield, and the assignments happen on the following
	/// frame.
	/// </summary>
	public IEnumerator ResetStuff() {
		Debug.Log("TuretLocal");
		
		TextAsset aset= (TextAsset)Resources.Load ("xmls/playerDefault");
		XElement xmlNov = XElement.Parse(aset.ToString());

		yield return null;
		IEnumerable<XElement> xmls = xmlNov.Elements();

		// Decimals in the XML use a dot whatever the device's culture.
		PlayerScript.laserCoolDown = float.Parse(xmls.ElementAt<XElement>(0).Value, CultureInfo.InvariantCulture);
		PlayerScript.cloneCoolDown = float.Parse(xmls.ElementAt<XElement>(1).Value, CultureInfo.InvariantCulture);
		PlayerScript.megaCoolDown = float.Parse(xmls.ElementAt<XElement>(2).Value, CultureInfo.InvariantCulture);
		// Integer fields are parsed without a culture argument. Only the float fields need the
		// invariant culture for their dot separators.
		PlayerScript.playerSpeed = int.Parse(xmls.ElementAt<XElement>(3).Value);
		PlayerScript.fireRate = float.Parse(xmls.ElementAt<XElement>(4).Value, CultureInfo.InvariantCulture);
		PlayerScript.gunNumber = int.Parse(xmls.ElementAt<XElement>(5).Value);
		PlayerScript.playerDamage = int.Parse(xmls.ElementAt<XElement>(6).Value);
		PlayerScript.MaxHP = float.Parse(xmls.ElementAt<XElement>(7).Value, CultureInfo.InvariantCulture);
		PlayerScript.iceDmg = float.Parse(xmls.ElementAt<XElement>(8).Value, CultureInfo.InvariantCulture);
		PlayerScript.iceDur = float.Parse(xmls.ElementAt<XElement>(9).Value, CultureInfo.InvariantCulture);
		PlayerScript.criticalChance = float.Parse(xmls.ElementAt<XElement>(10).Value, CultureInfo.InvariantCulture);
		PlayerScript.stunChance = float.Parse(xmls.ElementAt<XElement>(11).Value, CultureInfo.InvariantCulture);
		PlayerScript.cloneDuration = float.Parse(xmls.ElementAt<XElement>(12).Value, CultureInfo.InvariantCulture);
		PlayerScript.cloneDmg = float.Parse(xmls.ElementAt<XElement>(13).Value, CultureInfo.InvariantCulture);
		PlayerScript.chargedBlast = float.Parse(xmls.ElementAt<XElement>(14).Value, CultureInfo.InvariantCulture);
		PlayerScript.scaterPercent = float.Parse(xmls.ElementAt<XElement>(15).Value, CultureInfo.InvariantCulture);
		PlayerScript.laserDuration = float.Parse(xmls.ElementAt<XElement>(16).Value, CultureInfo.InvariantCulture);
		
		IEnumerable<XElement> xmlHelp = xmls.ElementAt<XElement>(17).Elements();
		int turrentNumber = xmlHelp.Count<XElement>();
		PlayerScript.Invertory = new Upgrade[turrentNumber];
		// The equipped value is set back to 0 at the same time the inventory array is rebuilt.
		PlayerScript.equipped = 0;
		for(int i = 0; i < turrentNumber; i++) {
			IEnumerable<XElement> xmlHelp2 = xmlHelp.ElementAt<XElement>(i).Elements();
			int numb = xmlHelp2.Count<XElement>();
			string fields = string.Empty;
			for(int j = 0; j < numb - 1; j++) {
				fields+= xmlHelp2.ElementAt<XElement>(j).Value + "|"; 
			}
			fields+= xmlHelp2.ElementAt<XElement>(numb - 1).Value;
			PlayerScript.Invertory[i] = new Upgrade();
			PlayerScript.Invertory[i].parseString(fields);
			
		}
		// Root child 18 has one element per stage, and its text is that stage's wave count. The
		// number of stage elements sets totalStages, so waveNumbers always matches it in length.
		xmlHelp = xmls.ElementAt<XElement>(18).Elements();
		PlayerScript.totalStages = xmlHelp.Count<XElement>();
		PlayerScript.waveNumbers = new int[PlayerScript.totalStages];
		for(int i = 0; i < PlayerScript.totalStages; i++) {
			PlayerScript.waveNumbers[i] = int.Parse(xmlHelp.ElementAt<XElement>(i).Value);
		}
		
		// Saves the freshly built defaults, which happens before reseted lets Update change scene.
		PlayerScript.savePlayer();
		reseted = true;
	}

	/// <summary>
	/// Runs every frame. It leaves for level select only when the enemy stats are loaded and the
	/// player side has finished, either through a full reset or a turret load.
	/// </summary>
	void Update() {
		if(reseted || loadTurets) {
			if(loadEnemyStats) {
				wait = false;
				// LoadingManager.nextLevel is set together with the direct LoadLevel call, so the
				// shared state names the scene being loaded.
				LoadingManager.nextLevel = "LevelSelectScene";
				Application.LoadLevel("LevelSelectScene");
			}
		}
		// On a mouse or touch press it logs the three progress flags, which shows which loader has
		// not finished yet.
		if(Input.GetMouseButtonDown(0)) {
			Debug.Log(reseted + "&&" + loadTurets + "&&" + loadEnemyStats);
		}
	}
	
	/// <summary>
	/// Fills EnemyStats from the enemy XML. Root children 0 to 3 are four enemy types, each with 13
	/// scalar values in a fixed order. Children 4 to 6 are three enemy types whose values are
	/// ";"-separated lists with one entry per appearance. After that it notifies any subscriber and
	/// sets loadEnemyStats.
	/// </summary>
	public IEnumerator LoadStats() {
		Debug.Log("statsLocal");
		TextAsset aset= (TextAsset)Resources.Load ("xmls/EnemysStats");
		XElement xmlNov = XElement.Parse(aset.ToString());

		yield return null;

		IEnumerable<XElement> xmls = xmlNov.Elements();
		
		IEnumerable<XElement> xmlHelp;

		// In each of the four scalar blocks, positions 0 to 7 are floats and positions 8 to 12 are
		// ints. A block with fewer than 13 children makes ElementAt throw.
		xmlHelp = xmls.ElementAt<XElement>(0).Elements();
		EnemyStats.swarmerStartLife = float.Parse(xmlHelp.ElementAt<XElement>(0).Value, CultureInfo.InvariantCulture);
		EnemyStats.swarmerLifeDivider = float.Parse(xmlHelp.ElementAt<XElement>(1).Value, CultureInfo.InvariantCulture);
		EnemyStats.swarmerLifeMultiplierPerStage = float.Parse(xmlHelp.ElementAt<XElement>(2).Value, CultureInfo.InvariantCulture);
		EnemyStats.swarmerStartSpeed = float.Parse(xmlHelp.ElementAt<XElement>(3).Value, CultureInfo.InvariantCulture);
		EnemyStats.swarmerSpeedDividerPerStage = float.Parse(xmlHelp.ElementAt<XElement>(4).Value, CultureInfo.InvariantCulture);
		EnemyStats.swarmerMaxSpeed = float.Parse(xmlHelp.ElementAt<XElement>(5).Value, CultureInfo.InvariantCulture);
		EnemyStats.swarmerStartDamage = float.Parse(xmlHelp.ElementAt<XElement>(6).Value, CultureInfo.InvariantCulture);
		EnemyStats.swarmerDamageDividerPerStage = float.Parse(xmlHelp.ElementAt<XElement>(7).Value, CultureInfo.InvariantCulture);
		EnemyStats.swarmerStartLevel = int.Parse(xmlHelp.ElementAt<XElement>(8).Value);
		EnemyStats.swarmerEndLevel = int.Parse(xmlHelp.ElementAt<XElement>(9).Value);
		EnemyStats.swarmerMinNumber = int.Parse(xmlHelp.ElementAt<XElement>(10).Value);
		EnemyStats.swarmerMaxNumber = int.Parse(xmlHelp.ElementAt<XElement>(11).Value);
		EnemyStats.swarmerNumberDivider = int.Parse(xmlHelp.ElementAt<XElement>(12).Value);

		xmlHelp = xmls.ElementAt<XElement>(1).Elements();
		EnemyStats.copterStartLife = float.Parse(xmlHelp.ElementAt<XElement>(0).Value, CultureInfo.InvariantCulture);
		EnemyStats.copterLifeDivider = float.Parse(xmlHelp.ElementAt<XElement>(1).Value, CultureInfo.InvariantCulture);
		EnemyStats.copterLifeMultiplierPerStage = float.Parse(xmlHelp.ElementAt<XElement>(2).Value, CultureInfo.InvariantCulture);
		EnemyStats.copterStartSpeed = float.Parse(xmlHelp.ElementAt<XElement>(3).Value, CultureInfo.InvariantCulture);
		EnemyStats.copterSpeedDividerPerStage = float.Parse(xmlHelp.ElementAt<XElement>(4).Value, CultureInfo.InvariantCulture);
		EnemyStats.copterMaxSpeed = float.Parse(xmlHelp.ElementAt<XElement>(5).Value, CultureInfo.InvariantCulture);
		EnemyStats.copterStartDamage = float.Parse(xmlHelp.ElementAt<XElement>(6).Value, CultureInfo.InvariantCulture);
		EnemyStats.copterDamageDividerPerStage = float.Parse(xmlHelp.ElementAt<XElement>(7).Value, CultureInfo.InvariantCulture);
		EnemyStats.copterStartLevel = int.Parse(xmlHelp.ElementAt<XElement>(8).Value);
		EnemyStats.copterEndLevel = int.Parse(xmlHelp.ElementAt<XElement>(9).Value);
		EnemyStats.copterMinNumber = int.Parse(xmlHelp.ElementAt<XElement>(10).Value);
		EnemyStats.copterMaxNumber = int.Parse(xmlHelp.ElementAt<XElement>(11).Value);
		EnemyStats.copterNumberDivider = int.Parse(xmlHelp.ElementAt<XElement>(12).Value);

		xmlHelp = xmls.ElementAt<XElement>(2).Elements();
		EnemyStats.chargerStartLife = float.Parse(xmlHelp.ElementAt<XElement>(0).Value, CultureInfo.InvariantCulture);
		EnemyStats.chargerLifeDivider = float.Parse(xmlHelp.ElementAt<XElement>(1).Value, CultureInfo.InvariantCulture);
		EnemyStats.chargerLifeMultiplierPerStage = float.Parse(xmlHelp.ElementAt<XElement>(2).Value, CultureInfo.InvariantCulture);
		EnemyStats.chargerStartSpeed = float.Parse(xmlHelp.ElementAt<XElement>(3).Value, CultureInfo.InvariantCulture);
		EnemyStats.chargerSpeedDividerPerStage = float.Parse(xmlHelp.ElementAt<XElement>(4).Value, CultureInfo.InvariantCulture);
		EnemyStats.chargerMaxSpeed = float.Parse(xmlHelp.ElementAt<XElement>(5).Value, CultureInfo.InvariantCulture);
		EnemyStats.chargerStartDamage = float.Parse(xmlHelp.ElementAt<XElement>(6).Value, CultureInfo.InvariantCulture);
		EnemyStats.chargerDamageDividerPerStage = float.Parse(xmlHelp.ElementAt<XElement>(7).Value, CultureInfo.InvariantCulture);
		EnemyStats.chargerStartLevel = int.Parse(xmlHelp.ElementAt<XElement>(8).Value);
		EnemyStats.chargerEndLevel = int.Parse(xmlHelp.ElementAt<XElement>(9).Value);
		EnemyStats.chargerMinNumber = int.Parse(xmlHelp.ElementAt<XElement>(10).Value);
		EnemyStats.chargerMaxNumber = int.Parse(xmlHelp.ElementAt<XElement>(11).Value);
		EnemyStats.chargerNumberDivider = int.Parse(xmlHelp.ElementAt<XElement>(12).Value);

		xmlHelp = xmls.ElementAt<XElement>(3).Elements();
		EnemyStats.proBomberStartLife = float.Parse(xmlHelp.ElementAt<XElement>(0).Value, CultureInfo.InvariantCulture);
		EnemyStats.proBomberLifeDivider = float.Parse(xmlHelp.ElementAt<XElement>(1).Value, CultureInfo.InvariantCulture);
		EnemyStats.proBomberLifeMultiplierPerStage = float.Parse(xmlHelp.ElementAt<XElement>(2).Value, CultureInfo.InvariantCulture);
		EnemyStats.proBomberStartSpeed = float.Parse(xmlHelp.ElementAt<XElement>(3).Value, CultureInfo.InvariantCulture);
		EnemyStats.proBomberSpeedDividerPerStage = float.Parse(xmlHelp.ElementAt<XElement>(4).Value, CultureInfo.InvariantCulture);
		EnemyStats.proBomberMaxSpeed = float.Parse(xmlHelp.ElementAt<XElement>(5).Value, CultureInfo.InvariantCulture);
		EnemyStats.proBomberStartDamage = float.Parse(xmlHelp.ElementAt<XElement>(6).Value, CultureInfo.InvariantCulture);
		EnemyStats.proBomberDamageDividerPerStage = float.Parse(xmlHelp.ElementAt<XElement>(7).Value, CultureInfo.InvariantCulture);
		EnemyStats.proBomberStartLevel = int.Parse(xmlHelp.ElementAt<XElement>(8).Value);
		EnemyStats.proBomberEndLevel = int.Parse(xmlHelp.ElementAt<XElement>(9).Value);
		EnemyStats.proBomberMinNumber = int.Parse(xmlHelp.ElementAt<XElement>(10).Value);
		EnemyStats.proBomberMaxNumber = int.Parse(xmlHelp.ElementAt<XElement>(11).Value);
		EnemyStats.proBomberNumberDivider = int.Parse(xmlHelp.ElementAt<XElement>(12).Value);

		xmlHelp = xmls.ElementAt<XElement>(4).Elements();
		// The number of ";"-separated items in child 0 sets the appearance count for this enemy.
		// Every later list is read for exactly that many items: extra items are ignored and
		// missing ones throw IndexOutOfRangeException. "3;7;12" gives 3 appearances and arrays of
		// length 3. An empty value splits into one empty item, which makes int.Parse throw.
		EnemyStats.dirigibleNumberOfAppearances = xmlHelp.ElementAt<XElement>(0).Value.Split(';').Length;
		EnemyStats.dirigibleAppearsOnLevel = new int[EnemyStats.dirigibleNumberOfAppearances];
		string[] values;
		// The same text is split a second time to get the values; the first split only supplied
		// the count.
		values = xmlHelp.ElementAt<XElement>(0).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleAppearsOnLevel[i] = int.Parse(values[i]);
		}
		EnemyStats.dirigibleNumberOfHim = new int[EnemyStats.dirigibleNumberOfAppearances];
		// Every list after the first goes through the same split-and-loop pattern, with a new
		// array sized to the appearance count.
		values = xmlHelp.ElementAt<XElement>(1).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleNumberOfHim[i] = int.Parse(values[i]);
		}
		EnemyStats.dirigibleStartLife = new int[EnemyStats.dirigibleNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(2).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleStartLife[i] = int.Parse(values[i]);
		}
		EnemyStats.dirigibleDamage = new float[EnemyStats.dirigibleNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(3).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.dirigibleNumberToSpawn = new float[EnemyStats.dirigibleNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(4).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleNumberToSpawn[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.dirigibleCoolDownAfterAction = new float[EnemyStats.dirigibleNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(5).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleCoolDownAfterAction[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.dirigibleMinionDamage = new float[EnemyStats.dirigibleNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(6).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleMinionDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.dirigibleMinionSpeed = new float[EnemyStats.dirigibleNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(7).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleMinionSpeed[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.dirigibleMinionLife = new int[EnemyStats.dirigibleNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(8).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleMinionLife[i] = int.Parse(values[i]);
		}
		EnemyStats.dirigibleReward = new int[EnemyStats.dirigibleNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(9).Value.Split(';');
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++) {
			EnemyStats.dirigibleReward[i] = int.Parse(values[i]);
		}


		// Root child 5 has the same ten-list layout as child 4, except that position 5 holds the
		// enemy's speeds where child 4 has action cooldowns.
		xmlHelp = xmls.ElementAt<XElement>(5).Elements();
		EnemyStats.hammerFishNumberOfAppearances = xmlHelp.ElementAt<XElement>(0).Value.Split(';').Length;
		EnemyStats.hammerFishAppearsOnLevel = new int[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(0).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishAppearsOnLevel[i] = int.Parse(values[i]);
		}
		EnemyStats.hammerFishNumberOfHim = new int[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(1).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishNumberOfHim[i] = int.Parse(values[i]);
		}
		EnemyStats.hammerFishStartLife = new int[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(2).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishStartLife[i] = int.Parse(values[i]);
		}
		EnemyStats.hammerFishDamage = new float[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(3).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.hammerFishNumberToSpawn = new float[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(4).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishNumberToSpawn[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.hammerFishSpeed = new float[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(5).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishSpeed[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.hammerFishMinionDamage = new float[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(6).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishMinionDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.hammerFishMinionSpeed = new float[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(7).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishMinionSpeed[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.hammerFishMinionLife = new int[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(8).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishMinionLife[i] = int.Parse(values[i]);
		}
		EnemyStats.hammerFishReward = new int[EnemyStats.hammerFishNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(9).Value.Split(';');
		for(int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++) {
			EnemyStats.hammerFishReward[i] = int.Parse(values[i]);
		}


		// Root child 6 has nine lists rather than ten, and it has no list for the enemy's own
		// speed.
		xmlHelp = xmls.ElementAt<XElement>(6).Elements();
		EnemyStats.octopodNumberOfAppearances = xmlHelp.ElementAt<XElement>(0).Value.Split(';').Length;
		EnemyStats.octopodAppearsOnLevel = new int[EnemyStats.octopodNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(0).Value.Split(';');
		for(int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++) {
			EnemyStats.octopodAppearsOnLevel[i] = int.Parse(values[i]);
		}
		EnemyStats.octopodNumberOfHim = new int[EnemyStats.octopodNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(1).Value.Split(';');
		for(int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++) {
			EnemyStats.octopodNumberOfHim[i] = int.Parse(values[i]);
		}
		EnemyStats.octopodStartLife = new int[EnemyStats.octopodNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(2).Value.Split(';');
		for(int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++) {
			EnemyStats.octopodStartLife[i] = int.Parse(values[i]);
		}
		EnemyStats.octopodDamage = new float[EnemyStats.octopodNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(3).Value.Split(';');
		for(int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++) {
			EnemyStats.octopodDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		// These items are stored as raw strings and are not parsed. Any number format inside them
		// is interpreted wherever they are consumed.
		EnemyStats.octopodNumberToSpawn = new string[EnemyStats.octopodNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(4).Value.Split(';');
		for(int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++) {
			EnemyStats.octopodNumberToSpawn[i] = values[i];
		}
		EnemyStats.octopodMinionDamage = new float[EnemyStats.octopodNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(5).Value.Split(';');
		for(int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++) {
			EnemyStats.octopodMinionDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.octopodMinionCoolDown = new float[EnemyStats.octopodNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(6).Value.Split(';');
		for(int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++) {
			EnemyStats.octopodMinionCoolDown[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
		}
		EnemyStats.octopodMinionLife = new int[EnemyStats.octopodNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(7).Value.Split(';');
		for(int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++) {
			EnemyStats.octopodMinionLife[i] = int.Parse(values[i]);
		}
		EnemyStats.octopodReward = new int[EnemyStats.octopodNumberOfAppearances];
		values = xmlHelp.ElementAt<XElement>(8).Value.Split(';');
		for(int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++) {
			EnemyStats.octopodReward[i] = int.Parse(values[i]);
		}

		// Raised only when there is at least one subscriber, and called with a null sender and
		// null arguments. By this point every EnemyStats field has been assigned.
		if(EnemyStats.EnemyStatsLoadedHandler != null) {
			EnemyStats.EnemyStatsLoadedHandler(null, null);
		}

		// The final step, so Update never sees the stats as loaded while any field is still
		// unassigned.
		loadEnemyStats = true;
	}
}
