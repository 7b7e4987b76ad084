/*
 * Runs an enemy that spawns off-screen at a random height and left or right side, faces the
 * origin, and flies toward it at a stage-scaled speed. Once within reach of the player it stops
 * and drills. AnimateHitting cycles four fire materials and calls ReduceHP twice per cycle to send
 * drill damage to the player. Child parts report hits through ChildCollision: the "Driller" part
 * takes full, crit-able damage, while other parts take a third. The destruction flag guards each
 * hit and each death against re-entry.
 */
using UnityEngine;
using System.Collections;

public class ProBomber : EnemyScript 
{
	private float angle;
	
	public GameObject drillingPrefab;
	private float drillDmg;

	/// <summary>
	/// Guards against starting AnimateHitting more than once.
	/// </summary>
	private bool drilling;

	/// <summary>
	/// Stays 0 while approaching; set to Time.time on arrival, which stops the approach branch in
	/// Move.
	/// </summary>
	private float drillingTime;

	public Material[] fireMat;

	override public void AnimateHit(float val)
	{
		Material tempMaterial = HitMaterial(Effects.renderer.material);
		if(val != -1){
			float range;
			// Hits on non-driller parts flash dimmer: val 0.1 gives 3 normally, but 1.5 when
			// hiteffectshield is set.
			if(!hiteffectshield){
				 range = 5 - 20*val;
			}
			else{
				range = 2 - 5*val;
			}
			tempMaterial.SetColor("_Color", new Color(range,range,range,1));
			Effects.renderer.material = tempMaterial;
		}else{
			Effects.renderer.material = originalMat;
		}

	}


	public override void StartCorutines()
	{
	}

	protected override void SetVariables()
	{
		
		// x is 11..16 units from the centre; rolls 5..9 out of 0..9 mirror it to the left side.
		float x=Random.Range(11f,16f);
		
		if(Random.Range(0,10)>4)
		{
			x=-x;
		}


		float y=Random.Range(-11f,11f);
		myTransform.position=new Vector3(x,y,0);

		pointValue = Random.Range(15,20);
		WeaponDmg=0;
		drillingTime = 0;

	
		// At stage 1 the stage term is 0, so life starts at proBomberStartLife.
		lifePoints = EnemyStats.proBomberStartLife + (LevelManager.Stage-1)/EnemyStats.proBomberLifeDivider*EnemyStats.proBomberLifeMultiplierPerStage;
		// 30f forces fractional scaling, e.g. stage 30 gives 11.
		hitDmg= 10 + LevelManager.Stage/30f;
		drillDmg=EnemyStats.proBomberStartDamage+LevelManager.Stage/EnemyStats.proBomberDamageDividerPerStage;
		Speed = EnemyStats.proBomberStartSpeed + LevelManager.Stage/EnemyStats.proBomberSpeedDividerPerStage;
		Speed=Mathf.Clamp(Speed,0,EnemyStats.proBomberMaxSpeed);
		
		// Same facing rule as the octopod: rotation is the position angle minus 90 degrees,
		// wrapped to 0..360.
		angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x) * Mathf.Rad2Deg;
		
		if(angle < 0) {
			angle = 360 + angle;
		}
		if(angle >= 90)
		{
			angle = angle - 90;
		}
		else
		{
			angle = 270 + angle;
		}
		myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation,Quaternion.Euler(0,0,angle),360f);
		
		Effects = myTransform.FindChild ("bomberBot");
		startLife = lifePoints;
		
		originalMat = Effects.renderer.sharedMaterial;
		
		textPos = Vector3.up * 1 - Vector3.forward;
		
	}

	void ReduceHP(){
		
		// Only an alive bomber deals drill damage, so Invokes queued just before death have no
		// effect.
		if (lifePoints > 0) {
			player.transform.SendMessage ("Hit", drillDmg);
		}
		
	}

	/// <summary>
	/// Each material is shown for six end-of-frame waits, making a 24-frame cycle with two ReduceHP
	/// calls; at 60 fps that is about five drill hits a second.
	/// </summary>
	IEnumerator AnimateHitting ()
	{
		pausedAnimating = true;
		while (true) 
		{
			// Loops until game over; once drilling starts, nothing else in this class stops it.
			if (PlayerScript.Gameover) {
				break;
			}

			Effects.renderer.material = fireMat [0];
			
			for (int i = 0; i < 6; i++) {
				yield return new WaitForEndOfFrame ();
			}
			
			Effects.renderer.material = fireMat [1];
			Invoke ("ReduceHP", 0.01f);
			for (int i = 0; i < 6; i++) {
				yield return new WaitForEndOfFrame ();
			}
			
			Effects.renderer.material = fireMat [2];
			for (int i = 0; i < 6; i++) {
				yield return new WaitForEndOfFrame ();
			}
			Invoke ("ReduceHP", 0.01f);
			Effects.renderer.material = fireMat [3];
			for (int i = 0; i < 6; i++) {
				yield return new WaitForEndOfFrame ();
			}
		}
	} 
	
	

	public override void Move()
	{
		if (!LevelManager.paused) {
			
			
			if(Colission){
				// Approaches while farther than the player's Y scale plus 0.5; a distance of 0
				// skips the step.
				if(distance != 0 && drillingTime == 0){
					if(distance>player.transform.localScale.y+0.5f){
						myTransform.position=Vector3.MoveTowards(myTransform.position,Vector3.zero,Speed*Time.deltaTime);
					}
					else{
						
						///EXECUTE DMG
						
						
						drillingTime = Time.time;
						
						
						if(!drilling){
							drilling = true;
							StartCoroutine("AnimateHitting");
						}
						
					}
				}
			}
			else
			{
				// With collision off, it keeps moving toward the origin without the drilling
				// check.
				myTransform.position=Vector3.MoveTowards(myTransform.position,Vector3.zero,Speed*Time.deltaTime);
			}
			
		}
		
	}
	void StopParticle(){
		myTransform.FindChild ("ParticleSystem1").transform.particleSystem.Stop ();
	}
	/// <summary>
	/// destruction makes the explosion, the player hit and the count decrement happen once, and it
	/// is cleared before any repeat. The child renderers are hidden at once, while the object
	/// itself is destroyed after 2 s.
	/// </summary>
	public void DestroyBomber()
	{
				
		myTransform.FindChild ("bomberBot").renderer.material = originalMat;

				myTransform.FindChild ("bomberBot").GetChild(0).renderer.material = originalMat;

				myTransform.FindChild ("bomberBot").GetChild(0).renderer.enabled = false;

		myTransform.FindChild ("bomberBot").GetChild(0).GetChild(0).renderer.enabled = false;

		if (destruction) {
			if(SoundManager.soundOn)
				ExplosionSound.audio.Play();
			destruction = false;
			
			if (addedNumber) {
				Manager.numberOfEnemys--;
			}

			expPreff.transform.position = myTransform.position;
			Destroy (Instantiate (expPreff), 5);
			
			player.transform.SendMessage ("Hit", hitDmg);
			
			Destroy (myTransform.FindChild ("hpHolder").GetChild (0).gameObject);
			
			Destroy (myTransform.gameObject, 2);
			LevelManager.inUse2 = false;
		}
	}

	/// <summary>
	/// who[0] is the reporting child's name and who[1] the tag of what hit it; ChildCollision
	/// clears destruction while it handles a hit and sets it back only if the bomber survives.
	/// </summary>
	void ChildCollision(string[] who)
	{
			hiteffect=Time.time;
		//<<<<<<<<<<<<<<<<<<<<<<<<<<<DRILLER
		if (who[0] == "Driller") {
			hiteffectshield=false;

			if (destruction) {
				destruction = false;
				float cloneFactor=1;
				
				if(PlayerScript.clone==true)
				{
					// cloneDmg is a percentage, e.g. 50 gives half damage.
					cloneFactor=PlayerScript.cloneDmg/100f;
				}
				
				
				destruction = false;
				
				if (who [1] == "Player") {
					// Random.Range with ints gives 1..99, so a critical value of 99 or more always
					// crits, which doubles the damage.
					int roll = Random.Range (1, 100);
					if (PlayerScript.GetCritical () >= roll) {
						lifePoints -= PlayerScript.getDmg () * 2 * cloneFactor*PlayerScript.GetScater();

						//TEKST
						criticaltext.transform.position = myTransform.position; 
						Instantiate (criticaltext); 
			
					} else {
						lifePoints -= PlayerScript.getDmg () * cloneFactor*PlayerScript.GetScater();
					}
					roll = Random.Range (1, 100);
					if (PlayerScript.GetStun () >= roll) {
						stunned = true;
						startStun = Time.time;
						
						//TEKST
						stuntxt.transform.position = myTransform.position; 
						Instantiate (stuntxt); 
					}
				} else if (who [1] == "Ice" && !freezed) {
						lifePoints -= PlayerScript.iceDmg;
						// True for any positive iceDur.
						if(PlayerScript.iceDur/0.5f>0)
						{
							freezed = true;
						}

						
						startIce = Time.time;
				}
				
				
				if (lifePoints <= 0) {
					expPreff.transform.position = myTransform.position;
					//<<<<<<<MONEY
					GameObject money = Instantiate (Moneyy, transform.position, Quaternion.identity) as GameObject;
					money.SendMessage ("TheStart", pointValue);
					Destroy (money, 2);


					Destroy (Instantiate (expPreff), 5);
					
					Destroy (gameObject);
					LevelManager.inUse2 = false;
					
					player.SendMessage ("AddPoints", pointValue);
					if (addedNumber) {
						Manager.numberOfEnemys -= 1;		//OVO DODATNO KAKO BI VODILA BROJEVE
					}
				} else {
					destruction = true;
				}
			}
		}
		//<<<<<<<<<<<<<<<<<<<<<<<BULLET
		else if(destruction == true)
		{
			destruction = false;
			if(who[1]=="Player")
			{
				
				hiteffectshield=true;
				// Non-driller parts act as a shield, taking a third of the bullet damage and using
				// the dimmer hit flash.
				lifePoints -= PlayerScript.getDmg ()/3;
				if (PlayerScript.splashDmg==true) {
					Splashed = true;
					StartCoroutine ("ExplosionDmg");
				}
			}
			else if(who[1] == "Fire"){
				// Fire damage applies only once startBurn is nonzero, and each hit refreshes it.
				if(startBurn!=0)
				{
				lifePoints-=PlayerScript.fireDmg/3f;

				startBurn=Time.time;
				}
			}
			else if(who[1] == "Ice")
				{//<<<<<<<<<<<<<<
				if(startIce!=0)
				{
					
					lifePoints-=PlayerScript.iceDmg/3f;

					startIce=Time.time;
				}
			}
			else if(who[1] == "SuperIce")
			{
				if(!freezed)
				{
					lifePoints-=PlayerScript.iceDmg*PlayerScript.chargedBlast/3f;
					
					if(PlayerScript.iceDur/0.5f>0)
					{
						freezed = true;
					}
					
					startIce=Time.time;
				}
			}else if(who[1] == "Scramble"){
				if (!scrambled) {
					scrambled = true;
					lifePoints -= PlayerScript.ScrambleDmg/3f;
				}
			}
			else if (who [1] == "Explosive") {
				if (!Splashed) {
					Splashed = true;
					StartCoroutine ("ExplosionHit");
				}
			}
			
			
			// Death is handled as in the driller branch: it drops money, explodes, awards points
			// and decrements the enemy count.
			if (lifePoints <= 0) {
				expPreff.transform.position = myTransform.position;
				
				
				//<<<<<<<MONEY
				GameObject money = Instantiate (Moneyy, transform.position, Quaternion.identity) as GameObject;
				money.SendMessage ("TheStart", pointValue);
				Destroy (money, 2);
				
				Destroy (Instantiate (expPreff), 5);
				
				Destroy (gameObject);
				LevelManager.inUse2 = false;
				
				player.SendMessage ("AddPoints", pointValue);
				if (addedNumber) {
					Manager.numberOfEnemys -= 1;		//OVO DODATNO KAKO BI VODILA BROJEVE
				}
			}else
			{
				destruction=true;
			}
		}
		
	}
}
