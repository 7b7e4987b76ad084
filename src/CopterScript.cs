/*
 * Drives a copter enemy that either flies straight at the origin or, when given a path object,
 * first flies to the path's first point and then follows a looping chain of cubic Bezier segments
 * read from that object's children. SetVariables scales the stats by stage and loads the approach
 * point. Move runs each frame, advances along the current curve, and calls GetNewPoints to load
 * the next segment when the curve parameter reaches 1. A FireWeapon coroutine, started by name,
 * plays a four-frame firing animation and emits a shot at random intervals. It starts when the
 * copter becomes visible and stops when it leaves view or when Move finds it paused, frozen or
 * stunned.
 */
using UnityEngine;
using System.Collections;

public class CopterScript : EnemyScript {

	public Material[] fireMat;
	private GameObject weap;
	/// <summary>
	/// A val of -1 restores the original material. Any other val tints a hit material by step = 5 -
	/// 20*val: val 0 gives 5 (overbright), 0.2 gives 1 and 0.25 gives 0 (black).
	/// </summary>
	public override void AnimateHit(float val){
		Material defMat = HitMaterial(transform.GetChild(0).renderer.material);
		if(val != -1){

			float step = 5-(20*val);
			defMat.SetColor("_Color", new Color(step,step,step,1 ));
			Effects.renderer.material = defMat;
		}
		else{
			Effects.renderer.material = originalMat;
		}
	}

	private IEnumerator animateMatt() {
		while(true){
			Effects.renderer.material = mat[0];
			
			for(int i=0; i<40; i++){
				yield return new WaitForEndOfFrame();
			}
			
			Effects.renderer.material = mat[1];
			
			for(int i=0; i<40; i++){
				yield return new WaitForEndOfFrame();
			}
			
			Effects.renderer.material = mat[2];
			
			for(int i=0; i<40; i++){
				yield return new WaitForEndOfFrame();
			}
			
			Effects.renderer.material = mat[3];
			
			for(int i=0; i<40; i++){
				yield return new WaitForEndOfFrame();
			}
		}
	}	

	/// <summary>
	/// Started by name so the StopCoroutine("FireWeapon") calls elsewhere can halt it, because
	/// Unity's string-based stop only affects coroutines started with the same string.
	/// </summary>
	public override void StartCorutines(){

		StartCoroutine("FireWeapon");
	}

	/// <summary>
	/// Transforms of the current segment's start point, two control points and end point. The curve
	/// itself uses the float copies below, which carry the xMov offset.
	/// </summary>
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

	/// <summary>
	/// Point sampled on the curve at BezierTime; Move writes it to the transform at the end of each
	/// path frame.
	/// </summary>
	private float CurveX;
	private float CurveY;

	private float BezierDistance;
	/// <summary>
	/// Curve parameter of the current segment, in [0, 1); it restarts at 0 when it reaches 1.
	/// </summary>
	private float BezierTime;
	private float OneMinus;

	/// <summary>
	/// -1 while flying to the path's first point. After that it is the index of the next segment
	/// child to load.
	/// </summary>
	private int currentPoint = -1;

	private float xMov;

	private Material Flash;
	private Renderer GunFlash;

	/// <summary>
	/// Approach target: the path's first start point shifted by xMov. It matches the first curve's
	/// start in x and y, so the copter needs no jump when curve following begins.
	/// </summary>
	private Vector3 startPAndMov;

	protected override void SetVariables()
	{

		// One random x offset in [-0.5, 0.5] is added to every path point, so copters sharing a
		// path travel side by side instead of on one line.
		xMov = Random.Range(-0.5f, 0.5f);

		
		lifePoints = EnemyStats.copterStartLife + ((LevelManager.Stage-1)/EnemyStats.copterLifeDivider * EnemyStats.copterLifeMultiplierPerStage);

		hitDmg = EnemyStats.copterStartDamage + (LevelManager.Stage / EnemyStats.copterDamageDividerPerStage);

		pointValue = Random.Range(10, 13);

		WeaponDmg = EnemyStats.copterStartDamage + (LevelManager.Stage / EnemyStats.copterDamageDividerPerStage);
		weap = myTransform.FindChild("Cannon").gameObject;
		// Needs DefPath to be set already in order to load the approach point. With no path it
		// does nothing, and Move flies the copter straight at the origin.
		GetNewPoints ();

		Speed = EnemyStats.copterStartSpeed + LevelManager.Stage/EnemyStats.copterSpeedDividerPerStage;

		
		
		// Keeps late stages from pushing the speed past copterMaxSpeed.
		Speed = Mathf.Clamp(Speed, 0f, EnemyStats.copterMaxSpeed);
		Effects = myTransform.FindChild("assaultBot");
		
		startLife = lifePoints;
		
		
		originalMat = Effects.renderer.sharedMaterial;
		
		
		textPos = Vector3.up * 0.7f - Vector3.forward;

		
		GunFlash = myTransform.FindChild("Flash").renderer;
		Flash = new Material(GunFlash.sharedMaterial);
	}
	

	public override void Move () {

		// Stopping here does not restart firing. The coroutine only starts again through
		// StartCorutines or a later OnBecameVisible.
		if(freezed || stunned){
			StopCoroutine("FireWeapon");
		}

		if(!LevelManager.paused)
		{
			if (DefPath == null){
				myTransform.position = Vector3.MoveTowards (myTransform.position, Vector3.zero, Speed * Time.deltaTime);
				
				// Turns the position's polar angle into a z rotation of angle - 90, wrapped into
				// [0, 360), which points the local up axis away from the origin. At (0,5) atan2
				// gives 90 and the rotation is 0; at (5,0) it gives 0 and the rotation is 270; at
				// (0,-5) -90 becomes 270 and then 180.
				float angle =  Mathf.Atan2((myTransform.position.y),(myTransform.position.x)) * Mathf.Rad2Deg;
				
				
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
				
				// A 360-degree limit lets RotateTowards reach the target in one call, so the
				// heading snaps each frame.
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0,0,angle), 360);
			}
			else{
				// Approach phase: MoveTowards lands exactly on the target once it is within one
				// step, so the equality test succeeds. The first segment is then loaded with
				// currentPoint 0.
				if(currentPoint == -1){
					myTransform.position = Vector3.MoveTowards (myTransform.position, startPAndMov, Speed * Time.deltaTime);
					
					if(myTransform.position == startPAndMov){
						currentPoint = 0;	
						GetNewPoints();
					}
					
					float angle =  Mathf.Atan2((myTransform.position.y),(myTransform.position.x)) * Mathf.Rad2Deg;
					
					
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
				}
				else{
					// Steps BezierTime in small increments until the sampled point is at least
					// Speed*deltaTime - 0.005 away from the current position, so each frame covers
					// about Speed*deltaTime whatever the curve's parameter spacing. For Speed 2
					// and deltaTime 0.02, each step adds 0.0008 and the loop stops at the first
					// point 0.035 or more away. If Speed*deltaTime is 0.005 or less, the test is
					// never true and only one step is taken.
					bool advancing= true;
					
					while(advancing)
					{
						BezierTime = BezierTime + (Time.deltaTime * Speed * Time.deltaTime);
						// The end of a segment restarts t at 0 on the next segment, which
						// GetNewPoints loads, wrapping to the first after the last.
						if(BezierTime >= 1){
							BezierTime  = 0;
							GetNewPoints();
						}
						
						OneMinus = 1-BezierTime;
						CurveX = Mathf.Pow(OneMinus,3)*(StartX) + 3*Mathf.Pow(OneMinus,2)*BezierTime*ControlX + 3*OneMinus*Mathf.Pow(BezierTime,2)*ControlX2 + Mathf.Pow(BezierTime,3)*(EndX) ;
						CurveY = Mathf.Pow(OneMinus,3)*(StartY) + 3*Mathf.Pow(OneMinus,2)*BezierTime*ControlY + 3*OneMinus*Mathf.Pow(BezierTime,2)*ControlY2 + Mathf.Pow(BezierTime,3)*(EndY) ;	
						
						float distance = Mathf.Sqrt(Mathf.Pow((myTransform.position.x - CurveX), 2) + Mathf.Pow((myTransform.position.y- CurveY), 2));
						
						
						
						if(distance < Speed*Time.deltaTime-0.005f)
						{
							
							advancing = true;
						}
						else{
							advancing = false;
						}
					}
					
					
					float angle =  Mathf.Atan2((myTransform.position.y),(myTransform.position.x)) * Mathf.Rad2Deg;
					
					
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
					
					// The heading above comes from the position before this frame's move.
					myTransform.position = new Vector3(CurveX, CurveY , 0);
					myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0,0,angle), 360);
				}
			}
		}
		else{
			StopCoroutine("FireWeapon");
		}


	}
	
	
	// Fire
	private IEnumerator FireWeapon() {
		// Gameover is checked only between full cycles, so a shot whose wait has begun still
		// fires.
		while(!PlayerScript.Gameover){

			// Waits 4 to 7 seconds per cycle. A scrambled copter skips the shot and waits again.
			yield return new WaitForSeconds(Random.Range(4f,7f));
			if(!scrambled){
				// pausedAnimating stays true across the four fire frames, each held for
				// skipFrameNumber frames. The cannon emits one particle between the second and
				// third frame.
				pausedAnimating = true;
				Effects.renderer.material = fireMat[0];
				for(int i=0; i<skipFrameNumber; i++){
					yield return new WaitForEndOfFrame();
				}
				Effects.renderer.material = fireMat[1];
				
				for(int i=0; i<skipFrameNumber; i++){
					yield return new WaitForEndOfFrame();
				}
				
				weap.particleSystem.Emit(1);
				
				Effects.renderer.material = fireMat[2];
				
				for(int i=0; i<skipFrameNumber; i++){
					yield return new WaitForEndOfFrame();
				}
				
				Effects.renderer.material = fireMat[3];
				
				for(int i=0; i<skipFrameNumber; i++){
					yield return new WaitForEndOfFrame();
				}

				pausedAnimating = false;
			}
		}
	}
	
	void OnBecameVisible() {
		// Colission works as an on-screen flag here, so firing starts once per entry into view and
		// OnBecameInvisible stops it.
		if(!Colission){
			Colission = true;
			StartCoroutine("FireWeapon");
		}
	}
	
	void OnBecameInvisible() {
		if(Colission){
			Colission = false;
			StopCoroutine("FireWeapon");
		}
	}
	
	/// <summary>
	/// Copies the segment's four points into floats, shifting each x by xMov, and then measures the
	/// segment.
	/// </summary>
	void SetPoints()
	{
		
		
		StartX = StartP.position.x+xMov;
		StartY = StartP.position.y;
		
		
		EndX = EndP.position.x+xMov;
		EndY = EndP.position.y;
		
		
		ControlX = ControlP.position.x+xMov;
		ControlY = ControlP.position.y;
		
		ControlX2 = ControlP2.position.x+xMov;
		ControlY2 = ControlP2.position.y;
		
		
		calculateDistance();
	}
	
	/// <summary>
	/// Each child of DefPath is one segment, and its children 0 to 3 are the start, first control,
	/// second control and end. With currentPoint -1 only the approach point is read. Otherwise a
	/// currentPoint past the last child wraps to 0, so with 3 segments the order is 0, 1, 2, 0 and
	/// so on.
	/// </summary>
	void GetNewPoints()
	{
		
		if(DefPath != null){	
			
			
			
			if(currentPoint == -1)
			{
				StartP = DefPath.transform.GetChild(0).GetChild(0);
				startPAndMov = new Vector3(StartP.position.x + xMov, StartP.position.y, StartP.position.z);
			}
			else{
				
				if(DefPath.transform.childCount <= currentPoint){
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
	/// Approximates the segment's arc length by sampling the same cubic Bezier at 21 evenly spaced
	/// t values and summing the 20 chords. For start (0,0), controls (1,0) and (2,0) and end (3,0),
	/// every sample lies on the x axis and the sum is 3.
	/// </summary>
	float calculateDistance()
	{
		
		float t;
		int NumberOfSteps ;
		int stepNum;
		float StepsX;
		float StepsY;
		
		float px= 0;
		float py = 0;
		float MyDistance = 0;
		
		
		
		NumberOfSteps = 20; //num of steps
		for(stepNum=0; stepNum <= NumberOfSteps; stepNum++)
		{
			t = ((float)(stepNum)/(float)(NumberOfSteps));			
			
			StepsX = (Mathf.Pow((1-t),3) * StartX) + (3 * Mathf.Pow((1-t),2)* t * ControlX) + (3*(1-t)* Mathf.Pow(t,2)*ControlX2 ) + Mathf.Pow(t,3)*EndX;
			StepsY = (Mathf.Pow((1-t),3) * StartY) + (3 * Mathf.Pow((1-t),2)* t * ControlY) + (3*(1-t)* Mathf.Pow(t,2)*ControlY2 ) + Mathf.Pow(t,3)*EndY;
			
			
			// The first sample has no predecessor, so only later samples add a chord.
			if(stepNum > 0)
			{
				
				//change in distance on each iteration
				float xd = StepsX-px;
				float yd = StepsY-py;
				MyDistance = MyDistance + Mathf.Sqrt(xd*xd + yd*yd);
				
			}
			
			// store the last values so that we can calcuate the change in distance.
			py = StepsY;
			px = StepsX;
			
			
		}
		
		return MyDistance;
	}
	
	
	
	
	/// <summary>
	/// Setting a path makes GetNewPoints and Move follow it. SetVariables reads DefPath when it
	/// runs.
	/// </summary>
	void SetPath(GameObject path){
		DefPath = path;
	}
}
