/*
 * Controls a drilling minion that flies straight toward the origin and, once close enough, stops
 * and repeatedly damages the player through a looping drill animation. SetVariables takes
 * per-appearance stats by finding the current stage in the dirigible appearance list, and it sets
 * the heading once. Move handles the approach and the switch to drilling, and AnimateHitting
 * schedules ReduceHP twice per cycle. ChildCollision applies hits to its parts, at full strength
 * on the part named Driller and a third elsewhere. DestroyBomber runs a one-time explosion that
 * also hits the player.
 */
using UnityEngine;
using System.Collections;

public class DirigibleMinion : EnemyScript {

	private float angle;
	public GameObject drillingPrefab;

	private float drillDmg;
	private bool drilling;
	private float drillingTime;
	public Material[] fireMat;

	/// <summary>
	/// hiteffectshield picks a milder flash for shielded hits: step = 2 - 5*val instead of 5 -
	/// 20*val, so val 0.1 tints 1.5 rather than 3.
	/// </summary>
	public override void AnimateHit(float val){
		Material defMat = HitMaterial(Effects.renderer.material);
		if(val != -1){
			float step;
			if(!hiteffectshield){
				step = 5-(20*val);
			}
			else{
				step = 2-(5*val);
			}
			defMat.SetColor("_Color", new Color(step,step,step,1 ));
			Effects.renderer.material = defMat;
		}
		else{
			Effects.renderer.material = originalMat;
		}
	}

	public override void StartCorutines(){
	}

	protected override void SetVariables()
	{
		// Stays 0 when the stage is not in the appearance list, so unlisted stages use the first
		// appearance's stats.
		int index = 0;
		for(int i=0; i<EnemyStats.dirigibleNumberOfAppearances; i++){
			if(LevelManager.Stage == EnemyStats.dirigibleAppearsOnLevel[i]){
				index = i;
				break;
			}
		}


		WeaponDmg = 0;
		drillingTime = 0;
		lifePoints = EnemyStats.dirigibleMinionLife[index];
		
		// Stage 60, for example, gives 12. This is the damage the player takes when DestroyBomber
		// explodes the minion.
		hitDmg = 10 + (LevelManager.Stage / 30f);

		drillDmg = EnemyStats.dirigibleMinionDamage[index];

		Speed = EnemyStats.dirigibleMinionSpeed[index];
		
		// The heading is set only once. The minion then moves along a straight line toward the
		// origin, so its polar angle, and with it the heading, stays the same.
		angle =  Mathf.Atan2((myTransform.position.y),(myTransform.position.x)) * Mathf.Rad2Deg;
		
		
		if(angle<0)
		{
			angle = 360+angle;
		}
		
		if(angle>=90){
			angle -= 90;
		}
		else{
			angle = 270 + angle;
		}
		
		
		myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0,0,angle), 360);
		
		
		
		Effects = myTransform.FindChild("bomberBot");
		
		startLife = lifePoints;
		
		
		originalMat = Effects.renderer.sharedMaterial;
		
		
		textPos = Vector3.up * 1f;
		
	}

	/// <summary>
	/// Hits the player only while the minion has life left, so a ReduceHP already scheduled by
	/// Invoke does nothing after its life reaches zero.
	/// </summary>
	private void ReduceHP()
	{

		if(lifePoints > 0){
			player.transform.SendMessage("Hit", drillDmg);
		}
		
	}

	/// <summary>
	/// Loops four fire frames of six frames each. ReduceHP is invoked 0.01 s after fireMat[1] is
	/// shown and again when fireMat[3] is shown, so the player takes drillDmg twice per 24-frame
	/// cycle.
	/// </summary>
	private IEnumerator AnimateHitting() {
		pausedAnimating = true;
		while(true){
			Effects.renderer.material = fireMat[0];

			for(int i=0; i<6; i++){
				yield return new WaitForEndOfFrame();
			}

			Effects.renderer.material = fireMat[1];
			Invoke("ReduceHP", 0.01f);

			for(int i=0; i<6; i++){
				yield return new WaitForEndOfFrame();
			}

			Effects.renderer.material = fireMat[2];

			for(int i=0; i<6; i++){
				yield return new WaitForEndOfFrame();
			}

			Invoke("ReduceHP", 0.01f);
			Effects.renderer.material = fireMat[3];
			
			for(int i=0; i<6; i++){
				yield return new WaitForEndOfFrame();
			}
		}
	}

	public override void Move () {
		if(!LevelManager.paused)
		{
			if(Colission){

				// drillingTime is 0 until drilling begins. Once it is set, this block is skipped
				// for good and the minion stops moving.
				if(distance != 0 && drillingTime == 0){

					// The minion keeps approaching until its distance is within the player's y
					// scale plus 0.5.
					if(distance > player.transform.localScale.y + 0.5f){
						myTransform.position = Vector3.MoveTowards (myTransform.position, Vector3.zero, Speed * Time.deltaTime);
					}
					else{
						drillingTime = Time.time;
						
						
						if(!drilling){
							
							drilling = true;
							StartCoroutine("AnimateHitting");
						}
					}
				}
			}
			else{
				// Until Colission is set, the minion only moves toward the origin.
				myTransform.position = Vector3.MoveTowards (myTransform.position, Vector3.zero, Speed * Time.deltaTime);
			}
		}
	}

	void StopParticle(){
		myTransform.FindChild("ParticleSystem1").transform.particleSystem.Stop();
	}

	/// <summary>
	/// Hides the body and two nested child renderers at once. The explosion part runs only while
	/// destruction is true and clears it, so it happens once, and the object is removed two seconds
	/// later.
	/// </summary>
	public void DestroyBomber(){
		myTransform.FindChild("bomberBot").renderer.material = originalMat;
		myTransform.FindChild("bomberBot").GetChild(0).renderer.material = originalMat;

		myTransform.FindChild("bomberBot").renderer.enabled = false;
		myTransform.FindChild("bomberBot").GetChild(0).renderer.enabled = false;
		myTransform.FindChild("bomberBot").GetChild(0).GetChild(0).renderer.enabled = false;

		if(destruction){
			if(SoundManager.soundOn){	
				ExplosionSound.audio.Play();
			}
			destruction = false;
			// The minion stops drilling once it has exploded.
			StopCoroutine("AnimateHitting");
			CancelInvoke("ReduceHP");
			
			if(addedNumber){
				Manager.numberOfEnemys-=1;
			}
			// The prefab is moved first so that its clone spawns at the minion's position.
			expPreff.transform.position = myTransform.position;
			
			GameObject expl = Instantiate(expPreff) as GameObject;
			
			Destroy(expl, 5);
			
			player.transform.SendMessage("Hit", hitDmg);
			
			Destroy(myTransform.FindChild("hpHolder").GetChild(0).gameObject);
			Destroy(myTransform.gameObject, 2f);
			LevelManager.inUse2 = false;
		}
	}

	/// <summary>
	/// who[0] names the part that was hit and who[1] the damage source, so both entries must exist.
	/// destruction works as a guard: it is cleared while a hit is processed and set again only if
	/// the minion survives, so hits are ignored while it is false and after a fatal hit.
	/// </summary>
	private void ChildCollision(string[] who){
		hiteffect = Time.time;
		if(who[0] == "Driller"){
			hiteffectshield = false;
			if(destruction)
			{
				destruction = false;
				// While the player clone is active, damage scales by cloneDmg percent, so 50
				// halves it.
				float cloneFactor = 1;
				if(PlayerScript.clone){
					cloneFactor = PlayerScript.cloneDmg / 100f;
				}
				destruction = false;
				if(who[1] == "Player"){
					// Random.Range with int bounds excludes 100, so chance runs from 1 to 99. A
					// critical value of 30 crits on 30 of 99 rolls and doubles the damage.
					int chance = Random.Range(1, 100);
					if(PlayerScript.GetCritical() >= chance){
						lifePoints -= PlayerScript.getDmg()*2 * cloneFactor * PlayerScript.GetScater();
						criticaltext.transform.position = myTransform.position;
						Instantiate(criticaltext);
					}
					else{
						lifePoints -= PlayerScript.getDmg() * cloneFactor * PlayerScript.GetScater();
					}

					chance = Random.Range(1, 100);
					if(PlayerScript.GetStun() >= chance){
						stunned = true;
						startStun = Time.time;
						stuntxt.transform.position = myTransform.position;
						Instantiate(stuntxt);
					}
				}
				else if(who[1] == "Ice"){
					if(!freezed){
						lifePoints -= PlayerScript.iceDmg;
						// This holds exactly when iceDur is positive.
						if(PlayerScript.iceDur/0.5f > 0){
							freezed = true;
						}
						startIce = Time.time;
					}	
				}
				// Death spawns a money pickup worth pointValue and an explosion, destroys the
				// minion, releases inUse2, awards the points and, if counted, lowers the enemy
				// count.
				if(lifePoints <= 0){
					expPreff.transform.position = myTransform.position;
					
					GameObject pointss = Instantiate(Moneyy, transform.position, Quaternion.identity) as GameObject;
					pointss.SendMessage("TheStart", pointValue);
					Destroy(pointss, 2);
					
					
					GameObject expl = Instantiate(expPreff) as GameObject;
					
					Destroy(expl, 5);
					
					Destroy(gameObject);
					LevelManager.inUse2 = false;
					player.SendMessage("AddPoints", pointValue);
					if(addedNumber){
						Manager.numberOfEnemys-=1;
					}
				}
				else{
					destruction = true;
				}
			}
			
		}
		else{
			// Hits on any other part are shielded and do a third of the damage. Player hits also
			// set hiteffectshield for the milder flash.
			if(destruction)
			{
				destruction = false;
				if(who[1] == "Player"){
					hiteffectshield = true;
					lifePoints -= PlayerScript.getDmg()/3;
					
					if(PlayerScript.splashDmg){
						Splashed = true;
						
						StartCoroutine("ExplosionDmg");
					}
				}
				else if(who[1] == "Fire"){
					// Fire and Ice damage and refresh their timer only when that timer is already
					// non-zero. A hit while the timer is 0 does nothing here.
					if(startBurn != 0){
						lifePoints -= PlayerScript.fireDmg / 3f;
						startBurn = Time.time;
					}
				}
				else if(who[1] == "Ice"){
					if(startIce != 0){
						lifePoints -= PlayerScript.iceDmg / 3f;
						startIce = Time.time;
					}
				}
				else if(who[1] == "SuperIce"){
					if(!freezed){
						lifePoints -= PlayerScript.iceDmg * PlayerScript.chargedBlast / 3f;
						if(PlayerScript.iceDur/0.5f > 0){
							freezed = true;
						}

						startIce = Time.time;
					}	
					
				}
				else if(who[1] == "Scramble"){
					if(!scrambled){
						scrambled = true;
						lifePoints -= PlayerScript.ScrambleDmg / 3f;
					}	
				}
				else if(who[1] == "Explosive" && !Splashed){
					// Setting Splashed keeps further Explosive hits from starting ExplosionHit
					// until it is cleared.
					Splashed = true;
					StartCoroutine("ExplosionHit");
				}
				if(lifePoints <= 0){
					expPreff.transform.position = myTransform.position;
					
					GameObject pointss = Instantiate(Moneyy, transform.position, Quaternion.identity) as GameObject;
					pointss.SendMessage("TheStart", pointValue);
					Destroy(pointss, 2);
					
					
					GameObject expl = Instantiate(expPreff) as GameObject;
					
					Destroy(expl, 5);
					
					Destroy(gameObject);
					LevelManager.inUse2 = false;
					player.SendMessage("AddPoints", pointValue);
					if(addedNumber){
						Manager.numberOfEnemys-=1;
					}
				}
				else
				{
					destruction = true;
				}
			}
		}
	}
}
