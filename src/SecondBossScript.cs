/*
 * Runs a boss that fades in, waits 4 seconds, then crosses the screen in straight passes with its
 * colliders off, dropping minions along the way. After each set of passes, Move starts Hurl, which
 * brings the boss to the centre with its colliders on and loops Bite against the player. runAway
 * watches for the loss of a quarter of startLife and sends the boss back to its passes. Each cycle
 * runs one more pass than the previous one, because actionRepeatCount grows every time Hurl
 * starts. Separate helpers read cubic Bezier segments from a path object and measure their length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SecondBossScript : EnemyScript {
  public GameObject minion;
  int currentPoint = -1;
  float OneMinus;
  /// <summary>
  /// Passes per cycle; starts at 2 and increases by one each time Hurl starts.
  /// </summary>
  int actionRepeatCount = 2;
  public float angle;
  public bool chargerL;
  Transform StartP;
  Transform ControlP;
  Transform ControlP2;
  Transform EndP;
  float StartX;
  float StartY;
  float ControlX;
  float ControlY;
  float ControlX2;
  float ControlY2;
  float EndX;
  float EndY;
  float CurveX;
  float CurveY;
  float BezierDistance;
  float BezierTime;
  bool onPath = false;
  
  
  public Material[] mat1;
  public Material[] mat2;
	public Material[] biteMat2; 
  int index;
  int actionRepeatCurrent;
  bool readyToStart;
  bool dontMove;
  /// <summary>
  /// (0, 0, 723) serves as the "no goal" marker; Move compares Goal against it to choose between
  /// travelling and picking the next action.
  /// </summary>
  public Vector3 Goal = Vector3.back*-723f;

  /// <summary>
  /// Uses the tint rule d = 5 - 20*val, so val 0.25 turns the model black, and -1 restores the
  /// original material.
  /// </summary>
  public override void AnimateHit(float val)
  {
    Material m = HitMaterial(originalMat);
    if (val != -1f){
      float d = 5.0f-20.0f*val;
      m.SetColor("_Color", new Color(d,d,d,1));
      myTransform.FindChild("aphazer").renderer.material = m;
      
    } else{
      myTransform.FindChild("aphazer").renderer.material = originalMat;
    }
  }
  public override void StartCorutines()
  {
  
  }

	protected override void SetVariables() {
    // Colliders stay off during the entrance fade; READI releases Move after 4 seconds.
    collider.enabled = false;
    
    myTransform.localScale = Vector3.one*2.5f;
    // index is the appearance slot whose level equals the current stage. If none matches, it keeps
    // its previous value, which is 0 on a fresh instance, and every stat array below is read at
    // that index.
    for(int i = 0; i<EnemyStats.hammerFishNumberOfAppearances;i++) {
    	if(LevelManager.Stage == EnemyStats.hammerFishAppearsOnLevel[i]) {
        index = i;
        break;
      }
    }
    skipFrameNumber = 5;
    // A boss placed by SettPath already has chargerL set and keeps its position.
    if(!chargerL) {
      float x = Random.Range(9f, 20f);
      if(Random.Range(0,10)>4) x = -x;
      float y =Random.Range(-15f, 15f);
      myTransform.position = new Vector3(x,y,0);
    }
    
    originalMat =myTransform.FindChild("aphazer").renderer.sharedMaterial;
    lifePoints = EnemyStats.hammerFishStartLife[index];
    hitDmg = EnemyStats.hammerFishDamage[index];
    startLife = lifePoints;
    WeaponDmg = 0;
    pointValue = Random.Range(10, 13);
    Colission = true;
    Speed = EnemyStats.hammerFishSpeed[index];
     textPos = Vector3.up*1-Vector3.forward;
    angle = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
    if (angle < 0)
      angle = 360 + angle;
    
    if(angle>=90)angle = angle-90;
    else angle = 270+angle;
    
    
    // Same angle mapping as in SetVariables elsewhere, but the rotation uses angle - 90, a further
    // quarter turn.
    myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0,0,angle-90), 360);

    Effects = myTransform.FindChild("aphazer");
    Effects.collider.enabled = false;


    FullHP.animation["dirigibleFade"].speed = 1.0f;
    FullHP.animation["dirigibleFade"].normalizedTime = 0;
    FullHP.animation.Play("dirigibleFade");
    enemyHealth.GetChild(0).animation["dirigibleFade"].speed = 1.0f;
    enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 0;
    enemyHealth.GetChild(0).animation.Play("dirigibleFade");
    Invoke ("READI", 4f);
  }
	
    
  void READI() {
    readyToStart = true;
  }
  public override void Move (){
    // Nothing happens until READI fires, and Move is frozen by dontMove during Hurl.
    if (readyToStart &&!dontMove){
      
      if(Goal != (Vector3.back*-723f)) {
        // Bosses set on a path by SettPath have onPath set, which keeps this straight-line travel
        // from running.
        if(!onPath) {
          myTransform.position = Vector3.MoveTowards(myTransform.position, Goal, Speed*Time.deltaTime);
          // Exact equality works because MoveTowards lands on the target once it is within one
          // step. Reaching the goal stops minion spawning and resets Goal, so the next frame picks
          // a new action.
          if(myTransform.position == Goal) {
            Debug.Log("End"+ Goal);
            StopCoroutine("SpawnMinions");
            Goal = (Vector3.back*-723f); 
          }
        }
      }else{
        if(actionRepeatCount != actionRepeatCurrent) {
          actionRepeatCurrent++;
          Vector3 vec;
          int roll = Random.Range(0, 10);
          // Half the passes are horizontal: they start at x = ±10 and y = ±2.2..4.2, and the goal
          // is the mirrored x. The others are vertical, with y = ±10 and x = ±2.5..5.
          if(roll<5) {
            float locationX = ((Random.Range(0,10)<5?1:-1)*10);
            float locationY = ((Random.Range(0,10)<5?1:-1)*Random.Range(2.2f, 4.2f));
            vec = new Vector3(locationX, locationY, 0);
            myTransform.position = vec;
            myTransform.eulerAngles = new Vector3(0,0,locationX<0?180:0);
            Goal = new Vector3(-locationX, locationY, 0);
            StartCoroutine("SpawnMinions");
            Debug.Log("st"+ Goal);
            Debug.Log("st"+ Goal);
            
          	collider.enabled = false;
            Effects.collider.enabled = false;
            
            
            // Passes use the mat1 frames; mat must hold at least four entries.
            mat[0] =mat1[0];
            mat[1] =mat1[1];
            mat[2] =mat1[2];
            mat[3] =mat1[3];
          }else {
            
            float locationY = ((Random.Range(0,10)<5?1:-1)*10);
            float locationX = ((Random.Range(0,10)<5?1:-1)*Random.Range(2.5f, 5f));
            vec = new Vector3(locationX, locationY, 0);
            myTransform.position = vec;
            myTransform.eulerAngles = new Vector3(0,0,locationY<0?270:90);
            Goal = new Vector3(locationX, -locationY, 0);
            StartCoroutine("SpawnMinions");
            Debug.Log("st"+ Goal);
            collider.enabled = false;
            Effects.collider.enabled = false;
            mat[0] =mat1[0];
            mat[1] =mat1[1];
            mat[2] =mat1[2];
            mat[3] =mat1[3];
          }
          
          
        }else{
          actionRepeatCount++;
          actionRepeatCurrent = 0;
          StartCoroutine("Hurl");
          // StartCoroutine runs Hurl up to its first yield immediately, so Hurl disables the
          // colliders first and these lines then switch them on for the attack.
          collider.enabled = true;
          Effects.collider.enabled = true;
          mat[0] =mat2[0];
          mat[1] =mat2[1];
          mat[2] =mat2[2];
          mat[3] =mat2[3];
          
        }
      }
    }
  }
  
  /// <summary>
  /// Records life at the moment Hurl starts it and waits until a quarter of startLife is lost since
  /// then, e.g. 250 of a 1000 start life. If the boss is still alive, it fades the health display
  /// out, stops Hurl and Bite, returns to mat1 and releases Move.
  /// </summary>
  IEnumerator runAway() {
    float lifeVal = lifePoints;
    while((lifeVal-lifePoints) <startLife*0.25f) {
      yield return null;
    }
    if(lifePoints>0) {
      
      
      
      
      Effects.collider.enabled = false;
      myTransform.collider.enabled = false;
      FullHP.animation["dirigibleFade"].speed = 1.0f;
      FullHP.animation["dirigibleFade"].normalizedTime = 0;
      FullHP.animation.Play("dirigibleFade");
      enemyHealth.GetChild(0).animation["dirigibleFade"].speed = 1.0f;
      enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 0;
      enemyHealth.GetChild(0).animation.Play("dirigibleFade");
      StopCoroutine("Hurl");
      StopCoroutine("Bite");
      
      
      
      pausedAnimating = false;
      mat[0] =mat1[0];
      mat[1] =mat1[1];
      mat[2] =mat1[2];
      mat[3] =mat1[3];
      // Goal still holds the target that Hurl set, so Move travels there next before choosing a
      // new pass.
      dontMove = false;
      // Shrinks from 2.9 back to about 2.5 in steps of 0.03 per frame, which takes 14 frames.
      float scale = 2.9f;
      while(scale>2.5f) {
      scale-=0.03f;
        myTransform.localScale = Vector3.one*scale;
        yield return new WaitForEndOfFrame();
      }
    }
  }
  
  IEnumerator Hurl() {
    myTransform.localScale = Vector3.one*2.9f;
    // Plays the fade backwards at half speed from its end, reversing the fade used on entry and in
    // runAway.
    FullHP.animation["dirigibleFade"].speed = -0.5f;
    FullHP.animation["dirigibleFade"].normalizedTime = 1;
    FullHP.animation.Play("dirigibleFade");
    enemyHealth.GetChild(0).animation["dirigibleFade"].speed = -0.5f;
    enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 1;
    enemyHealth.GetChild(0).animation.Play("dirigibleFade");
    dontMove = true;
    // Starts at x = ±7 on the horizontal axis, moves to x = ±5 on the same side, waits 100 frames,
    // then closes to within 2 of the centre before biting.
    float fromY = 0;
    float fromX = ((Random.Range(0,10)<5?1:-1)*7);
    Vector3 vec = new Vector3(fromX, fromY, 0);
    myTransform.position = vec;
    myTransform.eulerAngles = new Vector3(0,0,fromX<0?180:0);
    Goal = new Vector3(-fromX, fromY, 0);
    collider.enabled = false;
    Effects.collider.enabled = false;
    mat[0] =mat2[0];
    mat[1] =mat2[1];
    mat[2] =mat2[2];
    mat[3] =mat2[3];
    // runAway reads lifePoints now, so damage counts from the start of the attack.
    StartCoroutine("runAway");
    
    while(Mathf.Abs(myTransform.position.x)>5f) {
      myTransform.position = Vector3.MoveTowards(myTransform.position, Vector3.right*5f*Mathf.Sign(fromX), Speed*Time.deltaTime);
      yield return new WaitForEndOfFrame();
    }
    float frames = 0f;
    while(frames<100f){
      yield return new WaitForEndOfFrame();
      frames++;
    }
    while(Mathf.Abs(myTransform.position.x)>2f) {
        myTransform.position = Vector3.MoveTowards(myTransform.position, Vector3.zero, Speed*Time.deltaTime);
        yield return new WaitForEndOfFrame();
    }
    
    StartCoroutine("Bite");
  }
  
  /// <summary>
  /// Loops four bite frames with 6 end-of-frame waits each and hits the player once per cycle, on
  /// the third frame; biteMat2 needs four entries.
  /// </summary>
  IEnumerator Bite() {
    
    while (true){
      pausedAnimating = true;
	  Effects.renderer.material = biteMat2[0];
      for(int i=0;i<6;i++){
        yield return new WaitForEndOfFrame();
      }
      
      
      
      Effects.renderer.material = biteMat2[1];
      for(int i=0;i<6;i++){
        yield return new WaitForEndOfFrame();
      }
      Effects.renderer.material = biteMat2[2];
      player.transform.SendMessage("Hit", hitDmg);
      for(int i=0;i<6;i++){
        yield return new WaitForEndOfFrame();
      }
      
      Effects.renderer.material = biteMat2[3];
      for(int i=0;i<6;i++){
        yield return new WaitForEndOfFrame();
      }
      yield return new WaitForSeconds(0.0001f);		
    }
  }
  void reduceHp() {
    
  }
  
  /// <summary>
  /// After a 1.5 second delay, spawns hammerFishNumberToSpawn[index] minions at the boss's
  /// position, 0.5 to 1.4 seconds apart. Move stops this coroutine when the pass ends, which can
  /// cut the count short.
  /// </summary>
  IEnumerator SpawnMinions() {
    yield return new WaitForSeconds(1.5f);
    int spawned = 0;
    while(spawned<EnemyStats.hammerFishNumberToSpawn[index]) {
      Instantiate(minion, myTransform.position, Quaternion.identity);
      yield return new WaitForSeconds(Random.Range(0.5f, 1.4f));
      spawned++;
    }
  }

  void SetPoints() {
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
  /// While currentPoint is -1, only StartP is taken from the first segment and the index does not
  /// move. Otherwise the four children of segment currentPoint become start, first control, second
  /// control and end; the index wraps to 0 past the last segment and then advances.
  /// </summary>
  void GetNewPoints() {
    if (DefPath != null) {
      if(currentPoint == -1) {
        StartP = DefPath.transform.GetChild(0).GetChild(0);
      }else {
        if(DefPath.transform.childCount<= currentPoint) {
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
  }
  /// <summary>
  /// Approximates the cubic Bezier length by evaluating 21 points at t = 0, 0.05, ..., 1 and
  /// summing the 20 straight chords between them. A straight segment from (0,0) to (3,0) with
  /// controls at (1,0) and (2,0) gives 3.
  /// </summary>
  float calculateDistance () {
    
    float t; //Time
    int i, steps;
    
    float lastX = 0f;
    float lastY = 0f;
    float length = 0f;
    float newX;
    float newY;
    for( steps = 20, i = 0; i <= steps; i++ ) {
      t = (float)i/(float)steps;
      
      newX  = Mathf.Pow(1f-t,3) * StartX +
        3 * Mathf.Pow(1f-t, 2)*t * ControlX +
          3*(1-t)*Mathf.Pow(t,2) * ControlX2 +
            Mathf.Pow(t,3)*EndX;
      
      newY  = Mathf.Pow(1f-t,3)*StartY +
        3 * Mathf.Pow(1f-t, 2)*t * ControlY +
          3*(1-t)*Mathf.Pow(t,2)*ControlY2 +
            Mathf.Pow(t,3)*EndY;
      
      if( i > 0 ) {
        float dx = newX - lastX;
        float dy = newY - lastY;
        length += Mathf.Sqrt( dx * dx + dy * dy );
      }
      
      lastX  = newX;
      lastY  = newY;
      
    }
    return length;
  }
  
  
  public void SettPath(GameObject path, Quaternion rot2) {
    // Speed = 1.1 + Stage/40, e.g. 2.1 at stage 40. onPath and chargerL keep Move's straight
    // travel and SetVariables' random placement from applying. Only StartP is set here, because
    // currentPoint starts at -1.
    Speed = 1.1f+LevelManager.Stage/40f;
    onPath = true;
    chargerL = true;
    
    DefPath = path;
    GetNewPoints();
    // angle is the direction from StartP to the boss, mapped as in SetVariables; the actual
    // rotation comes from rot2.
    angle = Mathf.Atan2(myTransform.position.y-StartP.position.y, myTransform.position.x-StartP.position.x) * Mathf.Rad2Deg;
    if (angle < 0)
      angle = 360 + angle;
    
    if(angle>=90)angle = angle-90;
    else angle = 270+angle;
    myTransform.rotation = rot2;

    
  }
}
