/*
 * Runs a boss enemy with separate health for its left side, right side and body. After each hit,
 * lifePoints is set to the sum of the three plus one. SetVariables caches references, sets health
 * and starts MotherShipStuff. That loop alternates between opening the sides to spawn helper
 * enemies (SpawnHelpers) and, once both sides are gone, charging and firing the cannon
 * (FireWeapon). The vurnable string names the parts that take damage right now, and ChildCollision
 * and ASD read it. Move follows DefPath as a chain of cubic Bezier segments, starts MirrorImage at
 * health thresholds to spawn decoys that setLots prepares, and retreats once every BAM1_group
 * child is destroyed.
 */
using System.Collections;
using UnityEngine;

public class MothershipScript : EnemyScript
{
	/// <summary>
	/// Names the parts that currently accept damage, matched with Contains: "leftSide1rightSide1"
	/// exposes both sides and "BodyHead" exposes the body. When it is empty, a hit only plays the
	/// ding, unless both sides are already gone.
	/// </summary>
	private string vurnable = string.Empty;

	public GameObject WeaponPrefab;

	private GameObject BossSteamSound;

	private GameObject DingSound;

	private GameObject weap;

	private ParticleSystem SteamRight;

	private ParticleSystem SteamLeft;

	/// <summary>
	/// Left side health. Together with lifePointsR and lifePointsB it feeds lifePoints, recomputed
	/// after each hit as their sum plus one.
	/// </summary>
	private float lifePointsL;

	private float lifePointsR;

	/// <summary>
	/// Body health. It only takes damage through "BodyHead", which opens up once both sides are at
	/// 0.
	/// </summary>
	private float lifePointsB;

	public GameObject path1;

	public GameObject path2;

	public GameObject path3;

	public GameObject path4;

	public GameObject path5;

	public GameObject path6;

	public GameObject path7;

	public GameObject path8;

	public GameObject pathC1;

	public GameObject pathC2;

	public GameObject pathC3;

	public GameObject pathC4;

	private GameObject pathChargL;

	private GameObject pathChargR;

	public GameObject smallennemy;

	public GameObject biggerennemy;

	private Transform spawnR;

	private Transform spawnL;

	private Renderer SpawnerLeft;

	private Renderer SpawnerRight;

	public ParticleSystem Poz;

	public ParticleSystem Poz2;

	/// <summary>
	/// One-shot flags for the three mirror thresholds in Move (40%, 20% and 10% of startLife), so
	/// each threshold starts MirrorImage once.
	/// </summary>
	private bool life90;

	private bool life60;

	private bool life30;

	public GameObject Chargerennemy;

	public GameObject Dopler;

	private bool runAway;

	/// <summary>
	/// SpawnL and SpawnR again. ASD and SpawnHelpers look these children up by name, so destroying
	/// them marks a side as gone there.
	/// </summary>
	private Transform spn1;

	private Transform spn2;

	/// <summary>
	/// Set by Transformation. Move starts mirror phases only while this is true.
	/// </summary>
	public bool dontDuplicate;

	/// <summary>
	/// True on decoys made by MirrorImage. Decoys skip health and music setup and die at the first
	/// SuperIceM.
	/// </summary>
	public bool isImage;

	/// <summary>
	/// Speed saved before MirrorImage stops the ship and then speeds it up, and restored once the
	/// copies are out.
	/// </summary>
	private float OldSpeed;

	/// <summary>
	/// Scratch heading shared by the spawn steps of one SpawnHelpers round. It is recomputed for
	/// the spawn point before each use.
	/// </summary>
	private float angle;

	/// <summary>
	/// True while SpawnHelpers runs. Move holds the ship in place and MotherShipStuff waits until
	/// it is false. FireWeapon, Transformation and the end of SpawnHelpers clear it.
	/// </summary>
	private bool stop;

	private Transform StartP;

	private Transform ControlP;

	private Transform ControlP2;

	private Transform EndP;

	private float StartX;

	private float StartY;

	private float ControlX;

	private float ControlY;

	private float ControlX2;

	private float ControlY2;

	private float EndX;

	private float EndY;

	private float CurveX;

	private float CurveY;

	private float BezierDistance;

	/// <summary>
	/// Parameter t along the current Bezier segment. Move advances it, and on reaching 1 it resets
	/// to 0 and GetNewPoints loads the next segment.
	/// </summary>
	private float BezierTime;

	private float OneMinus;

	/// <summary>
	/// Private copies of the cannon flash and spawn glow materials; the flash and glow coroutines
	/// animate their alpha.
	/// </summary>
	private Material Flash;

	private Material Flash2;

	private Material originalMat1;

	private Material originalMat2;

	private Renderer GunFlash;

	/// <summary>
	/// This ship's own MothershipScript, handed to decoys as their original.
	/// </summary>
	private MothershipScript skripta;

	/// <summary>
	/// Set to 4 by MirrorImage. Move starts a mirror phase only while this is 0 or less.
	/// </summary>
	public int imageNumber;

	public GameObject in1;

	public GameObject in2;

	/// <summary>
	/// The ship this decoy was copied from, set by setLots.
	/// </summary>
	public MothershipScript parent;

	/// <summary>
	/// Index of the next DefPath segment to load. -1 means the ship is still flying to the first
	/// start point.
	/// </summary>
	private int currentPoint = -1;

	/// <summary>
	/// Part named by the last accepted hit. AnimateHit tints it, and it is cleared when that part
	/// is destroyed.
	/// </summary>
	private string hitPart = string.Empty;

	/// <summary>
	/// Cleared at the end of FireWeapon; MotherShipStuff waits on it after starting a shot.
	/// </summary>
	private bool firing = true;

	public GameObject DefPath2;

	/// <summary>
	/// Tints the last hit part and does nothing while hitPart is empty. A val of -1 restores the
	/// stored material. Any other val gives a fresh copy with grey level 5 - 20*val, so 0 gives 5
	/// (overbright), 0.2 gives 1 (white) and 0.25 gives 0 (black). Both sides copy and restore
	/// originalMat, the BodyHead material. Every other part uses originalMat2 from assaultBot.
	/// </summary>
	public override void AnimateHit(float val)
	{
		if (hitPart != string.Empty)
		{
			if (hitPart == "leftSide1")
			{
				Material hitMaterial = new Material(originalMat);
				if (val != -1f)
				{
					float brightness = 5f - 20f * val;
					hitMaterial.SetColor("_Color", new Color(brightness, brightness, brightness, 1f));
					myTransform.FindChild("BAM1_group").FindChild("leftSide1").FindChild("bodyBackLeft")
						.renderer.material = hitMaterial;
					myTransform.FindChild("BAM1_group").FindChild("leftSide1").FindChild("bodySideLeft")
						.renderer.material = hitMaterial;
				}
				else
				{
					myTransform.FindChild("BAM1_group").FindChild("leftSide1").FindChild("bodyBackLeft")
						.renderer.material = originalMat;
					myTransform.FindChild("BAM1_group").FindChild("leftSide1").FindChild("bodySideLeft")
						.renderer.material = originalMat;
				}
			}
			else if (hitPart == "rightSide1")
			{
				Material hitMaterial = new Material(originalMat);
				if (val != -1f)
				{
					float brightness = 5f - 20f * val;
					hitMaterial.SetColor("_Color", new Color(brightness, brightness, brightness, 1f));
					myTransform.FindChild("BAM1_group").FindChild("rightSide1").FindChild("bodyBackRight")
						.renderer.material = hitMaterial;
					myTransform.FindChild("BAM1_group").FindChild("rightSide1").FindChild("bodySideRight")
						.renderer.material = hitMaterial;
				}
				else
				{
					myTransform.FindChild("BAM1_group").FindChild("rightSide1").FindChild("bodyBackRight")
						.renderer.material = originalMat;
					myTransform.FindChild("BAM1_group").FindChild("rightSide1").FindChild("bodySideRight")
						.renderer.material = originalMat;
				}
			}
			else
			{
				Material hitMaterial = new Material(originalMat2);
				if (val != -1f)
				{
					float brightness = 5f - 20f * val;
					hitMaterial.SetColor("_Color", new Color(brightness, brightness, brightness, 1f));
					myTransform.FindChild("Holder").FindChild("assaultBot").renderer.material = hitMaterial;
				}
				else
				{
					myTransform.FindChild("Holder").FindChild("assaultBot").renderer.material = originalMat2;
				}
			}
		}
	}

	/// <summary>
	/// Applies the charged ice blast one second later through ASD, which Invoke finds by name.
	/// </summary>
	public void SuperIceM()
	{
		Invoke("ASD", 1f);
	}

	private void ASD()
	{
		// A decoy dies at once: its body is zeroed and destroyed. Because setLots zeroed both
		// sides, lifePoints ends at 0 + 0 + 0 + 1 = 1.
		if (isImage)
		{
			lifePoints -= lifePoints;
			lifePointsB = 0f;
			myTransform.FindChild("Holder").FindChild("assaultBot").renderer.enabled = false;
			expPreff.transform.position = myTransform.FindChild("BAM1_group").FindChild("BodyHead").position;
			if (hitPart == "BodyHead")
			{
				hitPart = string.Empty;
			}
			StopCoroutine("ChargeSpawn");
			Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("BodyHead").gameObject);
			if (SoundManager.soundOn)
			{
				ExplosionSound.audio.Play();
			}
			Object.Destroy(Object.Instantiate(expPreff), 5f);
			lifePoints = lifePointsL + lifePointsR + lifePointsB + 1f;
			return;
		}
		// On the real ship both spawn glows go dark. Each part listed in vurnable takes iceDmg
		// times chargedBlast, so "leftSide1rightSide1" takes the blast on both sides. With nothing
		// exposed, nothing is damaged.
		SpawnerLeft.enabled = false;
		SpawnerRight.enabled = false;
		if (vurnable != string.Empty)
		{
			float iceDamage = PlayerScript.iceDmg * PlayerScript.chargedBlast;
			if (vurnable.Contains("leftSide1"))
			{
				lifePointsL -= iceDamage;
				// The SpawnL check lets a side die only once, because spn1 (SpawnL) is destroyed
				// here. If the right side is already gone, losing this one sets Speed to 2 and
				// starts Transformation.
				if (lifePointsL <= 0f && myTransform.FindChild("SpawnL") != null)
				{
					if (lifePointsR <= 0f)
					{
						Speed = 2f;
						StartCoroutine("Transformation");
					}
					lifePointsL = 0f;
					expPreff.transform.position = myTransform.FindChild("SpawnL").position;
					if (vurnable.Contains("leftSide1"))
					{
						hitPart = string.Empty;
					}
					SpawnerLeft.enabled = false;
					SpawnerRight.enabled = false;
					Object.Destroy(spn1.gameObject);
					Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("leftSide1").gameObject);
					Object.Destroy(Object.Instantiate(expPreff), 5f);
				}
			}
			if (vurnable.Contains("rightSide1"))
			{
				lifePointsR -= iceDamage;
				if (lifePointsR <= 0f && myTransform.FindChild("SpawnR") != null)
				{
					if (lifePointsL <= 0f)
					{
						Speed = 2f;
						StartCoroutine("Transformation");
					}
					lifePointsR = 0f;
					expPreff.transform.position = myTransform.FindChild("SpawnR").position;
					if (vurnable.Contains("rightSide1"))
					{
						hitPart = string.Empty;
					}
					SpawnerLeft.enabled = false;
					SpawnerRight.enabled = false;
					Object.Destroy(spn2.gameObject);
					Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("rightSide1").gameObject);
					Object.Destroy(Object.Instantiate(expPreff), 5f);
				}
			}
			// Body death here starts no phase change; Move makes the ship run away once BAM1_group
			// has no children left.
			if (vurnable.Contains("BodyHead"))
			{
				lifePointsB -= iceDamage;
				if (lifePointsB <= 0f)
				{
					SpawnerLeft.enabled = false;
					SpawnerRight.enabled = false;
					myTransform.FindChild("Holder").FindChild("assaultBot").renderer.enabled = false;
					lifePointsB = 0f;
					expPreff.transform.position = myTransform.FindChild("BAM1_group").FindChild("BodyHead").position;
					if (vurnable.Contains("BodyHead"))
					{
						hitPart = string.Empty;
					}
					Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("BodyHead").gameObject);
					Object.Destroy(Object.Instantiate(expPreff), 5f);
				}
			}
			// Parts are summed plus one, e.g. 300 + 0 + 1500 gives 1801.
			lifePoints = lifePointsL + lifePointsR + lifePointsB + 1f;
		}
	}

	/// <summary>
	/// Restarts the attack loop and plays each side's idle animation backwards from its end, once,
	/// closing the side. The pair "leftSide1rightSide1" set by SpawnHelpers matches neither single
	/// name, so both sides close. vurnable survives only when it is exactly "BodyHead".
	/// </summary>
	public override void StartCorutines()
	{
		StartCoroutine("MotherShipStuff");
		if (vurnable != "leftSide1")
		{
			myTransform.FindChild("BAM1_group").animation["idle0"].speed = -1f;
			myTransform.FindChild("BAM1_group").animation["idle0"].time = myTransform.FindChild("BAM1_group").animation["idle0"].length;
			myTransform.FindChild("BAM1_group").animation["idle0"].wrapMode = WrapMode.Once;
			myTransform.FindChild("BAM1_group").animation.Play("idle0");
		}
		if (vurnable != "rightSide1")
		{
			myTransform.FindChild("BAM1_group").animation["idle1"].speed = -1f;
			myTransform.FindChild("BAM1_group").animation["idle1"].time = myTransform.FindChild("BAM1_group").animation["idle1"].length;
			myTransform.FindChild("BAM1_group").animation["idle1"].wrapMode = WrapMode.Once;
			myTransform.FindChild("BAM1_group").animation.Play("idle1");
		}
		if (vurnable != "BodyHead")
		{
			vurnable = string.Empty;
		}
	}

	/// <summary>
	/// Pulses the cannon flash through alpha 0.4, 0.5 and 0.9 every 0.05 s until stopped by name,
	/// writing into the shared Flash material.
	/// </summary>
	private IEnumerator ChargeFlash()
	{
		GunFlash.enabled = true;
		Flash.color = new Color(1f, 1f, 1f, 0.1f);
		GunFlash.sharedMaterial = Flash;
		while (true)
		{
			Flash.color = new Color(1f, 1f, 1f, 0.4f);
			GunFlash.sharedMaterial = Flash;
			yield return new WaitForSeconds(0.05f);
			Flash.color = new Color(1f, 1f, 1f, 0.5f);
			GunFlash.sharedMaterial = Flash;
			yield return new WaitForSeconds(0.05f);
			Flash.color = new Color(1f, 1f, 1f, 0.9f);
			GunFlash.sharedMaterial = Flash;
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Turns on the collider of BAM1_group's first child. Only if the glow is hidden, it fades a
	/// new copy of the glow's material from alpha 0.2 to 1 in 0.05 s steps, about 0.25 s in all. An
	/// already lit glow is left as it is.
	/// </summary>
	private IEnumerator ChargeSpawn(Renderer glow)
	{
		myTransform.FindChild("BAM1_group").GetChild(0).collider.enabled = true;
		if (!glow.renderer.enabled)
		{
			glow.enabled = true;
			Flash2 = new Material(glow.sharedMaterial);
			Flash2.color = new Color(1f, 1f, 1f, 0.1f);
			glow.sharedMaterial = Flash2;
			Flash2.color = new Color(1f, 1f, 1f, 0.2f);
			glow.sharedMaterial = Flash2;
			yield return new WaitForSeconds(0.05f);
			Flash2.color = new Color(1f, 1f, 1f, 0.4f);
			glow.sharedMaterial = Flash2;
			yield return new WaitForSeconds(0.05f);
			Flash2.color = new Color(1f, 1f, 1f, 0.6f);
			glow.sharedMaterial = Flash2;
			yield return new WaitForSeconds(0.05f);
			Flash2.color = new Color(1f, 1f, 1f, 0.8f);
			glow.sharedMaterial = Flash2;
			yield return new WaitForSeconds(0.05f);
			Flash2.color = new Color(1f, 1f, 1f, 1f);
			glow.sharedMaterial = Flash2;
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Crossfades to boss music. Music drops by 0.5 per second until its volume reads 0, about 2 s
	/// from full. Then MusicBoss rises by 0.25 per second up to 1, about 4 s from silence.
	/// FadeInOut2 does the reverse.
	/// </summary>
	private IEnumerator FadeInOut()
	{
		while (GameObject.Find("Music").audio.volume != 0f)
		{
			GameObject.Find("Music").audio.volume -= 0.5f * Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		while (GameObject.Find("MusicBoss").audio.volume < 1f)
		{
			GameObject.Find("MusicBoss").audio.volume += 0.25f * Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}

	private IEnumerator FadeInOut2()
	{
		while (GameObject.Find("MusicBoss").audio.volume != 0f)
		{
			GameObject.Find("MusicBoss").audio.volume -= 0.5f * Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		while (GameObject.Find("Music").audio.volume < 1f)
		{
			GameObject.Find("Music").audio.volume += 0.25f * Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}

	/// <summary>
	/// Caches child references and makes copies of the flash and glow materials, so later colour
	/// changes land on the copies rather than the source materials. Health is set only on the real
	/// ship, since setLots copies it into decoys. With Stage 3, each side gets 1 + 300 = 301 and
	/// the body 1500 + 300 = 1800, so lifePoints and startLife start at 2402.
	/// </summary>
	protected override void SetVariables()
	{
		skripta = myTransform.GetComponent<MothershipScript>();
		SpawnerLeft = myTransform.FindChild("spawn_glowL").renderer;
		SpawnerRight = myTransform.FindChild("spawn_glowR").renderer;
		PlayerScript.Boss = true;
		if (!isImage)
		{
			StartCoroutine("FadeInOut");
		}
		pathChargL = GameObject.Find("PathMotherL");
		pathChargR = GameObject.Find("PathMotherR");
		spawnL = myTransform.FindChild("SpawnL");
		spawnR = myTransform.FindChild("SpawnR");
		SteamRight = myTransform.FindChild("SteamRight").transform.particleSystem;
		SteamLeft = myTransform.FindChild("SteamLeft").transform.particleSystem;
		BossSteamSound = GameObject.Find("BossSteamSound");
		DingSound = GameObject.Find("DingSound");
		GunFlash = myTransform.FindChild("Flash").renderer;
		Flash = new Material(GunFlash.sharedMaterial);
		Flash2 = new Material(SpawnerRight.sharedMaterial);
		pointValue = 100f;
		WeaponDmg = LevelManager.Stage;
		Speed = 0.8f + LevelManager.Stage / 40f;
		if (!isImage)
		{
			lifePointsR = lifePointsL = 1 + LevelManager.Stage * 100;
		}
		if (!isImage)
		{
			lifePointsB = 1500 + LevelManager.Stage * 100;
		}
		if (!isImage)
		{
			lifePoints = lifePointsB + lifePointsL + lifePointsR;
		}
		if (!isImage)
		{
			startLife = lifePoints;
			hitDmg = 2f;
			myTransform.collider.enabled = true;
		}
		// With currentPoint at -1, this only picks the first start point of DefPath.
		GetNewPoints();
		originalMat = myTransform.FindChild("BAM1_group").FindChild("BodyHead").renderer.sharedMaterial;
		originalMat2 = myTransform.FindChild("Holder").FindChild("assaultBot").renderer.sharedMaterial;
		spn1 = myTransform.Find("SpawnL");
		spn2 = myTransform.Find("SpawnR");
		// The attack loop starts here, for decoys as well as the real ship.
		StartCoroutine("MotherShipStuff");
		weap = myTransform.FindChild("Cannon").gameObject;
		textPos = new Vector3(0.6f, 3.82f, -5.251973f);
		if (!isImage)
		{
			myTransform.collider.enabled = true;
			myTransform.FindChild("BAM1_group").GetChild(0).collider.enabled = true;
		}
	}

	public override void Move()
	{
		// Mirror phases need both sides destroyed, dontDuplicate set by Transformation, the real
		// ship and imageNumber at 0 or less. With startLife 2402, the thresholds fall at about
		// 961, 480 and 240.
		if (lifePointsL <= 0f && lifePointsR <= 0f && dontDuplicate && !isImage && imageNumber <= 0)
		{
			if (lifePoints < startLife * 0.4f && !life90)
			{
				life90 = true;
				StartCoroutine("MirrorImage");
			}
			if (lifePoints < startLife * 0.2f && !life60)
			{
				life60 = true;
				StartCoroutine("MirrorImage");
			}
			if (lifePoints < startLife * 0.1f && !life30)
			{
				life30 = true;
				StartCoroutine("MirrorImage");
			}
		}
		// With every BAM1_group child destroyed, the ship stops all coroutines and, if real, fades
		// the music back.
		if (myTransform.FindChild("BAM1_group").childCount <= 0)
		{
			runAway = true;
			StopAllCoroutines();
			if (!isImage)
			{
				StartCoroutine("FadeInOut2");
			}
		}
		// The runaway branch sets the music volumes outright and moves the ship to (0, 9, 20).
		// Since y is then 9, it calls Destroyy in the same call.
		if (runAway)
		{
			GameObject.Find("MusicBoss").audio.volume = 0f;
			GameObject.Find("Music").audio.volume = 1f;
			myTransform.position = new Vector3(0f, 9f, 20f);
			if (myTransform.position.y == 9f)
			{
				Destroyy();
			}
			StopCoroutine("MotherShipStuff");
		}
		else
		{
			// While frozen the attack loop is stopped. While paused the shot is cancelled and the
			// ship does not move.
			if (freezed)
			{
				StopCoroutine("MotherShipStuff");
			}
			if (LevelManager.paused)
			{
				StopCoroutine("FireWeapon");
				return;
			}
			// Without a path, the ship closes on the origin at Speed units per second.
			if (DefPath == null)
			{
				myTransform.position = Vector3.MoveTowards(myTransform.position, Vector3.zero, Speed * Time.deltaTime);
				// Heading is atan2 of the position, wrapped to 0..360 and then turned back 90
				// degrees. For example, (0,1) gives 90 then 0, (1,0) gives 0 then 270, and (0,-1)
				// gives -90, 270, then 180. A step limit of 360 degrees makes RotateTowards snap
				// straight to it.
				float heading = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
				if (heading < 0f)
				{
					heading = 360f + heading;
				}
				if (heading >= 90f)
				{
					heading -= 90f;
				}
				else
				{
					heading = 270f + heading;
				}
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0f, 0f, heading), 360f);
			}
			else if (currentPoint == -1)
			{
				// The ship flies straight to StartP. On arrival currentPoint becomes 0 and
				// GetNewPoints loads segment 0, leaving currentPoint at 1.
				myTransform.position = Vector3.MoveTowards(myTransform.position, StartP.position, Speed * Time.deltaTime);
				if (myTransform.position == StartP.position)
				{
					currentPoint = 0;
					GetNewPoints();
				}
				float heading = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
				if (heading < 0f)
				{
					heading = 360f + heading;
				}
				if (heading >= 90f)
				{
					heading -= 90f;
				}
				else
				{
					heading = 270f + heading;
				}
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0f, 0f, heading), 360f);
			}
			else
			{
				// SpawnHelpers sets stop, which holds the ship still while it spawns.
				if (stop)
				{
					return;
				}
				// Steps t by Speed times deltaTime squared until the curve point is at least Speed
				// * deltaTime - 0.005 from the current position, so the ship covers about Speed
				// units per second whatever the segment's length. With Speed 0 the threshold is
				// negative and one pass ends the loop.
				bool advancing = true;
				while (advancing)
				{
					BezierTime += Time.deltaTime * Speed * Time.deltaTime;
					if (BezierTime >= 1f)
					{
						BezierTime = 0f;
						GetNewPoints();
					}
					OneMinus = 1f - BezierTime;
					// Cubic Bezier: (1-t)^3 S + 3(1-t)^2 t C1 + 3(1-t) t^2 C2 + t^3 E. At t = 0.5
					// the weights are 0.125, 0.375, 0.375 and 0.125.
					CurveX = Mathf.Pow(OneMinus, 3f) * StartX + 3f * Mathf.Pow(OneMinus, 2f) * BezierTime * ControlX + 3f * OneMinus * Mathf.Pow(BezierTime, 2f) * ControlX2 + Mathf.Pow(BezierTime, 3f) * EndX;
					CurveY = Mathf.Pow(OneMinus, 3f) * StartY + 3f * Mathf.Pow(OneMinus, 2f) * BezierTime * ControlY + 3f * OneMinus * Mathf.Pow(BezierTime, 2f) * ControlY2 + Mathf.Pow(BezierTime, 3f) * EndY;
					float distance = Mathf.Sqrt(Mathf.Pow(myTransform.position.x - CurveX, 2f) + Mathf.Pow(myTransform.position.y - CurveY, 2f));
					advancing = distance < Speed * Time.deltaTime - 0.005f;
				}
				// The heading comes from the position before this step; the ship then jumps to the
				// new curve point with z set to 0.
				float heading = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
				if (heading < 0f)
				{
					heading = 360f + heading;
				}
				if (heading >= 90f)
				{
					heading -= 90f;
				}
				else
				{
					heading = 270f + heading;
				}
				myTransform.position = new Vector3(CurveX, CurveY, 0f);
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0f, 0f, heading), 360f);
			}
		}
	}

	/// <summary>
	/// Runs a mirror phase, during which PlayerScript.waitImMirroring makes ChildCollision ignore
	/// every hit. After 1 s the shot is cancelled, colliders go off, and the ship stops and plays
	/// crazyAnim. After another 1.4 s it moves at 47 times its old speed while four clones appear
	/// 0.4, 0.4, 0.4 and 0.2 s apart, each from a different point on the curve. It then waits for
	/// DopplerSpawn, restores colliders and fires after 1 to 3 s.
	/// </summary>
	private IEnumerator MirrorImage()
	{
		PlayerScript.waitImMirroring = true;
		vurnable = string.Empty;
		OldSpeed = Speed;
		Flash.color = new Color(1f, 1f, 1f, 0f);
		GunFlash.sharedMaterial = Flash;
		yield return new WaitForSeconds(1f);
		StopCoroutine("FireWeapon");
		Flash.color = new Color(1f, 1f, 1f, 0f);
		myTransform.collider.enabled = false;
		myTransform.FindChild("BAM1_group").GetChild(0).collider.enabled = false;
		GunFlash.sharedMaterial = Flash;
		Speed = 0f;
		myTransform.FindChild("Holder").animation.Play("crazyAnim");
		Poz.Play();
		yield return new WaitForSeconds(1f);
		imageNumber = 4;
		yield return new WaitForSeconds(0.4f);
		Poz.Stop();
		Speed = OldSpeed * 47f;
		// On the clone, setLots copies this ship's curve state and health, with this script as the
		// original.
		GameObject copy = Instantiate(myTransform.gameObject) as GameObject;
		copy.GetComponent<MothershipScript>().setLots(currentPoint, true, skripta);
		yield return new WaitForSeconds(0.4f);
		copy = Instantiate(myTransform.gameObject) as GameObject;
		copy.GetComponent<MothershipScript>().setLots(currentPoint, true, skripta);
		yield return new WaitForSeconds(0.4f);
		copy = Instantiate(myTransform.gameObject) as GameObject;
		copy.GetComponent<MothershipScript>().setLots(currentPoint, true, skripta);
		yield return new WaitForSeconds(0.2f);
		copy = Instantiate(myTransform.gameObject) as GameObject;
		copy.GetComponent<MothershipScript>().setLots(currentPoint, true, skripta);
		yield return new WaitForSeconds(0.2f);
		Poz2.Play();
		myTransform.FindChild("Holder").animation.Stop();
		myTransform.FindChild("Holder").animation.Play("DopplerSpawn");
		Speed = OldSpeed;
		while (myTransform.FindChild("Holder").animation.IsPlaying("DopplerSpawn"))
		{
			yield return null;
			yield return new WaitForSeconds(0.01f);
		}
		myTransform.collider.enabled = true;
		myTransform.FindChild("BAM1_group").GetChild(0).collider.enabled = true;
		// Random.Range on ints excludes the maximum, so this waits 1, 2 or 3 seconds.
		yield return new WaitForSeconds(Random.Range(1, 4));
		StartCoroutine("FireWeapon");
		vurnable = "BodyHead";
		PlayerScript.waitImMirroring = false;
		yield return new WaitForSeconds(Random.Range(1, 4));
		vurnable = "BodyHead";
	}

	/// <summary>
	/// Attack loop. After 4 s, each round waits 2 s, since Random.Range(2, 3) on ints only returns
	/// 2. While either side stands, it runs SpawnHelpers, waits for stop to clear and then waits 3
	/// to 5 s more. Once both sides are gone, it exposes the body, raises Speed and fires, waiting
	/// on firing. Each round ends by clearing vurnable and resting 7 s.
	/// </summary>
	private IEnumerator MotherShipStuff()
	{
		yield return new WaitForSeconds(4f);
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(2, 3));
			// A round is skipped only when freezed and stunned are both true.
			if (!freezed || !stunned)
			{
				if (lifePointsR <= 0f && lifePointsL <= 0f)
				{
					vurnable = "BodyHead";
					Speed = 2f + LevelManager.Stage / 40f;
				}
				if (lifePointsR > 0f || lifePointsL > 0f)
				{
					StartCoroutine("SpawnHelpers");
					while (stop)
					{
						yield return null;
						yield return new WaitForSeconds(0.01f);
					}
					yield return new WaitForSeconds(Random.Range(3, 6));
				}
				else
				{
					firing = true;
					StartCoroutine("FireWeapon");
					while (firing)
					{
						yield return new WaitForSeconds(0.01f);
						yield return null;
					}
				}
			}
			vurnable = string.Empty;
			yield return new WaitForSeconds(7f);
			yield return new WaitForSeconds(1E-05f);
		}
	}

	/// <summary>
	/// Charges the cannon flash for a random 1 to 2.5 s, blanks it and emits one particle from the
	/// Cannon child unless scrambled. One second later it clears stop and then firing, which
	/// releases MotherShipStuff.
	/// </summary>
	private IEnumerator FireWeapon()
	{
		StartCoroutine("ChargeFlash");
		yield return new WaitForSeconds(Random.Range(1f, 2.5f));
		StopCoroutine("ChargeFlash");
		Flash.color = new Color(1f, 1f, 1f, 0f);
		GunFlash.sharedMaterial = Flash;
		if (!scrambled)
		{
			weap.particleEmitter.Emit(1);
		}
		yield return new WaitForSeconds(1f);
		stop = false;
		yield return new WaitForSeconds(0.0001f);
		firing = false;
	}

	/// <summary>
	/// Clears both freezed and stunned after the given number of seconds.
	/// </summary>
	private IEnumerator StunCo(int seconds)
	{
		yield return new WaitForSeconds(seconds);
		freezed = stunned = false;
	}

	/// <summary>
	/// Handles a hit on a child part: who[0] is the part name and who[1] the source, where "Player"
	/// means a player shot. Every hit is ignored during a mirror phase.
	/// </summary>
	private void ChildCollision(string[] who)
	{
		if (PlayerScript.waitImMirroring)
		{
			return;
		}
		if (vurnable.Contains(who[0]))
		{
			hiteffect = Time.time;
			hitPart = who[0];
			// Non-player sources deal a flat 1. Player damage is getDmg times GetScater, scaled by
			// cloneDmg/100 when clone is set. It doubles when GetCritical() is at least a roll of
			// 1 to 99, so getDmg 10, GetScater 1 and a critical give 20.
			float damage = 1f;
			if (who[1] == "Player")
			{
				float cloneFactor = 1f;
				if (SoundManager.soundOn)
				{
					HittingSound.audio.Play();
				}
				if (PlayerScript.clone)
				{
					cloneFactor = PlayerScript.cloneDmg / 100f;
				}
				int roll = Random.Range(1, 100);
				if (PlayerScript.GetCritical() >= roll)
				{
					damage = PlayerScript.getDmg() * 2 * cloneFactor * PlayerScript.GetScater();
					criticaltext.transform.position = transform.position;
					Object.Instantiate(criticaltext);
				}
				else
				{
					damage = PlayerScript.getDmg() * cloneFactor * PlayerScript.GetScater();
				}
				roll = Random.Range(1, 100);
			}
			hiteffectshield = false;
			// Killing a side destroys its spawn point and mesh and stops the glow fade. If the
			// other side is already gone, it also sets Speed to 2 and starts Transformation.
			if (hitPart == "leftSide1")
			{
				lifePointsL -= damage;
				if (lifePointsL <= 0f)
				{
					if (lifePointsR <= 0f)
					{
						Speed = 2f;
						StartCoroutine("Transformation");
					}
					lifePointsL = 0f;
					expPreff.transform.position = myTransform.FindChild("SpawnL").position;
					if (hitPart == "leftSide1")
					{
						hitPart = string.Empty;
					}
					Object.Destroy(spn1.gameObject);
					StopCoroutine("ChargeSpawn");
					SpawnerLeft.enabled = false;
					Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("leftSide1").gameObject);
					if (SoundManager.soundOn)
					{
						ExplosionSound.audio.Play();
					}
					Object.Destroy(Object.Instantiate(expPreff), 5f);
					SpawnerLeft.renderer.enabled = false;
				}
			}
			if (hitPart == "rightSide1")
			{
				lifePointsR -= damage;
				if (lifePointsR <= 0f)
				{
					if (lifePointsL <= 0f)
					{
						Speed = 2f;
						StartCoroutine("Transformation");
					}
					lifePointsR = 0f;
					expPreff.transform.position = myTransform.FindChild("SpawnR").position;
					if (hitPart == "rightSide1")
					{
						hitPart = string.Empty;
					}
					Object.Destroy(spn2.gameObject);
					StopCoroutine("ChargeSpawn");
					SpawnerRight.enabled = false;
					Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("rightSide1").gameObject);
					if (SoundManager.soundOn)
					{
						ExplosionSound.audio.Play();
					}
					Object.Destroy(Object.Instantiate(expPreff), 5f);
					SpawnerRight.renderer.enabled = false;
				}
			}
			if (hitPart == "BodyHead")
			{
				lifePointsB -= damage;
				if (lifePointsB <= 0f)
				{
					lifePointsB = 0f;
					myTransform.FindChild("Holder").FindChild("assaultBot").renderer.enabled = false;
					expPreff.transform.position = myTransform.FindChild("BAM1_group").FindChild("BodyHead").position;
					if (hitPart == "BodyHead")
					{
						hitPart = string.Empty;
					}
					StopCoroutine("ChargeSpawn");
					Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("BodyHead").gameObject);
					if (SoundManager.soundOn)
					{
						ExplosionSound.audio.Play();
					}
					Object.Destroy(Object.Instantiate(expPreff), 5f);
				}
			}
			lifePoints = lifePointsL + lifePointsR + lifePointsB + 1f;
		}
		else if (lifePointsL <= 0f && lifePointsR <= 0f && who[0] == "BodyHead")
		{
			vurnable = "BodyHead";
			Speed = 2f + LevelManager.Stage / 40f;
			hiteffect = Time.time;
			hitPart = who[0];
			float damage = 1f;
			if (who[1] == "Player")
			{
				float cloneFactor = 1f;
				if (SoundManager.soundOn)
				{
					HittingSound.audio.Play();
				}
				if (PlayerScript.clone)
				{
					cloneFactor = PlayerScript.cloneDmg / 100f;
				}
				int roll = Random.Range(1, 100);
				if (PlayerScript.GetCritical() >= roll)
				{
					damage = PlayerScript.getDmg() * 2 * cloneFactor * PlayerScript.GetScater();
					criticaltext.transform.position = transform.position;
					Object.Instantiate(criticaltext);
				}
				else
				{
					damage = PlayerScript.getDmg() * cloneFactor * PlayerScript.GetScater();
				}
				roll = Random.Range(1, 100);
			}
			hiteffectshield = false;
			if (hitPart == "leftSide1")
			{
				lifePointsL -= damage;
				if (lifePointsL <= 0f)
				{
					if (lifePointsR <= 0f && lifePointsL <= 0f)
					{
						Debug.Log(11111);
						GameObject.Find("TransformBamToDoppler").animation.Play();
					}
					lifePointsL = 0f;
					expPreff.transform.position = myTransform.FindChild("BAM1_group").FindChild("leftSide1").position;
					Object.Destroy(spn1.gameObject);
					Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("leftSide1").gameObject);
					Object.Destroy(Object.Instantiate(expPreff), 5f);
				}
			}
			if (hitPart == "rightSide1")
			{
				lifePointsR -= damage;
				if (lifePointsR <= 0f)
				{
					if (lifePointsR <= 0f && lifePointsL <= 0f)
					{
						Debug.Log(11111);
						GameObject.Find("TransformBamToDoppler").animation.Play();
					}
					lifePointsR = 0f;
					expPreff.transform.position = myTransform.FindChild("BAM1_group").FindChild("rightSide1").position;
					Object.Destroy(spn2.gameObject);
					Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("rightSide1").gameObject);
					Object.Destroy(Object.Instantiate(expPreff), 5f);
				}
			}
			if (hitPart == "BodyHead")
			{
				lifePointsB -= damage;
				if (lifePointsB <= 0f)
				{
					lifePointsB = 0f;
					myTransform.FindChild("Holder").FindChild("assaultBot").renderer.enabled = false;
					expPreff.transform.position = myTransform.FindChild("BAM1_group").FindChild("BodyHead").position;
					Object.Destroy(myTransform.FindChild("BAM1_group").FindChild("BodyHead").gameObject);
					Object.Destroy(Object.Instantiate(expPreff), 5f);
				}
			}
			lifePoints = lifePointsL + lifePointsR + lifePointsB + 1f;
		}
		else if (SoundManager.soundOn)
		{
			DingSound.audio.Play();
		}
	}

	/// <summary>
	/// Sets up a fresh decoy. point is the segment index and image marks it as a copy of original.
	/// It copies original's curve state and life, so it carries on along the same curve with the
	/// same health bar.
	/// </summary>
	public void setLots(int point, bool image, MothershipScript original)
	{
		Poz.Stop();
		Speed = 0f;
		transform.FindChild("Holder").animation.Play("DopplerSpawn");
		in1.renderer.enabled = false;
		in2.renderer.enabled = false;
		myTransform.FindChild("BAM1_group").FindChild("BodyHead").renderer.enabled = false;
		// The decoy's body is open from the start and both its sides count as 0, so its own
		// MotherShipStuff goes straight to firing rounds.
		vurnable = "BodyHead";
		currentPoint = point;
		isImage = image;
		if (image)
		{
			parent = original;
		}
		OneMinus = original.OneMinus;
		CurveX = original.CurveX;
		CurveY = original.CurveY;
		BezierTime = original.BezierTime;
		BezierDistance = original.BezierDistance;
		StartX = original.StartX;
		StartY = original.StartY;
		StartP = original.StartP;
		EndX = original.EndX;
		EndY = original.EndY;
		EndP = original.EndP;
		lifePoints = original.lifePoints;
		startLife = original.startLife;
		lifePointsL = lifePointsR = 0f;
		// Random.Range(0, 10) on ints gives 0 to 9, so values 6 to 9, four in ten, switch the
		// decoy to DefPath2 and set Colission.
		if (Random.Range(0, 10) > 5)
		{
			DefPath = DefPath2;
			Colission = true;
		}
		myTransform.collider.enabled = true;
		Poz2.Play();
		// The health bar width is lifePoints / startLife clamped to 0..1, so 480 of 2402 gives
		// about 0.2.
		myTransform.FindChild("hpHolder").GetChild(0).FindChild("HealthHolder")
			.localScale = new Vector3(Mathf.Clamp01(lifePoints / startLife), 1f, 1f);
		myTransform.FindChild("hpHolder").GetChild(0).FindChild("HealthHolder")
			.GetChild(0)
			.transform.renderer.material.mainTextureScale = new Vector2(lifePoints / startLife, 1f);
		StartCoroutine("SpeedFunk");
		myTransform.collider.enabled = true;
		myTransform.FindChild("BAM1_group").GetChild(0).collider.enabled = true;
	}

	/// <summary>
	/// Once the decoy's DopplerSpawn animation ends, sets its speed to 2.1 + Stage/25 limited to
	/// 0..5, saves it in OldSpeed, and fires.
	/// </summary>
	private IEnumerator SpeedFunk()
	{
		while (myTransform.FindChild("Holder").animation.IsPlaying("DopplerSpawn"))
		{
			yield return null;
			yield return new WaitForSeconds(0.01f);
		}
		Speed = 2.1f + LevelManager.Stage / 25f;
		OldSpeed = Speed = Mathf.Clamp(Speed, 0f, 5f);
		StartCoroutine("FireWeapon");
	}

	/// <summary>
	/// Runs once both sides are gone. It cancels helper spawning and clears stop so Move and
	/// MotherShipStuff carry on, and hides the glows and flash. After 1 s it sets dontDuplicate,
	/// which enables mirror phases in Move, hides BodyHead and plays spawnDopler here and on the
	/// scene's TransformBamToDoppler object.
	/// </summary>
	private IEnumerator Transformation()
	{
		StopCoroutine("SpawnHelpers");
		stop = false;
		SpawnerLeft.enabled = false;
		SpawnerRight.enabled = false;
		Flash.color = new Color(1f, 1f, 1f, 0f);
		GunFlash.sharedMaterial = Flash;
		yield return new WaitForSeconds(1f);
		dontDuplicate = true;
		myTransform.FindChild("BAM1_group").FindChild("BodyHead").renderer.enabled = false;
		myTransform.FindChild("Holder").animation.Play("spawnDopler");
		GameObject.Find("TransformBamToDoppler").animation.Play();
		SpawnerLeft.enabled = false;
		SpawnerRight.enabled = false;
	}

	/// <summary>
	/// When a particle hits a ship with no children left, it runs away as in Move, fading the music
	/// back only for the real ship.
	/// </summary>
	private void OnParticleCollision(GameObject other)
	{
		if (transform.childCount == 0)
		{
			runAway = true;
			if (!isImage)
			{
				StartCoroutine("FadeInOut2");
			}
		}
	}

	/// <summary>
	/// Copies the x and y of the four segment points into the floats Move evaluates, so a loaded
	/// curve no longer follows those objects if they move.
	/// </summary>
	private void SetPoints()
	{
		StartX = StartP.position.x;
		StartY = StartP.position.y;
		EndX = EndP.position.x;
		EndY = EndP.position.y;
		ControlX = ControlP.position.x;
		ControlY = ControlP.position.y;
		ControlX2 = ControlP2.position.x;
		ControlY2 = ControlP2.position.y;
		calculateDistance();
	}

	/// <summary>
	/// Each DefPath child is one segment whose children 0 to 3 are start, first control, second
	/// control and end. At -1 only the start is read. Otherwise the index wraps to 0 past the last
	/// segment, so 3 segments run 0, 1, 2, 0. Nothing happens without DefPath.
	/// </summary>
	private void GetNewPoints()
	{
		if (DefPath != null)
		{
			if (currentPoint == -1)
			{
				StartP = DefPath.transform.GetChild(0).GetChild(0);
				return;
			}
			if (DefPath.transform.childCount <= currentPoint)
			{
				currentPoint = 0;
			}
			StartP = DefPath.transform.GetChild(currentPoint).GetChild(0);
			ControlP = DefPath.transform.GetChild(currentPoint).GetChild(1);
			ControlP2 = DefPath.transform.GetChild(currentPoint).GetChild(2);
			EndP = DefPath.transform.GetChild(currentPoint).GetChild(3);
			SetPoints();
			currentPoint++;
		}
	}

	/// <summary>
	/// Estimates the segment's length as the sum of 20 straight chords between curve points at t =
	/// 0, 0.05, ... 1. A chain of chords never exceeds the true curve length.
	/// </summary>
	private float calculateDistance()
	{
		float t = 0f;
		int steps = 20;
		float prevX = 0f;
		float prevY = 0f;
		float length = 0f;
		for (int i = 0; i <= steps; i++)
		{
			t = (float)i / (float)steps;
			float x = Mathf.Pow(1f - t, 3f) * StartX + 3f * Mathf.Pow(1f - t, 2f) * t * ControlX + 3f * (1f - t) * Mathf.Pow(t, 2f) * ControlX2 + Mathf.Pow(t, 3f) * EndX;
			float y = Mathf.Pow(1f - t, 3f) * StartY + 3f * Mathf.Pow(1f - t, 2f) * t * ControlY + 3f * (1f - t) * Mathf.Pow(t, 2f) * ControlY2 + Mathf.Pow(t, 3f) * EndY;
			if (i > 0)
			{
				float dx = x - prevX;
				float dy = y - prevY;
				length += Mathf.Sqrt(Mathf.Pow(dx, 2f) + Mathf.Pow(dy, 2f));
			}
			prevX = x;
			prevY = y;
		}
		return length;
	}

	/// <summary>
	/// Replaces DefPath only, leaving currentPoint and the loaded curve as they are. SpawnHelpers
	/// sends a message by this name to the enemies it spawns.
	/// </summary>
	private void SetPath(GameObject path)
	{
		DefPath = path;
	}

	/// <summary>
	/// Spawn wave. It holds the ship with stop, and after 1 s opens each living side with its idle
	/// animation and steam. Then, five times and 1.2 s apart, it sends out a small enemy, a charger
	/// and a bigger enemy from one side's spawn point. After a further 7 to 10 s it closes the
	/// living sides, clears vurnable and releases stop.
	/// </summary>
	private IEnumerator SpawnHelpers()
	{
		stop = true;
		GameObject pathCopter = pathC1;
		GameObject path = path1;
		float Number = Random.Range(0f, 10f);
		yield return new WaitForSeconds(1f);
		if (lifePointsR > 0f)
		{
			myTransform.FindChild("BAM1_group").animation["idle0"].speed = 1f;
			myTransform.FindChild("BAM1_group").animation["idle0"].time = 0f;
			myTransform.FindChild("BAM1_group").animation["idle0"].layer = 1;
			myTransform.FindChild("BAM1_group").animation["idle0"].wrapMode = WrapMode.Once;
			myTransform.FindChild("BAM1_group").animation.Play("idle0");
			SteamRight.Play();
		}
		if (lifePointsL > 0f)
		{
			myTransform.FindChild("BAM1_group").animation["idle1"].speed = 1f;
			myTransform.FindChild("BAM1_group").animation["idle1"].time = 0f;
			myTransform.FindChild("BAM1_group").animation["idle1"].layer = 2;
			myTransform.FindChild("BAM1_group").animation["idle1"].wrapMode = WrapMode.Once;
			myTransform.FindChild("BAM1_group").animation.Play("idle1");
			SteamLeft.Play();
		}
		if (SoundManager.soundOn)
		{
			BossSteamSound.audio.Play();
		}
		// Waits out stun or freeze before each spawn.
		for (int i = 0; i < 5; i++)
		{
			while (stunned || freezed)
			{
				yield return null;
			}
			// Number above 5 picks the right spawner, otherwise the left. A dead left side forces
			// 6..10 (right) and a dead right side forces 0..4 (left). The right check comes last,
			// so it decides when both are dead.
			Number = Random.Range(0f, 10f);
			if (lifePointsL <= 0f)
			{
				Number = Random.Range(6f, 10f);
			}
			if (lifePointsR <= 0f)
			{
				Number = Random.Range(0f, 4f);
			}
			Vector3 spawnPosition = myTransform.position;
			Quaternion spawnRotation = myTransform.rotation;
			if (Number > 5f)
			{
				if (vurnable == string.Empty && SoundManager.soundOn)
				{
					BossSteamSound.audio.Play();
				}
				// A spawn from either side exposes both sides to hits.
				vurnable = "leftSide1rightSide1";
				StartCoroutine("ChargeSpawn", SpawnerRight);
				SpawnerLeft.enabled = false;
				if (myTransform.FindChild("SpawnR") != null)
				{
					spawnPosition = spawnR.position;
					spawnRotation = spawnR.rotation;
					angle = Mathf.Atan2(myTransform.FindChild("SpawnR").position.y, myTransform.FindChild("SpawnR").position.x) * Mathf.Rad2Deg;
					// The small enemy and copter paths depend on the spawn point's quadrant;
					// SpawnR at x > 0, y > 0 uses path2 and pathC4.
					if (myTransform.FindChild("SpawnR").position.x > 0f)
					{
						if (myTransform.FindChild("SpawnR").position.y > 0f)
						{
							pathCopter = pathC4;
							path = path2;
						}
						else
						{
							pathCopter = pathC3;
							path = path4;
						}
					}
					else if (myTransform.FindChild("SpawnR").position.y > 0f)
					{
						pathCopter = pathC2;
						path = path3;
					}
					else
					{
						pathCopter = pathC1;
						path = path1;
					}
				}
			}
			else
			{
				vurnable = "leftSide1rightSide1";
				StartCoroutine("ChargeSpawn", SpawnerLeft);
				SpawnerRight.enabled = false;
				if (myTransform.FindChild("SpawnL") != null)
				{
					angle = Mathf.Atan2(myTransform.FindChild("SpawnL").position.y, myTransform.FindChild("SpawnL").position.x) * Mathf.Rad2Deg;
					spawnPosition = spawnL.position;
					spawnRotation = spawnL.rotation;
					if (myTransform.FindChild("SpawnL").position.x > 0f)
					{
						if (myTransform.FindChild("SpawnL").position.y > 0f)
						{
							pathCopter = pathC1;
							path = path7;
						}
						else
						{
							pathCopter = pathC2;
							path = path6;
						}
					}
					else if (myTransform.FindChild("SpawnL").position.y > 0f)
					{
						pathCopter = pathC3;
						path = path5;
					}
					else
					{
						pathCopter = pathC4;
						path = path8;
					}
				}
			}
			GameObject smallEnemy = Instantiate(smallennemy) as GameObject;
			smallEnemy.transform.position = spawnPosition;
			// Same 90-degree turn back as in Move, so an angle of 45 becomes 315.
			if (angle < 0f)
			{
				angle = 360f + angle;
			}
			if (angle >= 90f)
			{
				angle -= 90f;
			}
			else
			{
				angle = 270f + angle;
			}
			// Puts the chosen path's first start point on the spawn point, so the small enemy
			// begins where it appears. The path object is shared, and later spawns move it again.
			path.transform.GetChild(0).GetChild(0).position = spawnPosition;
			smallEnemy.SendMessage("SetPath", path);
			yield return new WaitForSeconds(0.01f);
			// Chargerennemy is the prefab itself. Its position is set before Instantiate so the
			// copy appears at the spawn point.
			Chargerennemy.transform.position = spawnPosition;
			GameObject chargerPath = myTransform.gameObject;
			if (Number > 5f)
			{
				if (myTransform.FindChild("SpawnR") != null)
				{
					angle = Mathf.Atan2(myTransform.FindChild("SpawnR").position.y, myTransform.FindChild("SpawnR").position.x) * Mathf.Rad2Deg;
					if (angle < 0f)
					{
						angle = 360f + angle;
					}
					if (angle >= 90f)
					{
						angle -= 90f;
					}
					else
					{
						angle = 270f + angle;
					}
					// Turns the charger path to the side's heading and puts its first point on the
					// spawn point. Without a spawn point, the path keeps its last placement.
					pathChargR.transform.rotation = Quaternion.RotateTowards(pathChargR.transform.rotation, Quaternion.Euler(0f, 0f, angle), 360f);
					pathChargR.transform.GetChild(0).GetChild(0).position = myTransform.FindChild("SpawnR").position;
				}
				chargerPath = pathChargR;
			}
			else
			{
				if (myTransform.FindChild("SpawnL") != null)
				{
					angle = Mathf.Atan2(myTransform.FindChild("SpawnL").position.y, myTransform.FindChild("SpawnL").position.x) * Mathf.Rad2Deg;
					if (angle < 0f)
					{
						angle = 360f + angle;
					}
					if (angle >= 90f)
					{
						angle -= 90f;
					}
					else
					{
						angle = 270f + angle;
					}
					pathChargL.transform.rotation = Quaternion.RotateTowards(pathChargL.transform.rotation, Quaternion.Euler(0f, 0f, angle), 360f);
					pathChargL.transform.GetChild(0).GetChild(0).position = myTransform.FindChild("SpawnL").position;
				}
				chargerPath = pathChargL;
			}
			GameObject nov = Instantiate(Chargerennemy) as GameObject;
			nov.GetComponent<ChargerScript>().SettPath(chargerPath, spawnRotation);
			yield return new WaitForSeconds(0.01f);
			GameObject biggerEnemy = Instantiate(biggerennemy) as GameObject;
			biggerEnemy.transform.position = spawnPosition;
			biggerEnemy.SendMessage("SetPath", pathCopter);
			yield return new WaitForSeconds(1.2f);
		}
		// Random.Range on floats keeps the sides open for 7 to 10 s before they close.
		yield return new WaitForSeconds(Random.Range(7f, 10f));
		if (lifePointsR > 0f)
		{
			myTransform.FindChild("BAM1_group").animation["idle0"].speed = -1f;
			myTransform.FindChild("BAM1_group").animation["idle0"].time = myTransform.FindChild("BAM1_group").animation["idle0"].length;
			myTransform.FindChild("BAM1_group").animation["idle0"].layer = 1;
			myTransform.FindChild("BAM1_group").animation["idle0"].wrapMode = WrapMode.Once;
			myTransform.FindChild("BAM1_group").animation.Play("idle0");
		}
		if (lifePointsL > 0f)
		{
			myTransform.FindChild("BAM1_group").animation["idle1"].speed = -1f;
			myTransform.FindChild("BAM1_group").animation["idle1"].time = myTransform.FindChild("BAM1_group").animation["idle1"].length;
			myTransform.FindChild("BAM1_group").animation["idle1"].layer = 2;
			myTransform.FindChild("BAM1_group").animation["idle1"].wrapMode = WrapMode.Once;
			myTransform.FindChild("BAM1_group").animation.Play("idle1");
		}
		// Clearing the exposure and stop lets Move and MotherShipStuff resume.
		vurnable = string.Empty;
		stop = false;
		yield return new WaitForSeconds(1E-05f);
		SpawnerLeft.enabled = false;
		SpawnerRight.enabled = false;
	}
}
