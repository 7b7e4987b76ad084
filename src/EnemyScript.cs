/*
 * Runs the shared life cycle of an enemy: counting it in the level, moving and animating it,
 * placing its health bar, turning hits into damage, stun or freeze, and tearing it down on death.
 * Subclasses supply their values through SetVariables, movement through Move, coroutine restarts
 * through StartCorutines and the hit tint through AnimateHit. Hits arrive through physics
 * collisions, particle collisions, RegularBlast, chainDmg and SuperIce. Each of these lowers
 * lifePoints, redraws the health bar while the enemy lives, and runs a nearly identical death
 * sequence once life reaches zero or below. The destruction flag is the state they all share: it
 * is true while the enemy can still take a hit and is cleared for good at death or when the enemy
 * reaches the centre. Awake must run before Start, because Start reads Manager and myTransform,
 * which Awake sets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class EnemyScript : MonoBehaviour {
	
	/// <summary>
	/// Reward prefab spawned when a boss dies, if the stage's reward value is greater than
	/// PlayerScript.equipped and no object tagged BossEnemy remains.
	/// </summary>
	public GameObject chest;
    /// <summary>
    /// Period of the head material cycle in LateUpdate. With 5, the material changes once every
    /// fifth frame.
    /// </summary>
    protected int skipFrameNumber = 5;
	/// <summary>
	/// Frames put on the head renderer in turn. The cycle reads indices 0 to 3, and the tentacle
	/// death fade uses mat[0].
	/// </summary>
	public Material[] mat;
	protected int matCounter=0;
	/// <summary>
	/// Frame counter that runs from 0 to skipFrameNumber-1 and then wraps.
	/// </summary>
	protected int skipFrames;
	/// <summary>
	/// True while the enemy is alive and can be hit. Each hit handler clears it on entry, so a
	/// second hit inside the same handling is ignored, and sets it back only if lifePoints stays
	/// above zero.
	/// </summary>
	protected bool destruction=true;
	/// <summary>
	/// Explosion prefab. Its own position is moved onto the enemy just before each Instantiate, so
	/// the copy appears where the enemy died.
	/// </summary>
	public GameObject expPreff;
	public GameObject ArrowPr;
	public GameObject DefPath;
	private TrailRenderer trail;
	/// <summary>
	/// Scene objects looked up by name in Start. Their audio sources play when soundOn is set.
	/// </summary>
	protected GameObject ExplosionSound;
	protected GameObject HittingSound;
	protected GameObject StunSound;
	protected GameObject cameraP;
	/// <summary>
	/// The manager's pivot object. It receives AddPoints on a kill and Hit when the enemy reaches
	/// the centre.
	/// </summary>
	protected GameObject player;
	/// <summary>
	/// Stays false from Start until the renderer first becomes visible. RegularBlast and both
	/// collision handlers ignore hits while it is false; chainDmg and SuperIce do not check it.
	/// </summary>
	public bool Colission=false;
	public float lifePoints;
	/// <summary>
	/// Set in Start once this enemy has been added to Manager.numberOfEnemys, so death and Destroyy
	/// subtract it only if it was counted.
	/// </summary>
	protected bool addedNumber=false;
	/// <summary>
	/// Damage sent to the player through Hit when the enemy gets within the centre radius.
	/// </summary>
	protected float hitDmg;
	/// <summary>
	/// Lowered step by step by StuningStop and restored at the end of the slowdown.
	/// </summary>
	public float Speed=0.5f;
	protected float WeaponDmg;
	public float getWeaponDmg()
	{
		return WeaponDmg;
	}
	public float distance;
	/// <summary>
	/// Gate for hit handling and for the per-frame logic in LateUpdate. Start sets it to true.
	/// </summary>
	public bool state=true;
	/// <summary>
	/// Score sent with AddPoints when this enemy is killed by a hit.
	/// </summary>
	protected float pointValue;
	protected Transform myTransform;
	protected bool hiteffectshield=false;
    public GameObject Moneyy;
	protected LevelManager Manager;
	
	/// <summary>
	/// Ends every coroutine and every pending Invoke on this component, which includes a scheduled
	/// translotor and a running trail fade.
	/// </summary>
	public void Stop(){
		StopAllCoroutines();
		CancelInvoke();
	}
	
	protected bool burned;
	protected bool burning;
	protected bool iced;
	protected bool freezed;
	protected bool scrambled;
	
	public GameObject particle;
	/// <summary>
	/// Cleared by ExplosionDmg and ExplosionHit one second after they start.
	/// </summary>
	protected bool Splashed=false;
	protected float startBurn;
	/// <summary>
	/// Time the freeze began. LateUpdate lifts the freeze once PlayerScript.iceDur seconds have
	/// passed.
	/// </summary>
	protected float startIce;
	protected float startScrambled;
	/// <summary>
	/// Time the stun began. LateUpdate lifts the stun after 2 seconds.
	/// </summary>
	protected float startStun;
	/// <summary>
	/// Time of the last player hit, with 0 meaning no flash is running. For 0.2 s LateUpdate passes
	/// the elapsed time to AnimateHit, then calls AnimateHit(-1) and resets this to 0.
	/// </summary>
	protected float hiteffect=0;
	protected bool stunned;
	/// <summary>
	/// Prefabs for the floating critical and stun text. Each is moved to the enemy before it is
	/// instantiated.
	/// </summary>
	public GameObject criticaltext;
	public GameObject stuntxt;
	private GameObject insttext;
	private GameObject cann;
	/// <summary>
	/// Renderer and animation root used only by the tentacle death fade.
	/// </summary>
	protected Transform Effects;
	/// <summary>
	/// Full life. The health bar shows lifePoints divided by this.
	/// </summary>
	public float startLife;
	/// <summary>
	/// Rotation of the bar captured in Start and applied again every LateUpdate, so the bar does
	/// not turn with the enemy.
	/// </summary>
	protected Quaternion fixedrot;
	/// <summary>
	/// Offset of the bar from the enemy. For enemies whose name contains "mother", it is used as
	/// the bar's absolute position instead.
	/// </summary>
	protected Vector3 textPos;
	/// <summary>
	/// Body material restored on the named child renderer at death.
	/// </summary>
	protected Material originalMat;
	private Transform childHead;
	protected ParticleSystem StunedAnim;
	/// <summary>
	/// HealthHolder inside the bar. Its x scale and its first child's texture scale and offset show
	/// the share of life left.
	/// </summary>
	protected Transform enemyHealth;
	/// <summary>
	/// The whole bar, which is the first child of hpHolder. It is destroyed at death, and its
	/// rotation and position are set every LateUpdate.
	/// </summary>
	protected Transform FullHP;
	/// <summary>
	/// Set at death so LateUpdate stops cycling the head material.
	/// </summary>
	protected bool pausedAnimating;
	/// <summary>
	/// Called once in Start. The health bar is drawn right after it, dividing lifePoints by
	/// startLife, so both need their values by then.
	/// </summary>
	protected abstract void SetVariables();
	public abstract void Move();
	/// <summary>
	/// Called by LateUpdate when a stun or freeze ends, to restart the behaviour that the hit
	/// handlers stopped by coroutine name.
	/// </summary>
	public abstract void StartCorutines();
	/// <summary>
	/// Receives the seconds since the last player hit, from 0 up to 0.2, and then -1 once when the
	/// flash ends.
	/// </summary>
	public abstract void AnimateHit(float val);
	private Material hitMat;
	/// <summary>
	/// The hit flash's own copy of the given material, made at the first hit and kept, so every
	/// flash frame tints that one copy instead of making a new material.
	/// </summary>
	protected Material HitMaterial(Material source)
	{
		if(hitMat == null)
			hitMat = new Material(source);
		return hitMat;
	}
	/// <summary>
	/// Awake runs before Start, so these references are ready for Start and for subclasses. A scene
	/// object named "Manager" with a LevelManager, and a main camera, need to exist.
	/// </summary>
	private void Awake(){
		Manager = GameObject.Find("Manager").GetComponent<LevelManager>();
		cameraP = Camera.main.gameObject;
		myTransform=transform;
		// The first child is treated as the head: the material cycle and the FadeToDeath01 clip
		// act on it.
		childHead=myTransform.GetChild(0);
	}
	
	/// <summary>
	/// Directional blast. The hit is accepted when the enemy's polar angle around the origin,
	/// turned back by 90 degrees, lies strictly within 45 degrees of blastAngle.
	/// </summary>
	protected void RegularBlast(float blastAngle){
		// Polar angle of the enemy around the world origin, moved into the range 0 to 360. For
		// example, atan2 gives -90 at (0,-5), which becomes 270.
		float Angle=Mathf.Atan2(myTransform.position.y,myTransform.position.x)*Mathf.Rad2Deg;
		if(Angle<0){
			Angle=360+Angle;
		}
		// Turns the angle back by 90 so that straight up reads 0. (0,5) gives 90 and becomes 0,
		// (5,0) gives 0 and becomes 270, and (-5,0) gives 180 and becomes 90.
		if(Angle>=90){
			Angle-=90;
		}else{
			Angle=270+Angle;
		}
		// DeltaAngle takes the shortest way round the circle. An enemy at 350 and a blast at 10
		// differ by 20, so the enemy is hit; an enemy at 45 against a blast at 0 is not, because
		// the bound is strict.
		if(Mathf.Abs(Mathf.DeltaAngle(Angle,blastAngle))<45&&state){
			if(Colission && destruction)
			{
				if(SoundManager.soundOn)
					HittingSound.audio.Play();
				// Closes the guard for the rest of this hit. It is reopened below only if the
				// enemy survives.
				destruction=false;

				// Chooses the damage by name. The Doppler loses nothing, NewEnemyPrefabHard loses
				// half its full life so two hits kill it, and every other enemy loses iceDmg.
				if(myTransform.name.Contains("DoplerPrefab")){
					// the Doppler boss takes no damage here
				}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
				    lifePoints-=startLife/2f;
				}else{
					lifePoints-=PlayerScript.iceDmg;
				}
				
				// iceDur/0.5f is above zero exactly when iceDur is positive. Enemies whose name
				// contains "other" are never frozen here.
				if(PlayerScript.iceDur/0.5f>0 && !name.Contains("other"))
				{
					// StuningStop(2) slows the enemy and then freezes it. The named coroutines
					// stopped here are resumed through StartCorutines when LateUpdate ends the
					// freeze.
					StartCoroutine(StuningStop(2));
					StopCoroutine("FireWeapon");
					StopCoroutine("Teleporter");
                    StopCoroutine("SpawnHelpers");
					StopCoroutine("ChargeFlash");
					StunedAnim.Play();
				}
                // Death sequence. It untags the enemy, stops the material cycle, pushes it 5 units
                // along local z, plays a fade, then does per-type cleanup keyed on name
                // substrings.
                if(lifePoints<=0){
					StartCoroutine("fadeTrail");
					myTransform.tag="Untagged";
					pausedAnimating=true;
					myTransform.Translate(0,0,5);
					// Tentacles restart three fade clips from time 0 and tell the Octopod, if one
					// exists, to remove a tentacle. The tentacle is then detached from its parent.
					if(!name.Contains("TenticlePrefab"))
					{
						myTransform.FindChild("FeintStars01").particleSystem.Play();
						childHead.animation.Play("FadeToDeath01");
					}
					else
					{
						pausedAnimating=true;
						Effects.renderer.material=mat[0];
						myTransform.collider.enabled=false;
						myTransform.FindChild("FeintStars01").particleSystem.Play();
						Effects.animation["dirigibleFade3"].speed=1;
						Effects.animation["dirigibleFade3"].normalizedTime=0;
						Effects.animation.Play("dirigibleFade3");
						
						FullHP.animation["dirigibleFade"].speed=1;
						FullHP.animation["dirigibleFade"].normalizedTime=0;
						FullHP.animation.Play("dirigibleFade");
						enemyHealth.GetChild(0).animation["dirigibleFade"].speed=1;
						enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime=0;
						enemyHealth.GetChild(0).animation.Play("dirigibleFade");
						// Octopod process
						if(GameObject.Find("OctopodPrefab(Clone)")!=null)
						{
							Debug.Log(123312);
							
							GameObject.Find("OctopodPrefab(Clone)").SendMessage("removeTenticle");
							myTransform.parent=null;
						}
						
						
					}
					destruction=false;
					// Frees the shared LevelManager.inUse flag and hides the body.
					if(myTransform.name.Contains("aswarmer")){
						LevelManager.inUse = false;
						myTransform.FindChild("aswarmer").renderer.material=originalMat;
						myTransform.FindChild("aswarmer").renderer.enabled=false;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("Copter")){
						StopCoroutine("FireWeapon");
						myTransform.FindChild("assaultBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}			
					if(myTransform.name.Contains("Dirig") ){
						myTransform.FindChild("aphazer").renderer.material=originalMat;
						myTransform.collider.enabled=false;
						foreach(Renderer objectChildren in myTransform.GetComponentsInChildren<Renderer>())
						{
							objectChildren.enabled=false;
						}
					}
					
					if(myTransform.name.Contains("NewEnemy")){
						myTransform.FindChild("Particle System").particleSystem.Stop();
						myTransform.FindChild("Particle System").particleSystem.renderer.enabled=false;
						myTransform.FindChild("Particle System2").particleSystem.Stop();
						myTransform.FindChild("Particle System2").particleSystem.renderer.enabled=false;
						myTransform.FindChild("chargerBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("ProBomber"))  
					{
						LevelManager.inUse2=false;					
						myTransform.FindChild("bomberBot").renderer.material=originalMat;
					}
					
					// The cannon is detached before translotor moves the enemy, so it stays where
					// it is, and it is destroyed on its own 2 s later.
					if(myTransform.name.Contains("Copter")){
						cann=myTransform.FindChild("Cannon").gameObject;
						if(cann!=null)
						{
							cann.transform.parent=null;
							Destroy(cann,2);
						}
					}
					
					if(myTransform.name.Contains("Dirigible")){
						if(myTransform.name.Contains("Minion")){
							LevelManager.inUse2 = false;
							myTransform.FindChild("bomberBot").renderer.material=originalMat;
						}
					}
						
					destruction=false;
					// The prefab is moved first so the explosion copy appears at the enemy. The
					// copy is destroyed after 5 s.
					expPreff.transform.position=myTransform.position;
					player.SendMessage("AddPoints", pointValue);
					// Camera end animation. "Diri" names play GameOver 1. Mothership ("other")
					// names play GameOver 2 for an image copy and GameOver 1 otherwise.
					if(name.Contains("Diri"))
					{
						Camera.main.animation.Play("GameOver 1");
					}
					if(name.Contains("other"))
					{
						if(name.Contains("Hard"))
						{
							if(myTransform.GetComponent<MothershipScriptHard>().isImage)
								Camera.main.animation.Play("GameOver 2");
							else 
								Camera.main.animation.Play("GameOver 1");
						}
						else{
							if(myTransform.GetComponent<MothershipScript>().isImage)
								Camera.main.animation.Play("GameOver 2");
							else 
								Camera.main.animation.Play("GameOver 1");
						}
					}
                    Destroy(Instantiate(expPreff),5);
					if(SoundManager.soundOn)
						ExplosionSound.audio.Play();
				
					// translotor runs at 1.5 s, just before the object itself is destroyed at 2 s.
					// The bar is destroyed at once.
					Invoke("translotor",1.5f);
					Destroy(gameObject,2);
					Destroy(myTransform.FindChild("hpHolder").GetChild(0).gameObject);
					// Keeps the level's live-enemy count in step with the increment made in Start.
					if(addedNumber)
						Manager.numberOfEnemys--;

				}else
				{
					destruction=true;	
				}
        	}
			// Redraws the bar only while the enemy lives. At 30 of 100 life, the x scale and
			// texture scale are 0.3 and the texture offset is (1-0.3)/2 = 0.35, which keeps the
			// visible part centred.
			if(destruction)
			{
				enemyHealth.localScale=new Vector3(Mathf.Clamp01(lifePoints/startLife),1,1);
				enemyHealth.GetChild(0).transform.renderer.material.mainTextureScale=new Vector2(lifePoints/startLife,1.0f);
				enemyHealth.GetChild(0).transform.renderer.material.mainTextureOffset=new Vector2((1-lifePoints/startLife)/2,1.0f);
			}
		}
	}
	
	private void Start () {
		// May be null when no child has a trail; fadeTrail checks for that.
		trail=myTransform.GetComponentInChildren<TrailRenderer>();
		
		
		ExplosionSound=GameObject.Find("DeadEnemySound") as GameObject;
		HittingSound=GameObject.Find("HitEnemySound") as GameObject;
		StunSound=GameObject.Find("StunSound") as GameObject;
		// state has just been set to true, so this block runs on every Start. numberOfEnemys
		// counts living enemies, and maxEnemys counts every enemy that has started.
		state=true;
		Colission=false;
		if(state){
			Manager.numberOfEnemys++;
			addedNumber=true;
			LevelManager.maxEnemys++;
		}
		player=Manager.pivot;

		// Expects a child named hpHolder whose first child is the bar, a HealthHolder inside the
		// bar, and a child named Stuned with a particle system.
		FullHP= myTransform.FindChild("hpHolder").GetChild(0).transform;
		fixedrot=myTransform.FindChild("hpHolder").GetChild(0).transform.rotation;
		StunedAnim = myTransform.FindChild("Stuned").transform.particleSystem;
		enemyHealth=FullHP.FindChild("HealthHolder").transform;
		// Subclass values are set before the first bar draw. An enemy starting at full life draws
		// scale 1 and offset 0.
		SetVariables();
        enemyHealth.localScale = new Vector3(Mathf.Clamp01(lifePoints / startLife), 1, 1);
        enemyHealth.GetChild(0).transform.renderer.material.mainTextureScale = new Vector2(lifePoints / startLife, 1.0f);
        enemyHealth.GetChild(0).transform.renderer.material.mainTextureOffset = new Vector2((1 - lifePoints / startLife) / 2, 1.0f);
		
	}
	protected void HideArrow(){
	}
	protected void ShowArrow(){		
	}
	/// <summary>
	/// Becoming invisible does nothing, so once an enemy has been seen it stays hittable.
	/// </summary>
	private void OnBecameInvisible() {
	}
	private void OnBecameVisible() {
		Colission=true;
	}
	
	
	/// <summary>
	/// Runs after every Update of the frame. It pins the bar first, then handles distance, stun and
	/// freeze timers, movement, the material cycle and the hit flash.
	/// </summary>
	private void LateUpdate(){
		if(lifePoints>0 && destruction){
			// For "mother" names, textPos is an absolute world position. For other enemies, the
			// bar follows the enemy at an offset of textPos.
			if(name.Contains("mother")){
				FullHP.gameObject.transform.rotation=fixedrot;
				FullHP.gameObject.transform.position=textPos;
			}else{
				FullHP.gameObject.transform.rotation=fixedrot;
				FullHP.gameObject.transform.position=myTransform.position+textPos;
			}
			
		}
		
		if(!PlayerScript.Gameover && state && !LevelManager.paused){

            // Distance from the world origin, computed the same way as Vector2.Magnitude on x and
            // y.
            distance = Mathf.Sqrt(Mathf.Pow(myTransform.position.x, 2) + Mathf.Pow(myTransform.position.y, 2));
			
            // Entering the radius of 1.7 around the origin makes Destroyy damage the player.
            // SecondsBossPrefab is exempt.
            if (distance < 1.7f && !name.Contains("SecondsBossPrefab") && destruction)
            {
                Destroyy();
            }
				// With iceDur 3, a freeze that started at time 10 ends on the first LateUpdate
				// after time 13.
				if (freezed && Time.time - startIce > PlayerScript.iceDur) {
					StunedAnim.Stop();
					freezed=false;
					StartCorutines();
				}

				if (stunned && Time.time - startStun > 2) {
					StunedAnim.Stop();
					stunned=false;
					StartCorutines();
				}
				// Movement, the material cycle and the hit flash run only while the enemy lives
				// and is neither frozen nor stunned.
				if(destruction && !freezed && !stunned) {
					Move();
					
					if(mat.Length!=0)
					if(!pausedAnimating)
					{
						// skipFrames counts 0 to 4 and wraps, and the swap happens when it is 4,
						// so every fifth frame. The material index then cycles 0, 1, 2, 3 and back
						// to 0.
						if(skipFrameNumber == skipFrames+1)
						{
							childHead.renderer.material = mat[matCounter++];
							matCounter%=4;
						}
						skipFrames++;
						skipFrames%=skipFrameNumber;

					}
					
					if(!PlayerScript.Gameover && state && !LevelManager.paused)
					{
						// Inside 0.2 s the elapsed time drives AnimateHit. After that, one call
						// with -1 ends the flash.
						if (hiteffect!=0){
							if (Time.time-hiteffect<0.2f)
							{
								AnimateHit(Time.time-hiteffect);
							}else{
								hiteffect=0;
								AnimateHit(-1);
							}
						}
					}
				}
		}

	}

  /// <summary>The speed a running slowdown gives back at its end; 0 while none runs.</summary>
  float speedBeforeStun;
  /// <summary>
  /// Slows the enemy to a halt, then marks it stunned (val 1) or frozen (val 2), and gives back the
  /// earlier speed after another 0.5 s. LateUpdate clears the flag later.
  /// </summary>
  private IEnumerator StuningStop (int val)
	{
		// A slowdown that starts while another one runs keeps the speed from before the first.
		if(speedBeforeStun==0)
			speedBeforeStun=this.Speed;
		float originalSpeed = speedBeforeStun;
		// Each step is 10% of the speed at call time. From 0.5 the step is 0.05, so Speed drops to
		// about 0.05 over 0.1 s waits, taking about one second, and the loop ends when the next
		// step would reach zero.
		float step = this.Speed * 0.1f;
		bool slowing = true;
		while (slowing)
		{
			if (Speed - step > 0)
			{
				Speed -= step;
			}
			else 
			{
				slowing = false;
			}
			yield return new WaitForSeconds(.1f);
		}


			// The stun or freeze clock starts only after the slowdown, so the 2 s stun or iceDur
			// freeze is counted from here.
			if(val==1)
			{
				stunned = true;
				startStun = Time.time;
					
				yield return new WaitForSeconds(0.5f);
				// Restoring speedBeforeStun to 0 lets the next slowdown record a new starting
				// speed.
				Speed = originalSpeed;
				speedBeforeStun = 0;
			}
			if(val==2)
			{
				startIce=Time.time;
				freezed = true;
				yield return new WaitForSeconds(0.5f);
				Speed = originalSpeed;
				speedBeforeStun = 0;
			}
		
	}
	
	/// <summary>
	/// Spawns a copy of the particle prefab at the enemy, emits 150 particles from it, removes it
	/// after one second and clears Splashed.
	/// </summary>
	private IEnumerator ExplosionDmg(){
		particle.transform.position=myTransform.position;
		GameObject g=Instantiate(particle) as GameObject;
		g.particleEmitter.Emit(150);
		yield return new WaitForSeconds(1);
		Destroy(g);
		
		Splashed=false;
		yield return new WaitForSeconds(0.00001f);
	}
	
	/// <summary>
	/// Takes half the player's damage at once, then clears Splashed one second later.
	/// </summary>
	private IEnumerator ExplosionHit(){
		lifePoints-=PlayerScript.getDmg()/2;
		yield return new WaitForSeconds(1);
		
		Splashed=false;
		yield return new WaitForSeconds(0.00001f);
	}
	/// <summary>
	/// Physics hit handler. It runs only while state is true and, for damage, only when the enemy
	/// has been seen and is still alive. The tag of the hitting object chooses the effect.
	/// </summary>
	private void OnCollisionEnter (Collision other)
	{
		GameObject hitObject = other.transform.gameObject;
		
        Debug.Log(hitObject.name);
		bool fullDmg=false;
		if(state)
		{
			if(Colission && destruction)
			{
				if(SoundManager.soundOn)
					HittingSound.audio.Play();
				
				// With the clone power active, damage is scaled by cloneDmg percent: cloneDmg 40
				// gives a factor of 0.4.
				float divider=1f;
				if(PlayerScript.clone){
					divider=PlayerScript.cloneDmg/100f;
					if(hitObject.transform.parent.name=="turet(Clone)")
						fullDmg=true;
				}
				// Closes the guard while this hit is handled. It is reopened below if the enemy
				// survives.
				destruction=false;
				
				
				if(hitObject.tag=="Laser")
				{
					lifePoints-=PlayerScript.iceDmg;
				}
				else if(hitObject.tag=="Player")
				{
					// Random.Range on ints leaves out the upper bound, so roll is between 1 and 99.
					// A critical value of 99 or more always crits, and 0 never does.
					int roll=UnityEngine.Random.Range(1,100);
					if(PlayerScript.GetCritical()>=roll)
					{
						if(myTransform.name.Contains("DoplerPrefab")){
							// the Doppler boss takes no damage here
						}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
						    lifePoints-=startLife/2f;
						}else{
							// A critical hit doubles the damage: with getDmg 10, divider 1 and
							// GetScater 1, it takes 20 life, against 10 for a normal hit.
							lifePoints-=PlayerScript.getDmg()*2*divider*PlayerScript.GetScater();
						}	

						// The prefab is moved first so the text copy appears at the enemy.
						criticaltext.transform.position=myTransform.position;
						Instantiate(criticaltext);
					}else
					{
						if(myTransform.name.Contains("DoplerPrefab")){
							// the Doppler boss takes no damage here
						}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
						    	lifePoints-=startLife/2f;
						}else{
							lifePoints-=PlayerScript.getDmg()*divider*PlayerScript.GetScater();
						}
					}
					
					 // Second independent roll, for stun, with the same 1 to 99 rule, so a hit can
					 // be both critical and stunning.
					 roll=UnityEngine.Random.Range(1,100);
					if(PlayerScript.GetStun()>=roll)
					{
						
						// The named behaviour coroutines are stopped now and resumed through
						// StartCorutines when the stun ends.
						StartCoroutine(StuningStop(1));
						
						stuntxt.transform.position=myTransform.position;
						StunedAnim.Play();
						StopCoroutine("FireWeapon");
						StopCoroutine("Teleporter");
						StopCoroutine("SpawnHelpers");
						StopCoroutine("ChargeFlash");
						Instantiate(stuntxt);
					}
					// Starts the 0.2 s hit flash that LateUpdate plays through AnimateHit.
					hiteffect=Time.time;
					hiteffectshield=false;
				}				
				else if(hitObject.tag=="Ice")
				{
					// Ice does nothing to an enemy that is already frozen, so a freeze neither
					// stacks damage nor extends itself.
					if(!freezed){
						if(myTransform.name.Contains("DoplerPrefab")){
							// the Doppler boss takes no damage here
						}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
						    lifePoints-=startLife/2f;
						}else{
							lifePoints-=PlayerScript.iceDmg;
						}
						
						if(PlayerScript.iceDur/0.5f>0)
						{
							StartCoroutine(StuningStop(2));
							StopCoroutine("FireWeapon");
							StopCoroutine("Teleporter");
						    StopCoroutine("SpawnHelpers");
							StopCoroutine("ChargeFlash");
							StunedAnim.Play();
						}
						
					}
					
				}else if(hitObject.tag=="SuperIce" && !freezed)
				{
					if(myTransform.name.Contains("DoplerPrefab")){
							// the Doppler boss takes no damage here
						}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
						    lifePoints-=startLife/2f;
						}else{
							// Charged ice multiplies the ice damage: iceDmg 4 with chargedBlast 3
							// takes 12 life.
							lifePoints-=PlayerScript.iceDmg*PlayerScript.chargedBlast;
						}
						
						if(PlayerScript.iceDur/0.5f>0)
						{
							StartCoroutine(StuningStop(2));
							StopCoroutine("FireWeapon");
							StopCoroutine("Teleporter");
						    StopCoroutine("SpawnHelpers");
							StopCoroutine("ChargeFlash");
							StunedAnim.Play();
						}
					
				}
				// Same death sequence as in RegularBlast. Main bosses here also set bossKilled and
				// may drop a reward chest.
				if(lifePoints<=0){
					StartCoroutine("fadeTrail");
					myTransform.tag="Untagged";
					pausedAnimating=true;
					myTransform.Translate(0,0,5);
					if(!name.Contains("TenticlePrefab"))
					{
						myTransform.FindChild("FeintStars01").particleSystem.Play();
						childHead.animation.Play("FadeToDeath01");
					}
					else
					{
						pausedAnimating=true;
						Effects.renderer.material=mat[0];
						myTransform.collider.enabled=false;
						myTransform.FindChild("FeintStars01").particleSystem.Play();
						Effects.animation["dirigibleFade3"].speed=1;
						Effects.animation["dirigibleFade3"].normalizedTime=0;
						Effects.animation.Play("dirigibleFade3");
						
						FullHP.animation["dirigibleFade"].speed=1;
						FullHP.animation["dirigibleFade"].normalizedTime=0;
						FullHP.animation.Play("dirigibleFade");
						enemyHealth.GetChild(0).animation["dirigibleFade"].speed=1;
						enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime=0;
						enemyHealth.GetChild(0).animation.Play("dirigibleFade");
						// Octopod process
						if(GameObject.Find("OctopodPrefab(Clone)")!=null)
						{
							Debug.Log(123312);
							
							GameObject.Find("OctopodPrefab(Clone)").SendMessage("removeTenticle");
							myTransform.parent=null;
						}
						
						
					}
					
					destruction=false;
					if(myTransform.name.Contains("aswarmer")){
						LevelManager.inUse = false;
						myTransform.FindChild("aswarmer").renderer.material=originalMat;
						myTransform.FindChild("aswarmer").renderer.enabled=false;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("Copter")){
						StopCoroutine("FireWeapon");
						myTransform.FindChild("assaultBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}
					if(myTransform.name.Contains("Dirig")){
						myTransform.FindChild("aphazer").renderer.material=originalMat;
						myTransform.collider.enabled=false;
						foreach(Renderer objectChildren in myTransform.GetComponentsInChildren<Renderer>())
						{
							objectChildren.enabled=false;
						}
						StopAllCoroutines();
					}
					if(myTransform.name.Contains("NewEnemy")){
						myTransform.FindChild("chargerBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("ProBomber"))  
					{
						LevelManager.inUse2=false;					
						myTransform.FindChild("bomberBot").renderer.material=originalMat;
					}

					if(myTransform.name.Contains("Copter")){
						cann=myTransform.FindChild("Cannon").gameObject;
						if(cann!=null)
						{
							cann.transform.parent=null;
							Destroy(cann,2f);
						}
					}
					
					if(myTransform.name.Contains("Dirigible")){
						if(myTransform.name.Contains("Minion")){
							LevelManager.inUse2 = false;
							myTransform.FindChild("bomberBot").renderer.material=originalMat;
						}
					}
						
					destruction=false;
					expPreff.transform.position=myTransform.position;
					// Dirigible, SecondsBossPrefab and Octopod kills count as a boss kill unless
					// the name contains "Minion".
					if(name.Contains("Diri") || name.Contains("SecondsBossPrefab")  || name.Contains("OctopodPrefab")){
                        if (!name.Contains("Minion"))
                        {
							Debug.Log("chest");
							LevelManager.bossKilled=true;
							int chestNumber=0;
							// Finds the current stage's slot among the rewarded levels. With
							// levels {3,6,9} and Stage 6 the slot is 1; a stage not in the list
							// falls back to slot 0.
							for(int rewardIndex=0;rewardIndex<RewardsManager.levelsWithRewards.Length;rewardIndex++)
							{
								if(RewardsManager.levelsWithRewards[rewardIndex]==LevelManager.Stage)
								{
									chestNumber=rewardIndex;
									break;
								}
							}
							gameObject.tag="Enemy";
							Debug.Log("chest"+chestNumber);
							// The chest drops only when the slot's reward, parsed as an integer,
							// is greater than the equipped value and no object tagged BossEnemy
							// remains.
							if(int.Parse(RewardsManager.setOfRewards[chestNumber])>PlayerScript.equipped && GameObject.FindGameObjectsWithTag("BossEnemy").Length==0){
								// On-screen test for an orthographic camera: with size 5 and
								// aspect 1.6, the enemy must be within 5 vertically and 8
								// horizontally of the centre. Otherwise the chest appears at
								// (2,2). Either way it is placed 10 units toward negative z.
								float halfHeight = Camera.main.orthographicSize;
								if(Mathf.Abs(myTransform.position.y) < halfHeight){
									if(Mathf.Abs (myTransform.position.x) < halfHeight*Camera.main.aspect){  
										Instantiate(chest,myTransform.position+Vector3.back*10,Quaternion.identity);
									}else{
										Instantiate(chest,new Vector3(2,2,0)+Vector3.back*10,Quaternion.identity);
									}
								}else{
									Instantiate(chest,new Vector3(2,2,0)+Vector3.back*10,Quaternion.identity);
									
								}
							}
				
							Camera.main.animation.Play("GameOver 1");
						}
					}
				
					player.SendMessage("AddPoints", pointValue);
					Destroy(Instantiate(expPreff),5);
					if(SoundManager.soundOn)
						ExplosionSound.audio.Play();
					
					Invoke("translotor",1.5f);
					Destroy(gameObject,2);
					Destroy(myTransform.FindChild("hpHolder").GetChild(0).gameObject);
					
					if(addedNumber)
						Manager.numberOfEnemys--;
					
				}else
				{
					destruction=true;	
				}
			}
			if(destruction)
			{
				enemyHealth.localScale=new Vector3(Mathf.Clamp01(lifePoints/startLife),1,1);
				enemyHealth.GetChild(0).transform.renderer.material.mainTextureScale=new Vector2(lifePoints/startLife,1.0f);
				enemyHealth.GetChild(0).transform.renderer.material.mainTextureOffset=new Vector2((1-lifePoints/startLife)/2,1.0f);
			}
		}
	}
	/// <summary>
	/// Particle hit handler with the same damage, stun and freeze rules as OnCollisionEnter, keyed
	/// on the tag of the particle's object.
	/// </summary>
	private void OnParticleCollision(GameObject other)
	{
		bool fullDmg=false;
		if(state)
		{
			if(Colission && destruction)
			{
				if(SoundManager.soundOn)
					HittingSound.audio.Play();
				
				float divider=1f;
				if(PlayerScript.clone){
					divider=PlayerScript.cloneDmg/100f;
					if(other.transform.parent.name=="turet(Clone)")
						fullDmg=true;
				}
				
				destruction=false;

			if(other.tag=="Laser")
			{
				lifePoints-=PlayerScript.iceDmg;
			}
			else if(other.tag=="Player")
			{
				// Both rolls are between 1 and 99, because the upper bound of the integer Range is
				// excluded.
				int roll=UnityEngine.Random.Range(1,100);
				if(PlayerScript.GetCritical()>=roll)
				{
					if(myTransform.name.Contains("DoplerPrefab")){
						// the Doppler boss takes no damage here
					}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
					    lifePoints-=startLife/2f;
					}else{
						lifePoints-=PlayerScript.getDmg()*2*divider*PlayerScript.GetScater();
					}	

					criticaltext.transform.position=myTransform.position;
					Instantiate(criticaltext);
				}else
				{
					if(myTransform.name.Contains("DoplerPrefab")){
						// the Doppler boss takes no damage here
					}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
					    	lifePoints-=startLife/2f;
					}else{
						lifePoints-=PlayerScript.getDmg()*divider*PlayerScript.GetScater();
					}
				}
			
				 roll=UnityEngine.Random.Range(1,100);
				if(PlayerScript.GetStun()>=roll)
				{
					
					StartCoroutine(StuningStop(1));
					stuntxt.transform.position=myTransform.position;
					StunedAnim.Play();

					StopCoroutine("FireWeapon");
					StopCoroutine("Teleporter");
					StopCoroutine("SpawnHelpers");
					StopCoroutine("ChargeFlash");
					Instantiate(stuntxt);
				}
				hiteffect=Time.time;
				hiteffectshield=false;
			}				
			else if(other.tag=="Ice")
			{
				// As with collisions, ice does nothing to an enemy that is already frozen.
				if(!freezed){
					if(myTransform.name.Contains("DoplerPrefab")){
						// the Doppler boss takes no damage here
					}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
					    lifePoints-=startLife/2f;
					}else{
						Debug.Log(444444);
						lifePoints-=PlayerScript.iceDmg;
					}
					
					if(PlayerScript.iceDur/0.5f>0)
					{
						StartCoroutine(StuningStop(2));
						StopCoroutine("FireWeapon");
						StopCoroutine("Teleporter");
					    StopCoroutine("SpawnHelpers");
						StopCoroutine("ChargeFlash");
						StunedAnim.Play();
					}
					
				}
				
			}else if(other.tag=="SuperIce" && !freezed)
			{
				if(myTransform.name.Contains("DoplerPrefab")){
						// the Doppler boss takes no damage here
					}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
					    lifePoints-=startLife/2f;
					}else{
						lifePoints-=PlayerScript.iceDmg*PlayerScript.chargedBlast;
					}
					
					if(PlayerScript.iceDur/0.5f>0)
					{
						StartCoroutine(StuningStop(2));
						StopCoroutine("FireWeapon");
						StopCoroutine("Teleporter");
					    StopCoroutine("SpawnHelpers");
						StopCoroutine("ChargeFlash");
						StunedAnim.Play();
					}
				
			}
				if(lifePoints<=0){
					StartCoroutine("fadeTrail");
					myTransform.tag="Untagged";
					pausedAnimating=true;
					myTransform.Translate(0,0,5);
					if(!name.Contains("TenticlePrefab"))
					{
						myTransform.FindChild("FeintStars01").particleSystem.Play();
						childHead.animation.Play("FadeToDeath01");
					}
					else
					{
						pausedAnimating=true;
						Effects.renderer.material=mat[0];
						myTransform.collider.enabled=false;
						myTransform.FindChild("FeintStars01").particleSystem.Play();
						Effects.animation["dirigibleFade3"].speed=1;
						Effects.animation["dirigibleFade3"].normalizedTime=0;
						Effects.animation.Play("dirigibleFade3");
						
						FullHP.animation["dirigibleFade"].speed=1;
						FullHP.animation["dirigibleFade"].normalizedTime=0;
						FullHP.animation.Play("dirigibleFade");
						enemyHealth.GetChild(0).animation["dirigibleFade"].speed=1;
						enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime=0;
						enemyHealth.GetChild(0).animation.Play("dirigibleFade");
						// Octopod process
						if(GameObject.Find("OctopodPrefab(Clone)")!=null)
						{
							GameObject.Find("OctopodPrefab(Clone)").SendMessage("removeTenticle");
							myTransform.parent=null;
						}
						
						
					}
					
					destruction=false;
					if(myTransform.name.Contains("aswarmer")){
						LevelManager.inUse = false;
						myTransform.FindChild("aswarmer").renderer.material=originalMat;
						myTransform.FindChild("aswarmer").renderer.enabled=false;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("Copter")){
						StopCoroutine("FireWeapon");
						myTransform.FindChild("assaultBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}
					// Dirigible minions only give back inUse2 and their body material. Other
					// dirigibles hide every renderer and stop all coroutines on this component.
					if(myTransform.name.Contains("Dirig")){
						if(!myTransform.name.Contains("Minion")){
							myTransform.FindChild("aphazer").renderer.material=originalMat;
							myTransform.collider.enabled=false;
							foreach(Renderer objectChildren in myTransform.GetComponentsInChildren<Renderer>())
							{
								objectChildren.enabled=false;
							}
							StopAllCoroutines();
						}else{
							LevelManager.inUse2 = false;
                            myTransform.FindChild("bomberBot").renderer.material=originalMat;
						}
					}
					if(myTransform.name.Contains("NewEnemy")){
						myTransform.FindChild("chargerBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("ProBomber"))  
					{
						LevelManager.inUse2=false;					
						myTransform.FindChild("bomberBot").renderer.material=originalMat;
					}
					
					if(myTransform.name.Contains("Copter")){
						cann=myTransform.FindChild("Cannon").gameObject;
						if(cann!=null)
						{
							cann.transform.parent=null;
							Destroy(cann,2f);
						}
					}
					
					if(myTransform.name.Contains("Dirigible")){
						if(myTransform.name.Contains("Minion")){
							LevelManager.inUse2 = false;
	                        myTransform.FindChild("bomberBot").renderer.material=originalMat;
						}
					}
						
					// Unlike the collision path, this death spawns no explosion copy and plays no
					// explosion sound.
					destruction=false;
					
					// Same boss reward rule as for collisions. When a BossEnemy object still
					// exists, its name is logged instead of a chest being dropped.
					if(name.Contains("Diri") || name.Contains("SecondsBossPrefab") || name.Contains("OctopodPrefab")){
						if (!name.Contains("Minion"))
                        {
						Camera.main.animation.Play("GameOver 1");
						Debug.Log("chest");
						LevelManager.bossKilled=true;
	
						int chestNumber=0;
						for(int rewardIndex=0;rewardIndex<RewardsManager.levelsWithRewards.Length;rewardIndex++)
							{
								if(RewardsManager.levelsWithRewards[rewardIndex]==LevelManager.Stage)
								{
									chestNumber=rewardIndex;
									break;
								}
							}
							gameObject.tag="Enemy";
	Debug.Log("chest"+chestNumber+"D"+RewardsManager.setOfRewards[chestNumber]+"DD"+PlayerScript.equipped+"DD");
						if(int.Parse(RewardsManager.setOfRewards[chestNumber])>PlayerScript.equipped)
	{
						if(GameObject.FindGameObjectsWithTag("BossEnemy").Length==0){
							float halfHeight = Camera.main.orthographicSize;
							if(Mathf.Abs(myTransform.position.y) < halfHeight){
                          	  if(Mathf.Abs (myTransform.position.x) < halfHeight*Camera.main.aspect){  
									Instantiate(chest,myTransform.position+Vector3.back*10,Quaternion.identity);
								}else{
									Instantiate(chest,new Vector3(2,2,0)+Vector3.back*10,Quaternion.identity);
								}
							}else{
								Instantiate(chest,new Vector3(2,2,0)+Vector3.back*10,Quaternion.identity);
                          	  
							}
						}else{
							Debug.Log(GameObject.FindGameObjectsWithTag("BossEnemy")[0].name);
						}
					}
                        }
					}
					
						player.SendMessage("AddPoints", pointValue);
						
						Invoke("translotor",1.5f);
						Destroy(gameObject,2);
						Destroy(myTransform.FindChild("hpHolder").GetChild(0).gameObject);
						
						if(addedNumber)
							Manager.numberOfEnemys--;
				}else
				{
					destruction=true;	
				}
			}
			if(destruction)
			{
				enemyHealth.localScale=new Vector3(Mathf.Clamp01(lifePoints/startLife),1,1);
				enemyHealth.GetChild(0).transform.renderer.material.mainTextureScale=new Vector2(lifePoints/startLife,1.0f);
				enemyHealth.GetChild(0).transform.renderer.material.mainTextureOffset=new Vector2((1-lifePoints/startLife)/2,1.0f);
			}
		}
	}
	/// <summary>
	/// Chain hit. It kills any living enemy except the Doppler outright and hands motherships to
	/// their own SuperIceM. Motherships and the Doppler ignore it while the player is mirroring.
	/// </summary>
	public void chainDmg()
	{
		if(myTransform.name.Contains("other") || myTransform.name.Contains("DoplerPrefab")){
			if(PlayerScript.waitImMirroring){
			return;
			}
		}
		if(destruction){
			if(!myTransform.name.Contains("other"))
			{
				if(myTransform.name.Contains("DoplerPrefab"))
				{
					// the Doppler boss takes no damage here
				}else
				{
					// Subtracting lifePoints from itself leaves exactly 0, so the death branch
					// below always runs for these enemies.
					lifePoints-=lifePoints;
				}
			
				if(lifePoints<=0){
					StartCoroutine("fadeTrail");
					myTransform.tag="Untagged";
					pausedAnimating=true;
					myTransform.Translate(0,0,5);
					if(!name.Contains("TenticlePrefab"))
				{
					myTransform.FindChild("FeintStars01").particleSystem.Play();
					childHead.animation.Play("FadeToDeath01");
				}
				else
				{
					Debug.Log(1212);
					pausedAnimating=true;
					Effects.renderer.material=mat[0];
					myTransform.collider.enabled=false;
					myTransform.FindChild("FeintStars01").particleSystem.Play();
					Effects.animation["dirigibleFade3"].speed=1;
					Effects.animation["dirigibleFade3"].normalizedTime=0;
					Effects.animation.Play("dirigibleFade3");
					
					FullHP.animation["dirigibleFade"].speed=1;
					FullHP.animation["dirigibleFade"].normalizedTime=0;
					FullHP.animation.Play("dirigibleFade");
					enemyHealth.GetChild(0).animation["dirigibleFade"].speed=1;
					enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime=0;
					enemyHealth.GetChild(0).animation.Play("dirigibleFade");
					// Octopod process
					if(GameObject.Find("OctopodPrefab(Clone)")!=null)
					{
						
						GameObject.Find("OctopodPrefab(Clone)").SendMessage("removeTenticle");
						myTransform.parent=null;
					}
					
					
				}
					destruction=false;
					if(myTransform.name.Contains("aswarmer")){
						LevelManager.inUse = false;
						myTransform.FindChild("aswarmer").renderer.material=originalMat;
						myTransform.FindChild("aswarmer").renderer.enabled=false;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("Copter")){
						StopCoroutine("FireWeapon");
						myTransform.FindChild("assaultBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}
					// Dirigible minions only give back inUse2 and their body material. Other
					// dirigibles hide all their renderers.
					if(myTransform.name.Contains("Dirig")){
						if(!myTransform.name.Contains("Minion")){
							myTransform.FindChild("aphazer").renderer.material=originalMat;
							myTransform.collider.enabled=false;
							foreach(Renderer objectChildren in myTransform.GetComponentsInChildren<Renderer>())
							{
								objectChildren.enabled=false;
							}
						}else{
							LevelManager.inUse2 = false;
                            myTransform.FindChild("bomberBot").renderer.material=originalMat;
						}
					}
					if(myTransform.name.Contains("NewEnemy")){
						myTransform.FindChild("chargerBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("ProBomber"))  
					{
						LevelManager.inUse2=false;					
						myTransform.FindChild("bomberBot").renderer.material=originalMat;
					}

					if(myTransform.name.Contains("Copter")){
						cann=myTransform.FindChild("Cannon").gameObject;
						if(cann!=null)
						{
							cann.transform.parent=null;
							Destroy(cann,2f);
						}
					}
					
					if(myTransform.name.Contains("Dirigible")){
						if(myTransform.name.Contains("Minion")){
							LevelManager.inUse2 = false;
	                        myTransform.FindChild("bomberBot").renderer.material=originalMat;
						}
					}
						
					destruction=false;
					expPreff.transform.position=myTransform.position;
					player.SendMessage("AddPoints", pointValue);
					Destroy(Instantiate(expPreff),5);
					if(SoundManager.soundOn)
						ExplosionSound.audio.Play();
					
						Invoke("translotor",1.5f);
						Destroy(gameObject,2);
						Destroy(myTransform.FindChild("hpHolder").GetChild(0).gameObject);
						
						if(addedNumber)
							Manager.numberOfEnemys--;
				}else
				{
					destruction=true;	
				}
				
				if(destruction)
				{
					enemyHealth.localScale=new Vector3(Mathf.Clamp01(lifePoints/startLife),1,1);
					enemyHealth.GetChild(0).transform.renderer.material.mainTextureScale=new Vector2(lifePoints/startLife,1.0f);
					enemyHealth.GetChild(0).transform.renderer.material.mainTextureOffset=new Vector2((1-lifePoints/startLife)/2,1.0f);
				}
			}else
			{
				if(PlayerScript.waitImMirroring){
					return;
				}
				// Mothership names pick the matching script by whether they contain "Hard".
				if(!myTransform.name.Contains("Hard")){
					myTransform.GetComponent<MothershipScript>().SuperIceM();
				}
                else
                {
                    myTransform.GetComponent<MothershipScriptHard>().SuperIceM();
                }
				if(destruction)
				{
						enemyHealth.localScale=new Vector3(Mathf.Clamp01(lifePoints/startLife),1,1);
						enemyHealth.GetChild(0).transform.renderer.material.mainTextureScale=new Vector2(lifePoints/startLife,1.0f);
						enemyHealth.GetChild(0).transform.renderer.material.mainTextureOffset=new Vector2((1-lifePoints/startLife)/2,1.0f);
				}
			}
		}
	}
	/// <summary>
	/// Charged ice blast. It ignores enemies whose collider is off, which includes dead ones, since
	/// most death paths disable it. It always freezes a surviving enemy, without the iceDur check
	/// used elsewhere.
	/// </summary>
	public void SuperIce()
	{
		if(myTransform.collider.enabled){
			if(myTransform.name.Contains("other") || myTransform.name.Contains("DoplerPrefab")){
				if(PlayerScript.waitImMirroring){
					return;
				}
			}
			if(destruction){
				if(!myTransform.name.Contains("other"))
				{
					// A SecondsBossPrefab also falls into the last branch below, so it takes the
					// charged ice damage twice: with 12 per hit, it loses 24.
					if(myTransform.name.Contains("SecondsBossPrefab") && myTransform.collider.enabled)
					{
						lifePoints-=PlayerScript.iceDmg*PlayerScript.chargedBlast;
					}
					if(myTransform.name.Contains("DoplerPrefab"))
					{
						// the Doppler boss takes no damage here
					}else if(myTransform.name.Contains("NewEnemyPrefabHard")){
					    // NewEnemyPrefabHard loses all its life from one charged blast.
					    lifePoints-=lifePoints;
					}else
					{
						lifePoints-=PlayerScript.iceDmg*PlayerScript.chargedBlast;
					}
					
						// Besides the usual behaviour coroutines, MotherShipStuff is also stopped
						// here.
						StartCoroutine(StuningStop(2));
					
            		StunedAnim.Play();
					StopCoroutine("MotherShipStuff");
					StopCoroutine("FireWeapon");
					StopCoroutine("Teleporter");
					StopCoroutine("SpawnHelpers");
					StopCoroutine("ChargeFlash");
					// Death sequence with the boss reward check, the same as for particle hits,
					// also without an explosion copy.
					if(lifePoints<=0){
						StartCoroutine("fadeTrail");
						
						myTransform.tag="Untagged";
						pausedAnimating=true;
						myTransform.Translate(0,0,5);
						if(!name.Contains("TenticlePrefab"))
						{
							myTransform.FindChild("FeintStars01").particleSystem.Play();
							childHead.animation.Play("FadeToDeath01");
						}
						else
						{
							pausedAnimating=true;
							myTransform.collider.enabled=false;
							Effects.renderer.material=mat[0];
							myTransform.FindChild("FeintStars01").particleSystem.Play();
							Effects.animation["dirigibleFade3"].speed=1;
							Effects.animation["dirigibleFade3"].normalizedTime=0;
							Effects.animation.Play("dirigibleFade3");
							
							FullHP.animation["dirigibleFade"].speed=1;
							FullHP.animation["dirigibleFade"].normalizedTime=0;
							FullHP.animation.Play("dirigibleFade");
							enemyHealth.GetChild(0).animation["dirigibleFade"].speed=1;
							enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime=0;
							enemyHealth.GetChild(0).animation.Play("dirigibleFade");
							
							// Octopod process
							if(GameObject.Find("OctopodPrefab(Clone)")!=null)
							{
								GameObject.Find("OctopodPrefab(Clone)").SendMessage("removeTenticle");
								myTransform.parent=null;
							}
							
							
						}
						destruction=false;
						if(myTransform.name.Contains("aswarmer")){
							LevelManager.inUse = false;
						myTransform.FindChild("aswarmer").renderer.material=originalMat;
						myTransform.FindChild("aswarmer").renderer.enabled=false;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("Copter")){
						StopCoroutine("FireWeapon");
						myTransform.FindChild("assaultBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}
					if(myTransform.name.Contains("Dirig")){
						if(!myTransform.name.Contains("Minion")){
							myTransform.FindChild("aphazer").renderer.material=originalMat;
							myTransform.collider.enabled=false;
							foreach(Renderer objectChildren in myTransform.GetComponentsInChildren<Renderer>())
							{
								objectChildren.enabled=false;
							}
							StopAllCoroutines();
						}else{
							LevelManager.inUse2 = false;
							myTransform.FindChild("bomberBot").renderer.material=originalMat;
						}
					}
					if(myTransform.name.Contains("NewEnemy")){
						myTransform.FindChild("chargerBot").renderer.material=originalMat;
						myTransform.collider.enabled=false;
					}
					
					if(myTransform.name.Contains("ProBomber"))  
					{
						LevelManager.inUse2=false;					
						myTransform.FindChild("bomberBot").renderer.material=originalMat;
					}
					if(myTransform.name.Contains("Copter")){
						cann=myTransform.FindChild("Cannon").gameObject;
						if(cann!=null)
						{
							cann.transform.parent=null;
							Destroy(cann,2f);
						}
					}
					
					if(myTransform.name.Contains("Dirigible")){
						if(myTransform.name.Contains("Minion")){
							LevelManager.inUse2 = false;
	                        myTransform.FindChild("bomberBot").renderer.material=originalMat;
						}
					}
						
						destruction=false;
						
						
						if(name.Contains("Diri") || name.Contains("SecondsBossPrefab") || name.Contains("OctopodPrefab")){
							if (!name.Contains("Minion"))
                        {
							Camera.main.animation.Play("GameOver 1");
							
								Debug.Log("chest");
								LevelManager.bossKilled=true;
	
						int chestNumber=0;
						for(int rewardIndex=0;rewardIndex<RewardsManager.levelsWithRewards.Length;rewardIndex++)
							{
								if(RewardsManager.levelsWithRewards[rewardIndex]==LevelManager.Stage)
								{
									chestNumber=rewardIndex;
									break;
								}
							}
							gameObject.tag="Enemy";
	Debug.Log("chest"+chestNumber+"D"+RewardsManager.setOfRewards[chestNumber]+"DD"+PlayerScript.equipped+"DD");
						if(int.Parse(RewardsManager.setOfRewards[chestNumber])>PlayerScript.equipped)
						{
							if(GameObject.FindGameObjectsWithTag("BossEnemy").Length==0){
								float halfHeight = Camera.main.orthographicSize;
								if(Mathf.Abs(myTransform.position.y) < halfHeight){
									if(Mathf.Abs (myTransform.position.x) < halfHeight*Camera.main.aspect){  
										Instantiate(chest,myTransform.position+Vector3.back*10,Quaternion.identity);
									}else{
										Instantiate(chest,new Vector3(2,2,0)+Vector3.back*10,Quaternion.identity);
									}
								}else{
									Instantiate(chest,new Vector3(2,2,0)+Vector3.back*10,Quaternion.identity);
									
								}
							}else{
								Debug.Log(GameObject.FindGameObjectsWithTag("BossEnemy")[0].name);
							}
						}
                        }
                        }
						player.SendMessage("AddPoints", pointValue);
						
						Invoke("translotor",1.5f);
						Destroy(gameObject,2);
						Destroy(myTransform.FindChild("hpHolder").GetChild(0).gameObject);
						
						
						if(addedNumber)
							Manager.numberOfEnemys--;
					}else
					{
						destruction=true;	
					}
					
					if(destruction)
					{
						enemyHealth.localScale=new Vector3(Mathf.Clamp01(lifePoints/startLife),1,1);
						enemyHealth.GetChild(0).transform.renderer.material.mainTextureScale=new Vector2(lifePoints/startLife,1.0f);
						enemyHealth.GetChild(0).transform.renderer.material.mainTextureOffset=new Vector2((1-lifePoints/startLife)/2,1.0f);
					}
				}else
				{
					if(PlayerScript.waitImMirroring){
						return;
					}
					if(!myTransform.name.Contains("Hard")){
						myTransform.GetComponent<MothershipScript>().SuperIceM();
					}
                    else
                    {
                        myTransform.GetComponent<MothershipScriptHard>().SuperIceM();
                    }
					if(destruction)
					{
							enemyHealth.localScale=new Vector3(Mathf.Clamp01(lifePoints/startLife),1,1);
							enemyHealth.GetChild(0).transform.renderer.material.mainTextureScale=new Vector2(lifePoints/startLife,1.0f);
							enemyHealth.GetChild(0).transform.renderer.material.mainTextureOffset=new Vector2((1-lifePoints/startLife)/2,1.0f);
					}
				}
			}
		}

	}
	/// <summary>
	/// Removes an enemy that reached the centre and damages the player with hitDmg. It is called
	/// from LateUpdate only while destruction is true.
	/// </summary>
	protected void Destroyy()
	{
		StartCoroutine("fadeTrail");
		// For ProBomber names, only the trail fade runs here. destruction stays true, so
		// LateUpdate calls this again each frame the bomber stays inside the radius.
		if(!myTransform.name.Contains("ProBomber")) {
		
			// A mothership image copy lowers its parent's imageNumber count on the way out.
			if(myTransform.name.Contains("Mother"))
	     	{
	           if(myTransform.name.Contains("Hard"))
				{
					if(myTransform.GetComponent<MothershipScriptHard>().isImage)
						myTransform.GetComponent<MothershipScriptHard>().parent.imageNumber--;
				}else{
					if(myTransform.GetComponent<MothershipScript>().isImage)
						myTransform.GetComponent<MothershipScript>().parent.imageNumber--;
				}
			}
			if(!name.Contains("TenticlePrefab"))
			{
				myTransform.FindChild("FeintStars01").particleSystem.Play();
				childHead.animation.Play("FadeToDeath01");
			}
			else
			{
				pausedAnimating=true;
				myTransform.collider.enabled=false;
				Effects.renderer.material=mat[0];
				myTransform.FindChild("FeintStars01").particleSystem.Play();
				Effects.animation["dirigibleFade3"].speed=1;
				Effects.animation["dirigibleFade3"].normalizedTime=0;
				Effects.animation.Play("dirigibleFade3");
				
				FullHP.animation["dirigibleFade"].speed=1;
				FullHP.animation["dirigibleFade"].normalizedTime=0;
				FullHP.animation.Play("dirigibleFade");
				enemyHealth.GetChild(0).animation["dirigibleFade"].speed=1;
				enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime=0;
				enemyHealth.GetChild(0).animation.Play("dirigibleFade");
				// Octopod process
				if(GameObject.Find("OctopodPrefab(Clone)")!=null)
				{
					Debug.Log(123312);
					
					GameObject.Find("OctopodPrefab(Clone)").SendMessage("removeTenticle");
					myTransform.parent=null;
				}
				
				
			}
			if(myTransform.name.Contains("aswarmer"))
			{
					LevelManager.inUse = false;
				myTransform.FindChild("aswarmer").renderer.material=originalMat;
				myTransform.collider.enabled=false;
			}
			if(myTransform.name.Contains("Copter"))
			{
				myTransform.FindChild("assaultBot").renderer.material=originalMat;
				myTransform.collider.enabled=false;
			}
			if(myTransform.name.Contains("NewEnemy"))
			{
				myTransform.collider.enabled=false;
			}
	
			// The one-time part: clear the guard, uncount the enemy, play the sound, hurt the
			// player, then remove the bar after 1 s and the enemy after 2 s.
			if(destruction)
			{
				destruction=false;
				if(addedNumber)
				Manager.numberOfEnemys-=1;
				if(SoundManager.soundOn)
					ExplosionSound.audio.Play();
				player.transform.SendMessage("Hit", hitDmg);
				Destroy(myTransform.FindChild("hpHolder").GetChild(0).gameObject,1);
				Destroy(myTransform.gameObject,2);
				Invoke("translotor",1.5f);
			}
		}
	}
	/// <summary>
	/// Moves the dying enemy 50 units along its local negative z. Together with the +5 applied at
	/// death, that is 45 units overall.
	/// </summary>
	private void translotor()
	{
		myTransform.Translate(0,0,-50);
	}

	/// <summary>
	/// Waits a frame, then, if a trail exists, waits 0.3 s and lowers its _TintColor alpha by 0.02
	/// each frame until it reaches zero. From alpha 1 this takes 50 frames.
	/// </summary>
	private IEnumerator fadeTrail(){
		yield return null;
		if(trail!=null){
		yield return new WaitForSeconds(0.3f);
		Color c =trail.renderer.material.GetColor("_TintColor");
			while(c.a>0){
				c.a-=0.02f;
				trail.renderer.material.SetColor("_TintColor",c);
				
				yield return new WaitForEndOfFrame();
			}
		}
	}
}
