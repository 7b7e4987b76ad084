/*
 * Drives one enemy that teleports around the play area, summons minions and bites the player.
 * SetVariables reads per-stage stats, caches renderers and materials, and starts Teleporter, which
 * is the main loop. Each action coroutine (SpawnHelpers, Bite) sets the shared stop flag on entry
 * and clears it on exit, and Teleporter waits for stop to fall before it rolls the next action.
 * pausedAnimating is raised across every fade, move and frame-by-frame material swap and lowered
 * when it ends. StartCorutines resets the flags and restarts Teleporter.
 */
using UnityEngine;
using System.Collections;

public class DirigibleScript : EnemyScript {
	
	/// <summary>
	/// Two spawn paths per screen quadrant; SpawnHelpers picks one of each pair by a coin flip.
	/// </summary>
	public GameObject path1;
	public GameObject path2;
	public GameObject path3;
	public GameObject path4;
	public GameObject path5;
	public GameObject path6;
	public GameObject path7;
	public GameObject path8;
	
	/// <summary>
	/// One path per quadrant, chosen in SpawnHelpers by the dirigible's position.
	/// </summary>
	public GameObject pathC1;
	public GameObject pathC2;
	public GameObject pathC3;
	public GameObject pathC4;
	
	public GameObject smallennemy;
	public GameObject biggerennemy;
	public GameObject Chargerennemy;
	
	/// <summary>
	/// True while an action coroutine runs; Teleporter polls it and rolls no new action until it is
	/// false again.
	/// </summary>
	bool stop;
	
	/// <summary>
	/// Private copies of the gun and spawner glow materials, so their colour changes stay off the
	/// shared asset.
	/// </summary>
	private Material Flash;
	private Material Flash2;
	
	private Renderer SpawnerFlash;
	private Renderer GunFlash;
	
	/// <summary>
	/// Looked up by global object name in SetVariables.
	/// </summary>
	Transform postitionParticle = null;
	Transform teleportPatricle = null;
	Transform disapearParticle = null;
	
	public Material[] biteMat;
	public Material[] chantMat;
	public Material[] teleportMat;
	
	/// <summary>
	/// Row into the EnemyStats per-appearance arrays for the current stage; stays 0 when no row
	/// matches.
	/// </summary>
	private int index = 0;
	
	/// <summary>
	/// Reads stats for the current stage, caches child renderers and materials, then starts the
	/// Teleporter loop, so every field it uses must be set before that last call.
	/// </summary>
	protected override void SetVariables() {
		
		// Takes the first row whose stage matches; for example, if the rows list stages 3 and 7
		// and the stage is 7, index becomes 1.
		for(int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++){
			if(LevelManager.Stage == EnemyStats.dirigibleAppearsOnLevel[i]){
				index = i;
				break;	
			}
		}
		
		lifePoints = EnemyStats.dirigibleStartLife[index];
		hitDmg = EnemyStats.dirigibleDamage[index];
		
		SpawnerFlash = myTransform.FindChild("spawn_glow").renderer;
		
		pointValue = 40;
			
		WeaponDmg = EnemyStats.dirigibleDamage[index];
		startLife = lifePoints;
		textPos = -Vector3.forward * 2 + Vector3.up * 1.3f;
		originalMat = myTransform.FindChild("aphazer").renderer.sharedMaterial;
		
		GunFlash = myTransform.FindChild("Flash").renderer;
		
		// new Material copies the material, so later edits to Flash and Flash2 touch only
		// renderers that are given them.
		Flash = new Material(GunFlash.sharedMaterial);
		Flash2 = new Material(SpawnerFlash.sharedMaterial);
		Colission = true;
			
		teleportPatricle = GameObject.Find("Particle").transform;
		postitionParticle = GameObject.Find("Position").transform;
		disapearParticle = GameObject.Find("Disapear").transform;
		
		// Speed reuses the per-stage cooldown value.
		Speed = EnemyStats.dirigibleCoolDownAfterAction[index];
		
		SpawnerFlash.enabled = false;
		
		Effects = myTransform.FindChild("aphazer");
		StartCoroutine("Teleporter");
	}
	
	/// <summary>
	/// Restart entry: hides the spawner glow, clears stop, starts Teleporter again and sets the gun
	/// flash alpha to 0 so it is invisible.
	/// </summary>
	public override void StartCorutines(){
		SpawnerFlash.enabled = false;
		stop = false;
		StartCoroutine("Teleporter");
		Flash.color = new Color(1,1,1,0);
		GunFlash.sharedMaterial = Flash;
	}
	
	/// <summary>
	/// val of -1 means the hit effect is over and the original material returns; any other value
	/// sets a tinted hit material.
	/// </summary>
	public override void AnimateHit(float val){
		
		Material m = HitMaterial(originalMat);
		
		if(val != -1){
		
			// Brightness falls as val grows: val 0 gives 5, val 0.2 gives 1, val 0.25 gives 0.
			float brightness = 5 - val * 20;
			
			m.SetColor("_Color", new Color(brightness, brightness, brightness, 1));
			myTransform.FindChild("aphazer").renderer.material = m;
		}
		else{
			myTransform.FindChild("aphazer").renderer.material = originalMat;	
		}
	
	}

	/// <summary>
	/// Summons minions: plays the chant loop, spawns dirigibleNumberToSpawn small enemies one at a
	/// time, waits the stage cooldown, then clears stop so Teleporter can go on.
	/// </summary>
	IEnumerator SpawnHelpers(){
		
		SpawnerFlash.enabled = false;
		stop = true;
		
		float angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x+5)*Mathf.Rad2Deg;
		GameObject pathCopter = pathC1;
		GameObject path = path1;
		float Number = Random.Range(0.0f,10.0f);
		
		// Picks paths by quadrant: x>0,y>0 uses pathC2 with path2/path7; x>0,y<=0 pathC4 with
		// path6/path4; x<=0,y>0 pathC1 with path3/path5; otherwise pathC3 with path1/path8. Number
		// in [0,10) splits each pair about evenly.
		if(myTransform.position.x>0){
			if(myTransform.position.y>0){
				pathCopter = pathC2;
				if(Number<5)
					path = path2;
				if(Number>=5)
					path = path7;
				angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x-5)*Mathf.Rad2Deg;
			}
			else{
				pathCopter = pathC4;
				if(Number<5)
					path = path6;
				if(Number>=5)
					path = path4;
				angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x-5)*Mathf.Rad2Deg;
			}
		}
		else{
			if(myTransform.position.y>0) {
				pathCopter = pathC1;
				if(Number<5)
					path = path3;
				if(Number>=5)
					path = path5;
				angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x-5)*Mathf.Rad2Deg;
			}
			else {
				pathCopter = pathC3;
				if(Number<5)
					path = path1;
				if(Number>=5)
					path = path8;
				angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x-5)*Mathf.Rad2Deg;
			}
		}
		if (angle < 0) {
			angle = 360 + angle;
		}
		if (angle >= 90) {
			angle = angle - 90;
		}
		else
			angle = 270 + angle;
		
		// The chant material loop runs until stopped at the end of this coroutine.
		pausedAnimating = true;
		StartCoroutine("chantAnim");
		yield return new WaitForSeconds(0.3f);
		for(int i = 0; i < EnemyStats.dirigibleNumberToSpawn[index];i++){
			
			GameObject minion = Instantiate(smallennemy) as GameObject;
			// Each minion is placed 0.4 above the dirigible and up to 0.4 to either side.
			minion.transform.position = myTransform.position + Vector3.up * Random.Range(0.4f,0.4f) + Vector3.left * Random.Range(-0.4f,0.4f);
			// Pushes the minion's bomberBot child along its local z by its spawn index: minion 0
			// by 0, minion 2 by 2 units.
			minion.transform.FindChild("bomberBot").Translate(0,0,i);
			// Gap between spawns shrinks with stage: stage 5 gives 0.5 - 0.1 = 0.4 s.
			yield return new WaitForSeconds(0.5f - LevelManager.Stage/50f);
		}	
		
		yield return new WaitForSeconds(EnemyStats.dirigibleCoolDownAfterAction[index]);
		
		// Clearing stop releases Teleporter, which is waiting in its while(stop) loop.
		stop = false;
		yield return new WaitForSeconds(0.00001f);
		// StopCoroutine by name works here because chantAnim was started by name.
		StopCoroutine("chantAnim");
		pausedAnimating = false;
	}
	
	/// <summary>
	/// Cycles the four chant materials, holding each for six end-of-frame waits (24 frames per
	/// cycle), and never ends on its own.
	/// </summary>
	IEnumerator chantAnim(){
		
		while(true){
			Effects.renderer.material = chantMat[0];
			for(int i = 0; i < 6;i++){
				yield return new WaitForEndOfFrame();
			}
			Effects.renderer.material = chantMat[1];
			for(int i = 0; i < 6;i++){
				yield return new WaitForEndOfFrame();
			}
			Effects.renderer.material = chantMat[2];
			for(int i = 0; i < 6;i++){
				yield return new WaitForEndOfFrame();
			}
			Effects.renderer.material = chantMat[3];
			for(int i = 0; i < 6;i++){
				yield return new WaitForEndOfFrame();
			}
		}
	}
	
	/// <summary>
	/// Pulses the spawner glow alpha through 0.3, 0.4, 0.5 every 0.05 s until stopped from outside.
	/// </summary>
	IEnumerator ChargeSpawner(){
		
		SpawnerFlash.enabled = true;
		
		Flash2.color = new Color(1,1,1,0.2f);
		SpawnerFlash.sharedMaterial = Flash2;
		while(true){
			Flash2.color = new Color(1,1,1,0.3f);
			SpawnerFlash.sharedMaterial = Flash2;
			yield return new WaitForSeconds(0.05f);
			Flash2.color = new Color(1,1,1,0.4f);
			SpawnerFlash.sharedMaterial = Flash2;
			yield return new WaitForSeconds(0.05f);
			Flash2.color = new Color(1,1,1,0.5f);
			SpawnerFlash.sharedMaterial = Flash2;
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	/// <summary>
	/// Main behaviour loop: after 5 s it makes a first teleport, then, whenever stop is false,
	/// waits 0.9 s and rolls one of three actions.
	/// </summary>
	IEnumerator Teleporter(){
		
		yield return new WaitForSeconds(5);
		SpawnerFlash.enabled = false;
		SpawnerFlash.enabled = false;
		yield return new WaitForSeconds(0.0001f);
		
		float pox = 0;
		// Rejection sampling: draws x in [-6,6] until its magnitude exceeds 1, so the dirigible
		// never lands near the vertical centre line.
		while(!((pox > 0 & pox > 1) || (pox < 0 & pox < -1))){
			pox = Random.Range(-6.0f, 6.0f);
		}
		
		float poy = 0;
		// Same for y in [-3,3] with magnitude above 2, which keeps it near the top or bottom edge.
		while(!((poy > 0 & poy > 2) || (poy < 0 & poy < -2))){
			poy = Random.Range(-3.0f, 3.0f);
		}
		
		pausedAnimating = true;
		
		// Fade-out: each clip is rewound to time 0 and played forward on the body, the full-health
		// display and the first child of the health bar together.
		Effects.animation["dirigibleFade2"].speed = 1;
		Effects.animation["dirigibleFade2"].normalizedTime = 0;
		Effects.animation.Play("dirigibleFade2");
		
		FullHP.animation["dirigibleFade"].speed = 1;
		FullHP.animation["dirigibleFade"].normalizedTime = 0;
		FullHP.animation.Play("dirigibleFade");
		
		enemyHealth.GetChild(0).animation["dirigibleFade"].speed = 1;
		enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 0;
		enemyHealth.GetChild(0).animation.Play("dirigibleFade");
		
		// The move happens 0.9 s into the fade, while the dirigible is hidden.
		yield return new WaitForSeconds(0.8f);
		yield return new WaitForSeconds(0.1f);
		
		myTransform.position = new Vector3(pox,poy,0.0f);
		
		// Maps the polar angle to a z rotation of angle minus 90, which points the local up axis
		// away from the origin. Position (0,3) gives 90 then 0; (3,0) gives 0 then 270; (-3,0)
		// gives 180 then 90.
		float angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x)*Mathf.Rad2Deg;
				if (angle < 0) {
					angle = 360 + angle;
				}
				if (angle >= 90) {
					angle = angle - 90;
				}
				else
					angle = 270 + angle;
				// A step limit of 360 degrees lets RotateTowards reach the target rotation in this
				// single call.
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation,Quaternion.Euler(0,0,angle),360);
				
		yield return new WaitForSeconds(0.7f);
		
		// Fade-in: the same clips start at time 1 with speed -1, so they play backwards.
		Effects.animation["dirigibleFade2"].speed = -1;
		Effects.animation["dirigibleFade2"].normalizedTime = 1;
		Effects.animation.Play("dirigibleFade2");
		
		FullHP.animation["dirigibleFade"].speed = -1;
		FullHP.animation["dirigibleFade"].normalizedTime = 1;
		FullHP.animation.Play("dirigibleFade");
		
		enemyHealth.GetChild(0).animation["dirigibleFade"].speed = -1;
		enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 1;
		enemyHealth.GetChild(0).animation.Play("dirigibleFade");
		
		// Waits the clip length so pausedAnimating stays true until the fade-in has finished.
		yield return new WaitForSeconds(Effects.animation["dirigibleFade2"].length);
		pausedAnimating = false;
		
		while(true){
			if(!stop){
				
				yield return new WaitForSeconds(0.9f);
				// Random.Range over ints excludes 100, so 0–34 (35%) spawns helpers, 35–69 (35%)
				// blinks then bites, 70–99 (30%) only blinks.
				int val = Random.Range(0,100);
				if(val < 35){
					
					pox = 0;
					pox = Random.Range(-6.0f, 6.0f);
					// This branch needs a wider horizontal margin, |x| > 2.3.
					while(!((pox > 0 && pox > 2.3f) || (pox < 0 && pox < -2.3f)))
						pox = Random.Range(-6.0f, 6.0f);
					
					poy = 0;
					poy = Random.Range(-3.0f, 3.0f);
					while(!((poy > 0 & poy > 2) || (poy < 0 & poy < -2))){
						poy = Random.Range(-3.0f, 3.0f);
					}
	
					pausedAnimating = true;
	
					Effects.animation["dirigibleFade2"].speed = 1;
					Effects.animation["dirigibleFade2"].normalizedTime = 0;
					Effects.animation.Play("dirigibleFade2");
					
					FullHP.animation["dirigibleFade"].speed = 1;
					FullHP.animation["dirigibleFade"].normalizedTime = 0;
					FullHP.animation.Play("dirigibleFade");
					
					enemyHealth.GetChild(0).animation["dirigibleFade"].speed = 1;
					enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 0;
					enemyHealth.GetChild(0).animation.Play("dirigibleFade");
					
					yield return new WaitForSeconds(0.8f);
					yield return new WaitForSeconds(0.1f);
					
					myTransform.position = new Vector3(pox,poy,0.0f);
					
					angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x)*Mathf.Rad2Deg;
				if (angle < 0) {
					angle = 360 + angle;
				}
				if (angle >= 90) {
					angle = angle - 90;
				}
				else
					angle = 270 + angle;
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation,Quaternion.Euler(0,0,angle),360);
				
					yield return new WaitForSeconds(0.7f);
					
					Effects.animation["dirigibleFade2"].speed = -1;
					Effects.animation["dirigibleFade2"].normalizedTime = 1;
					Effects.animation.Play("dirigibleFade2");
					
					FullHP.animation["dirigibleFade"].speed = -1;
					FullHP.animation["dirigibleFade"].normalizedTime = 1;
					FullHP.animation.Play("dirigibleFade");
					
					enemyHealth.GetChild(0).animation["dirigibleFade"].speed = -1;
					enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 1;
					enemyHealth.GetChild(0).animation.Play("dirigibleFade");
					
					yield return new WaitForSeconds(Effects.animation["dirigibleFade2"].length);
					pausedAnimating = false;
					yield return new WaitForSeconds(0.1f);
					
					
					// SpawnHelpers runs up to its first yield before this call returns; stop is
					// set here as well so the wait below holds until SpawnHelpers clears it.
					StartCoroutine("SpawnHelpers");
					stop = true;
					while(stop)
						yield return null;
				}
				else if(val<70){
					// Blinks near the centre for about 5 s, with a random pause of up to 1.5 s
					// between jumps, then bites.
					bool blink = true;
					float blinkStart = Time.time;
					while(blink){
						float x = 0;
						float y = 0;
						// Each axis gets a magnitude in [1.7,3] with a random sign, and the draw
						// is retried until the point lies within 3 of the origin: (2,2) at 2.83 is
						// kept, (2.5,2) at 3.2 is redrawn.
						do{
							pox = 0;
							poy = 0;
							x = Random.Range(1.7f,3.0f);
							if(Random.Range(0,100) > 50){
								x = -x;
							}
							y = Random.Range(1.7f,3.0f);
							if((Random.Range(0,100) > 50)){
									y = -y;	
							}
							
							pox = x;
							poy = y;
						}while(Vector3.Distance(Vector3.zero,new Vector3(pox,poy,0)) > 3);
	
						pausedAnimating = true;
		
						Effects.animation["dirigibleFade2"].speed = 1;
						Effects.animation["dirigibleFade2"].normalizedTime = 0;
						Effects.animation.Play("dirigibleFade2");
						
						FullHP.animation["dirigibleFade"].speed = 1;
						FullHP.animation["dirigibleFade"].normalizedTime = 0;
						FullHP.animation.Play("dirigibleFade");
						
						enemyHealth.GetChild(0).animation["dirigibleFade"].speed = 1;
						enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 0;
						enemyHealth.GetChild(0).animation.Play("dirigibleFade");
						
						yield return new WaitForSeconds(0.8f);
						yield return new WaitForSeconds(0.1f);
						
						myTransform.position = new Vector3(pox,poy,0.0f);
						
						angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x)*Mathf.Rad2Deg;
				if (angle < 0) {
					angle = 360 + angle;
				}
				if (angle >= 90) {
					angle = angle - 90;
				}
				else
					angle = 270 + angle;
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation,Quaternion.Euler(0,0,angle),360);
				
						yield return new WaitForSeconds(0.7f);
						
						Effects.animation["dirigibleFade2"].speed = -1;
						Effects.animation["dirigibleFade2"].normalizedTime = 1;
						Effects.animation.Play("dirigibleFade2");
						
						FullHP.animation["dirigibleFade"].speed = -1;
						FullHP.animation["dirigibleFade"].normalizedTime = 1;
						FullHP.animation.Play("dirigibleFade");
						
						enemyHealth.GetChild(0).animation["dirigibleFade"].speed = -1;
						enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 1;
						enemyHealth.GetChild(0).animation.Play("dirigibleFade");
						
						yield return new WaitForSeconds(Effects.animation["dirigibleFade2"].length);
						pausedAnimating = false;
						yield return new WaitForSeconds(0.1f);
						
						yield return new WaitForSeconds(Random.Range(0.0f,1.5f));
						
						// The time check runs only after a full jump, so the blink phase can run
						// past 5 s.
						if(Time.time>blinkStart+5){
							blink = false;	
						}
					}
					
					// Bite clears stop when its animation ends, which ends the wait below.
					StartCoroutine("Bite");
					stop = true;
					while(stop)
						yield return null;
					}
				else{
					// Same 5 s blink loop with the wide edge positions and no attack afterwards;
					// stop is never raised, so the outer loop goes straight on.
					bool blink = true;
					float blinkStart = Time.time;
					while(blink){
						pox = 0;
						pox = Random.Range(-6.0f, 6.0f);
						while(!((pox > 0 && pox > 1) || (pox < 0 && pox < -1)))
							pox = Random.Range(-6.0f, 6.0f);
					
						poy = 0;
						poy = Random.Range(-3.0f, 3.0f);
						while(!((poy > 0 & poy > 2) || (poy < 0 && poy < -2))){
							poy = Random.Range(-3.0f, 3.0f);
						}
	
						pausedAnimating = true;
		
						Effects.animation["dirigibleFade2"].speed = 1;
						Effects.animation["dirigibleFade2"].normalizedTime = 0;
						Effects.animation.Play("dirigibleFade2");
						
						FullHP.animation["dirigibleFade"].speed = 1;
						FullHP.animation["dirigibleFade"].normalizedTime = 0;
						FullHP.animation.Play("dirigibleFade");
						
						enemyHealth.GetChild(0).animation["dirigibleFade"].speed = 1;
						enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 0;
						enemyHealth.GetChild(0).animation.Play("dirigibleFade");
						
						yield return new WaitForSeconds(0.8f);
						yield return new WaitForSeconds(0.1f);
						
						myTransform.position = new Vector3(pox,poy,0.0f);
						
						angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x)*Mathf.Rad2Deg;
				if (angle < 0) {
					angle = 360 + angle;
				}
				if (angle >= 90) {
					angle = angle - 90;
				}
				else
					angle = 270 + angle;
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation,Quaternion.Euler(0,0,angle),360);
						yield return new WaitForSeconds(0.7f);
						
						Effects.animation["dirigibleFade2"].speed = -1;
						Effects.animation["dirigibleFade2"].normalizedTime = 1;
						Effects.animation.Play("dirigibleFade2");
						
						FullHP.animation["dirigibleFade"].speed = -1;
						FullHP.animation["dirigibleFade"].normalizedTime = 1;
						FullHP.animation.Play("dirigibleFade");
						
						enemyHealth.GetChild(0).animation["dirigibleFade"].speed = -1;
						enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 1;
						enemyHealth.GetChild(0).animation.Play("dirigibleFade");
						
						yield return new WaitForSeconds(Effects.animation["dirigibleFade2"].length);
						pausedAnimating = false;
						
						yield return new WaitForSeconds(Random.Range(0.0f,1.5f));
						
						if(Time.time>blinkStart+5){
							blink = false;	
						}
					}
				}
			}
			
			// Yields each outer pass so the loop does not spin within one frame while stop is
			// true.
			yield return new WaitForSeconds(0.0001f);
			yield return new WaitForSeconds(0.0001f);
		}
	}
	
	/// <summary>
	/// Empty body: the dirigible does not move through this hook, only by teleporting.
	/// </summary>
	public override void Move(){
		
	}
	
	/// <summary>
	/// Pulses the gun flash alpha through 0.4, 0.5, 0.9 every 0.05 s until stopped from outside.
	/// </summary>
	IEnumerator ChargeFlash(){
		
		GunFlash.enabled = true;
		
		Flash.color = new Color(1,1,1,0.1f);
		GunFlash.sharedMaterial = Flash;
		while(true){
			Flash.color = new Color(1,1,1,0.4f);
			GunFlash.sharedMaterial = Flash;
			yield return new WaitForSeconds(0.05f);
			Flash.color = new Color(1,1,1,0.5f);
			GunFlash.sharedMaterial = Flash;
			yield return new WaitForSeconds(0.05f);
			Flash.color = new Color(1,1,1,0.9f);
			GunFlash.sharedMaterial = Flash;
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	/// <summary>
	/// Attack: after a short stage-dependent delay it plays four bite materials for six frames each
	/// and hits the player on the third.
	/// </summary>
	IEnumerator Bite(){
		
		SpawnerFlash.enabled = false;
		stop = true;
		// The upper bound shrinks with stage: stage 7 gives a delay in [0.7, 0.9] s.
		yield return new WaitForSeconds(Random.Range(0.7f,1.0f - LevelManager.Stage/70f));
		
		pausedAnimating = true;
		
		Effects.renderer.material = biteMat[0];
		for(int i = 0; i < 6;i++){
			yield return new WaitForEndOfFrame();
		}
		Effects.renderer.material = biteMat[1];
		for(int i = 0; i < 6;i++){
			yield return new WaitForEndOfFrame();
		}
		Effects.renderer.material = biteMat[2];
		
		// Damage is dealt through SendMessage to a Hit receiver on the player, with the stage's
		// damage value.
		player.transform.SendMessage("Hit",WeaponDmg);
		
		for(int i = 0; i < 6;i++){
			yield return new WaitForEndOfFrame();
		}
		Effects.renderer.material = biteMat[3];
		for(int i = 0; i < 6;i++){
			yield return new WaitForEndOfFrame();
		}
				
		pausedAnimating = false;
		
		// Clearing stop releases Teleporter from its wait after the bite.
		stop = false;
		yield return new WaitForSeconds(0.0001f);
	}
}
