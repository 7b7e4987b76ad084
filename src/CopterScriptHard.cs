/*
 * Drives a copter enemy with hard-coded stage scaling. With no path it flies straight at the
 * origin; with one, it flies to the path's first point and then follows a looping chain of cubic
 * Bezier segments read from the path's children. SetVariables sets the stats and the approach
 * point, and Move advances along the curve each frame, loading the next segment through
 * GetNewPoints. A FireWeapon coroutine, started by name, fires at random intervals while the
 * copter is on screen, and it is stopped when the copter leaves view, is frozen or is paused.
 */
using UnityEngine;
using System.Collections;

public class CopterScriptHard : EnemyScript {

	public Material[] fireMat;
	private GameObject weap;

	/// <summary>
	/// A val of -1 restores the original material. Otherwise step = 5 - 20*val tints a hit
	/// material, so val 0.1 gives 3.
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

	/// <summary>
	/// Started by name so that StopCoroutine("FireWeapon") elsewhere can halt it.
	/// </summary>
	public override void StartCorutines(){
		
		StartCoroutine("FireWeapon");
	}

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
	private float BezierTime;
	private float OneMinus;

	/// <summary>
	/// -1 during the approach to the path's first point. After that it is the index of the next
	/// segment to load.
	/// </summary>
	private int currentPoint = -1;

	/// <summary>
	/// One random x offset in [-0.5, 0.5] shifts every curve point, so copters on one path spread
	/// sideways.
	/// </summary>
	private float xMov;

	private Material Flash;
	private Renderer GunFlash;
	
	protected override void SetVariables()
	{

		xMov = Random.Range(-0.5f, 0.5f);


		// Life rises by 60 every five stages: stage 1 gives 59, and stage 11 gives (10/5)*60 + 59
		// = 179.
		lifePoints = 59+((LevelManager.Stage-1)/5 * 60);

		// The float divisor keeps fractional growth, so stage 20 adds 0.5.
		hitDmg = 4 + (LevelManager.Stage / 40f);

		pointValue = Random.Range(10, 13);

		// Stage 30, for example, gives 1 + 3 = 4.
		WeaponDmg = 1 + LevelManager.Stage / 10;
		weap = myTransform.FindChild("Cannon").gameObject;
		// Loads the approach point only if DefPath is already set.
		GetNewPoints ();


		// Stage 50 gives 3. From stage 100 on, the clamp below holds the speed at 5.
		Speed = 1 + LevelManager.Stage/25f;
		
		
		
		Speed = Mathf.Clamp(Speed,0,5);
		Effects = myTransform.FindChild("assaultBot");
		
		startLife = lifePoints;


		originalMat = Effects.renderer.sharedMaterial;


		textPos = Vector3.up * 0.5f;


		GunFlash = myTransform.FindChild("Flash").renderer;
		Flash = new Material(GunFlash.sharedMaterial);
	}
	

	public override void Move () {

		// Only a freeze stops firing here. Restarting is left to StartCorutines or a later
		// OnBecameVisible.
		if(freezed){
			StopCoroutine("FireWeapon");
		}

		if(!LevelManager.paused)
		{
			if (DefPath == null){
				myTransform.position = Vector3.MoveTowards (myTransform.position, Vector3.zero, Speed * Time.deltaTime);
				
				// Rotation angle - 90, wrapped into [0, 360), points the local up axis away from
				// the origin; at (-5,0), atan2 gives 180 and the rotation is 90. The 360-degree
				// limit below makes the turn complete in one call.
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
				// The approach target is StartP's own position, without the xMov offset that the
				// curve points carry. MoveTowards lands exactly on it, and the equality test then
				// loads segment 0.
				if(currentPoint == -1){
					myTransform.position = Vector3.MoveTowards (myTransform.position, StartP.position, Speed * Time.deltaTime);

					if(myTransform.position == StartP.position){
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
					// Advances t in small steps until the curve point is at least Speed*deltaTime
					// - 0.005 from the current position, so the copter moves about Speed*deltaTime
					// per frame. With Speed 1 and deltaTime 0.05, each step adds 0.0025 and the
					// threshold is 0.045. A non-positive threshold ends the loop after one step.
					bool advancing= true;
					
					while(advancing)
					{
						BezierTime = BezierTime + (Time.deltaTime * Speed * Time.deltaTime);
						// At the end of a segment, t restarts at 0 on the next one, and the last
						// segment wraps to the first.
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

					// Places the copter on the curve. The heading above was taken from the
					// previous position.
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
		// Runs until stopped by name. Each cycle waits 4 to 7 seconds, and unless the copter is
		// scrambled it then shows four fire frames of seven frames each, with pausedAnimating set
		// meanwhile.
		while(true){

			yield return new WaitForSeconds(Random.Range(4f,7f));
			if(!scrambled){
				pausedAnimating = true;
				Effects.renderer.material = fireMat[0];
				for(int i=0; i<7; i++){
					yield return new WaitForEndOfFrame();
				}
				Effects.renderer.material = fireMat[1];
				
				for(int i=0; i<7; i++){
					yield return new WaitForEndOfFrame();
				}
				
				// Fires through the cannon's legacy particleEmitter component, one particle per
				// shot.
				weap.particleEmitter.Emit(1);
				
				Effects.renderer.material = fireMat[2];
				
				for(int i=0; i<7; i++){
					yield return new WaitForEndOfFrame();
				}
				
				Effects.renderer.material = fireMat[3];
				
				for(int i=0; i<7; i++){
					yield return new WaitForEndOfFrame();
				}

				pausedAnimating = false;
			}
		}
	}
	
	void OnBecameVisible() {
		// Colission tracks whether the copter is in view, so firing starts once per entry into
		// view.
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
	/// Copies the segment's points into floats with x shifted by xMov, and then measures the curve.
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
	/// Each DefPath child is a segment whose children 0 to 3 are the start, two controls and end.
	/// Index -1 reads only the approach point, and an index past the last child wraps to 0, so the
	/// path loops.
	/// </summary>
	void GetNewPoints()
	{

		if(DefPath != null){	
			


			if(currentPoint == -1)
			{
				StartP = DefPath.transform.GetChild(0).GetChild(0);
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
	/// Sums 20 chords between 21 samples of the cubic Bezier to approximate its length. A segment
	/// whose points all lie on a straight line from (0,0) to (3,4), in order, gives 5.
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
	/// Move and GetNewPoints follow the path set here.
	/// </summary>
	void SetPath(GameObject path){
		DefPath = path;
	}
}
