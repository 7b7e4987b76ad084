/*
 * Drives an enemy bomber that spawns at a random point away from the centre, turns so its local up
 * axis points away from the origin, and crawls toward the origin. Move stops crawling once the
 * shared distance value drops to 2 or below. It then starts a looping coroutine that cycles four
 * fire materials and hurts the player twice per cycle. ChildCollision applies player weapon damage
 * and uses the destruction flag as a re-entry guard. Both ChildCollision and DestroyBomber clear
 * LevelManager.inUse2 and lower the enemy count when the bomber is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProBomberHard : EnemyScript {
  float angle;
  
  public GameObject drillingPrefab;

  /// <summary>
  /// Tints a copy from HitMaterial with a grey level that falls as val rises. Unshielded hits use d
  /// = 5 - 20*val, so val 0 gives 5 and val 0.25 gives 0; shielded hits use the gentler 2 - 5*val.
  /// A val of -1 restores the original shared material instead.
  /// </summary>
  public override void AnimateHit(float val)
  {
    Material m = HitMaterial(originalMat);
    if (val != -1){
      if(!hiteffectshield){
        float d = 5.0f-20.0f*val;
        m.SetColor("_Color", new Color(d,d,d,1));
      }else{
        float d = 2.0f-5.0f*val;
        m.SetColor("_Color", new Color(d,d,d,1));
      }
      Effects.renderer.material = m;
    } else{
      Effects.renderer.material = originalMat;
    }
  }

  public override void StartCorutines()
  {
  
  }
  
	protected override void SetVariables() {
    // Spawn position: x is 11 to 16, negated on 5 of 10 rolls (Random.Range(0,10) yields 0 to 9),
    // and y is -11 to 11.
    float x = Random.Range(11f, 16f);
    if(Random.Range(0,10)>4) x = -x;
    float y =Random.Range(-11f, 11f);
    myTransform.position = new Vector3(x,y,0);
    pointValue = Random.Range(15, 20);
    WeaponDmg = 0;
    drillingTime = 0;
    lifePoints = 150+(LevelManager.Stage-1)/5*80;
    hitDmg = 10+LevelManager.Stage/30f;
    drillDmg = 1+LevelManager.Stage/20f;
    // Speed = 0.6 + Stage/50, so stage 100 gives 2.6; the clamp caps it at 5 from stage 220 on.
    Speed = .6f+LevelManager.Stage/50f;
    Speed = Mathf.Clamp(Speed,0f,5f);
    // The atan2 angle is brought into 0..360 and then shifted by -90 with wrap-around: a bomber at
    // (12, 0) gets 270, one at (-12, 0) gets 90. The resulting z rotation leaves the model's local
    // up axis pointing away from the origin.
    angle = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
    if (angle < 0)
      angle = 360 + angle;
    
    if(angle>=90)angle = angle-90;
    else angle = 270+angle;
    
    
    // A max step of 360 degrees lets RotateTowards reach the target in one call, so this sets the
    // rotation immediately.
    myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0f,0f,angle), 360);

    Effects = myTransform.FindChild("bomberBot");
    // startLife and originalMat are captured after the stats and the child lookup, so later hit
    // effects can restore them.
    startLife = lifePoints;
    originalMat = Effects.renderer.sharedMaterial;
    textPos = Vector3.up*1;
  }
  public Material[] fireMat; 
  float drillDmg;
  /// <summary>
  /// Guards against starting AnimateHitting more than once.
  /// </summary>
  bool drilling;
  
  /// <summary>
  /// Endless loop of four fire frames with 6 end-of-frame waits each, so one cycle lasts 24 frames.
  /// ReduceHP is queued at the second and before the fourth frame, giving two player hits per
  /// cycle; fireMat needs at least four entries.
  /// </summary>
  IEnumerator AnimateHitting() {
    pausedAnimating = true;
    while(true) {

      Effects.renderer.material = fireMat[0];
      for(int i=0;i<6;i++){
        yield return new WaitForEndOfFrame();
      }

      Effects.renderer.material = fireMat[1];
      Invoke ("ReduceHP", 0.01f);
      for(int i=0;i<6;i++){
        yield return new WaitForEndOfFrame();
      }

      Effects.renderer.material = fireMat[2];
      for(int i=0;i<6;i++){
        yield return new WaitForEndOfFrame();
      }
      Invoke ("ReduceHP", 0.01f);
      Effects.renderer.material = fireMat[3];
      for(int i=0;i<6;i++){
        yield return new WaitForEndOfFrame();
      }
    }
  }
  
  
  void ReduceHP() {
  	// Damage stops once the bomber's life is gone, even if a queued Invoke is still pending.
  	if(lifePoints>0)player.transform.SendMessage("Hit", drillDmg);
  }
  
  /// <summary>
  /// Zero until drilling begins; once it holds Time.time, Move no longer moves the bomber while
  /// Colission is true.
  /// </summary>
  float drillingTime;
  public override void Move () {
    if(!LevelManager.paused) {
      // Spins the grandchild of Effects at 300 degrees per second about its local Y.
      Effects.GetChild(0).GetChild(0).Rotate(0, 300*Time.deltaTime, 0);
      if(Colission) {
        // A distance of zero is skipped, so the bomber neither moves nor starts drilling on that
        // frame.
        if(distance != 0 && drillingTime == 0) {
          if(distance>2) {
            myTransform.position = Vector3.MoveTowards (myTransform.position,Vector3.zero,Speed*Time.deltaTime);
          }
          else {
            drillingTime = Time.time;
            if(!drilling) {
              drilling = true;
              StartCoroutine("AnimateHitting");
            }
          }
        }
      }else{
        // Without Colission the bomber keeps heading for the origin and never stops to drill.
        myTransform.position = Vector3.MoveTowards (myTransform.position,Vector3.zero,Speed*Time.deltaTime);
      }
    }
  }

  void StopParticle() {
    myTransform.FindChild("ParticleSystem1").transform.transform.particleSystem.Stop();
  }
  
  
  
  /// <summary>
  /// Hides bomberBot and its two nested renderers on every call. The sound, explosion, player hit
  /// and removal run only while destruction is still true, and the flag is then cleared, so a
  /// second call only repeats the hiding.
  /// </summary>
  public void DestroyBomber() {
    
    
    myTransform.FindChild("bomberBot").renderer.material = originalMat;
    myTransform.FindChild("bomberBot").GetChild(0).renderer.material = originalMat;
    myTransform.FindChild("bomberBot").renderer.enabled = false;
    myTransform.FindChild("bomberBot").GetChild(0).renderer.enabled = false;
    myTransform.FindChild("bomberBot").GetChild(0).GetChild(0).renderer.enabled = false;

  
    if (destruction){
      if (SoundManager.soundOn)
        ExplosionSound.audio.Play();
      destruction=false;
      if (addedNumber)
        Manager.numberOfEnemys -=1;
      
      expPreff.transform.position =  myTransform.position;
      // The explosion copy is destroyed after 5 seconds, the bomber after 2.
      Destroy(Instantiate(expPreff),5);  
      player.transform.SendMessage("Hit", hitDmg);
      Destroy(myTransform.FindChild("hpHolder").GetChild(0).gameObject);
      Destroy(myTransform.gameObject, 2);
      LevelManager.inUse2 = false;
    }
  }
  
    /// <summary>
    /// who[0] names the child that was hit and who[1] the damage source. destruction is cleared
    /// while a hit is processed and set back to true only if the bomber survives, so once it dies,
    /// further hits are ignored.
    /// </summary>
    void ChildCollision(string[] who){
    hiteffect = Time.time;
    
    if(who[0] == "Driller") {
      hiteffectshield = false;
      if (destruction){
        destruction=false;
        // With a clone active, damage is scaled by cloneDmg percent; for example, 50 gives a
        // factor of 0.5.
        float cloneFactor = 1f;
        if(PlayerScript.clone)
          cloneFactor = PlayerScript.cloneDmg/100f;
          destruction=false;
          if (who[1] == "Player"){
            // Random.Range(1,100) gives 1 to 99, so a critical value of 25 doubles damage on 25 of
            // 99 rolls; the stun roll below works the same way.
            int crit = Random.Range(1,100);
            if(PlayerScript.GetCritical() >= crit) {
            	lifePoints -= PlayerScript.getDmg()*2*cloneFactor*PlayerScript.GetScater();
              criticaltext.transform.position = myTransform.position;
              Instantiate(criticaltext);              
            }else {
            	lifePoints -= (PlayerScript.getDmg()*cloneFactor*PlayerScript.GetScater());
            }
            crit = Random.Range(1,100);
            if(PlayerScript.GetStun() >=crit){
            	stunned = true;
            	startStun = Time.time;
              stuntxt.transform.position = myTransform.position;
              Instantiate(stuntxt);  
            }
          }else if ((who[1] == "Ice")&&(!freezed)){
            lifePoints -= PlayerScript.iceDmg;
            // iceDur/0.5 is positive exactly when iceDur is positive.
            if((PlayerScript.iceDur/0.5f)>0)
              freezed = true;
          startIce = Time.time;
          }
          
          // On death the money pickup receives pointValue, the player is awarded the same points,
          // and the enemy counter drops only if this bomber was counted.
          if(lifePoints<=0f){
            expPreff.transform.position =  myTransform.position;
            GameObject o = (GameObject)Instantiate(Moneyy,transform.position,Quaternion.identity);
            o.SendMessage("TheStart", pointValue);
            Destroy(o,2);
            
            Destroy(Instantiate(expPreff),5);
            Destroy(gameObject);
            LevelManager.inUse2 = false;
            player.SendMessage("AddPoints", pointValue);
            if (addedNumber)
              Manager.numberOfEnemys -=1;
          }else{
            destruction = true;
          }
      }
    }else {
      // Hits on any other child count as shielded, and each source deals a third of its damage.
      if (destruction){
        destruction=false;
        if (who[1] == "Player"){
          hiteffectshield = true;
          lifePoints -= PlayerScript.getDmg()/3;
          if(PlayerScript.splashDmg){
            Splashed = true;
            StartCoroutine("ExplosionDmg");
          }
        }else if((who[1] == "Fire")){
          // Fire and Ice add damage only when a burn or chill timer has already started, and each
          // hit refreshes that timer.
          if(startBurn!=0){
            lifePoints -= PlayerScript.fireDmg/3;
            startBurn = Time.time;
          }
        }else if((who[1] == "Ice")){
          if(startIce!=0){
            lifePoints -= PlayerScript.iceDmg/3;
            startIce = Time.time;
          }
        }else if((who[1] == "SuperIce")){
          if(!freezed){
            lifePoints -= PlayerScript.iceDmg*PlayerScript.chargedBlast/3;
            if((PlayerScript.iceDur/0.5f)>0)
              freezed = true;
          startIce = Time.time;
          }
        }else if((who[1] == "Scramble")){
          // Scramble and Explosive apply only once, guarded by scrambled and Splashed.
          if(!scrambled){
            scrambled = true;
            lifePoints -= PlayerScript.ScrambleDmg/3;
          }
		}else if(who[1] == "Explosive" && !Splashed) {
          Splashed = true;
          StartCoroutine("ExplosionHit");  
        }
        if(lifePoints<=0f){
          expPreff.transform.position =  myTransform.position;
            GameObject o = (GameObject)Instantiate(Moneyy,transform.position,Quaternion.identity);
            o.SendMessage("TheStart", pointValue);
            Destroy(o,2);
          Destroy(Instantiate(expPreff),5);
          Destroy(gameObject);
          LevelManager.inUse2 = false;
          player.SendMessage("AddPoints", pointValue);
          if (addedNumber)
            Manager.numberOfEnemys -=1;
        }else{
          destruction = true;
        }
      }
    }
  }
  
}
