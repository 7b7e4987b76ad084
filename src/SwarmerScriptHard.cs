/*
 * Drives a swarming enemy that either flies straight at the origin or, once it has a path object,
 * first moves to that path's first start point and then loops through its segments as cubic Bezier
 * curves. SetVariables scales speed, life, damage and score with LevelManager.Stage, loads the
 * first start point through GetNewPoints, and turns the enemy toward it unless SetPath2 has
 * already set the facing. Move runs the motion each frame. Its branch depends on DefPath and
 * currentPoint, and it advances state that it shares with GetNewPoints and SetPoints segment by
 * segment. Getting close to the player starts a one-time swell animation and slows the enemy.
 */
using UnityEngine;
using System.Collections;

public class SwarmerScriptHard : EnemyScript {
	public Material[] fireMat;
	/// <summary>
	/// Set once when the player comes close, and from then on the head child spins a little every
	/// frame.
	/// </summary>
	bool swellUp = false;
	Transform StartP;
	Transform ControlP;
	Transform ControlP2;
	Transform EndP;
	/// <summary>
	/// -1 means the enemy is still heading to the path's first start point; otherwise this is the
	/// index of the next segment to load.
	/// </summary>
	int currentPoint = -1;
	/// <summary>
	/// Set by SetPath2, and when true SetVariables leaves the rotation chosen there unchanged.
	/// </summary>
	bool phazer = false;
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
	/// <summary>
	/// Curve parameter for the current segment; when it reaches 1 it resets and the next segment is
	/// loaded.
	/// </summary>
	float BezierTime;
	float OneMinus;
	
	public float angle;
	
	void OnBecameVisible() {
		Colission = true;
	}
	
	public override void AnimateHit(float val)
	{
		Material newMat = HitMaterial(transform.GetChild(0).renderer.material);
		
		if (val != -1f)
		{
			//values to get sprite materials bright red
			float brightness =5.0f-20.0f*val;
			// Example: val 0 gives brightness 5, val 0.2 gives 1 and val 0.25 gives 0; a val of -1
			// leaves the material unchanged.
			newMat.SetColor("_Color", new Color(brightness,brightness,brightness, 1.0f));
			myTransform.FindChild("aswarmer").renderer.material = newMat;
		}
	}

	public override void StartCorutines(){
	}

	protected override void SetVariables(){

		Speed = (2.0f  + LevelManager.Stage/50.0f);
		originalMat = myTransform.FindChild("aswarmer").renderer.sharedMaterial;

		// Example: at Stage 11 this is 40 + (10/5)*70 = 180 life points.
		lifePoints = 40 + ((LevelManager.Stage - 1)/5) * 70;
		startLife = lifePoints;

		hitDmg = Random.Range(4.0f + LevelManager.Stage/5.0f, 5.0f + LevelManager.Stage/5.0f);
		WeaponDmg = 0.0f;
		// The integer overload of Random.Range excludes the upper bound, so points are 10 to 12.
		pointValue = Random.Range(10,13);

		// Caps speed at 5, which the formula above reaches at Stage 150.
		Speed = Mathf.Clamp(Speed, 0.0f, 5.0f);

		// Must run before the facing block below, which reads StartP; with currentPoint at -1 it
		// only loads the first segment's start point.
		GetNewPoints();
		textPos = Vector3.up * 1f;
		
		
		if(!phazer)
		{
			// The operand order given to Atan2 depends on the spawn quadrant and on whether the
			// vertical or the horizontal offset to StartP is larger; every branch feeds the same
			// normalization below.
			if (myTransform.position.y > 0.0f)
			{
				if (myTransform.position.x > 0.0f)
				{
					if (Mathf.Abs(myTransform.position.y - StartP.position.y) > Mathf.Abs(myTransform.position.x - StartP.position.x))
					{
						angle = Mathf.Atan2((myTransform.position.y - StartP.position.y), (StartP.position.x - myTransform.position.x))*Mathf.Rad2Deg;
					}
					else
					{
						angle = Mathf.Atan2((myTransform.position.y - StartP.position.y), (myTransform.position.x - StartP.position.x))*Mathf.Rad2Deg;
					}
				}
				else
				{
					if (Mathf.Abs(myTransform.position.y - StartP.position.y) > Mathf.Abs(myTransform.position.x - StartP.position.x))
					{
						angle = Mathf.Atan2((myTransform.position.y + StartP.position.y), (-StartP.position.x + myTransform.position.x))*Mathf.Rad2Deg;
					}
					else
					{
						angle = Mathf.Atan2((StartP.position.y - myTransform.position.y), (myTransform.position.x - StartP.position.x))*Mathf.Rad2Deg;
					}
				}
			}
			else
			{
				if (myTransform.position.x > 0.0f)
				{
					angle = Mathf.Atan2((myTransform.position.y - StartP.position.y), (myTransform.position.x - StartP.position.x))*Mathf.Rad2Deg;
				}
				else
				{
					if (Mathf.Abs(myTransform.position.y - StartP.position.y) > Mathf.Abs(myTransform.position.x - StartP.position.x))
					{
						angle = Mathf.Atan2((myTransform.position.y - StartP.position.y), (StartP.position.x - myTransform.position.x))*Mathf.Rad2Deg;
					}
					else
					{
						angle = Mathf.Atan2((StartP.position.y - myTransform.position.y), (myTransform.position.x - StartP.position.x))*Mathf.Rad2Deg;
					}
				}
			}
			
			
			// Maps the angle into 0..360, shifts it by -90 with wraparound, and subtracts another
			// 90 when the result is below 80. Example: Atan2 gives -30, which becomes 330, then
			// 240, and the rotation uses z = 150.
			if(angle < 0){
				angle = 360.0f+angle;
			} 
			if (angle >= 90.0f){
				angle = angle - 90.0f;
			} else {
				angle = 270.0f + angle;
			}
			
			if (angle < 80.0)
			{
				angle -= 90;
	        }
	        myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0.0f, 0.0f, angle - 90.0f), 360.0f);
			
			
		}
	}
	
	/// <summary>
	/// Steps the head child through fireMat[0] to fireMat[3] for three frames each and leaves the
	/// last material in place, so at least four materials are needed.
	/// </summary>
	IEnumerator SwellUp()
	{
		GameObject childHead = myTransform.GetChild(0).gameObject;
		childHead.renderer.material = fireMat[0];
		for(int x = 0; x < 3; x++)
		{
			yield return new WaitForEndOfFrame();
		}
		childHead.renderer.material = fireMat[1];
		for(int x = 0; x < 3; x++)
		{
			yield return new WaitForEndOfFrame();
		}
		childHead.renderer.material = fireMat[2];
		for(int x = 0; x < 3; x++)
		{
			yield return new WaitForEndOfFrame();
		}
		childHead.renderer.material = fireMat[3];
		for(int x = 0; x < 3; x++)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	

	
	public override void Move() {
		
		Colission = true;
		if(Time.timeScale != 0){
			// pausedAnimating also acts as a one-shot guard, so the swell starts and the 0.6 speed
			// cut applies only once.
			if(distance < ( player.transform.localScale.y + 1.5f) && !pausedAnimating)
			{
				swellUp = true;
				pausedAnimating = true;
				StartCoroutine("SwellUp");
				Speed *= 0.6f;
			}
			if(swellUp)
			{
				myTransform.GetChild(0).Rotate(0.0f, 0.0f, Time.deltaTime * 10);
			}
			
				
			if (DefPath == null) {
				// With no path the enemy heads straight for the origin and faces along its
				// position vector.
				myTransform.position = Vector3.MoveTowards(myTransform.position,  Vector3.zero, Speed * Time.deltaTime);
				
		       angle = Mathf.Atan2(myTransform.position.y, myTransform.position.x)*Mathf.Rad2Deg;
				
				//make it compatible with how eulerAngles work
				if(angle < 0){
					angle = 360.0f+angle;
				} 
				if (angle >= 90.0f){
					angle = angle - 90.0f;
				} else {
					angle = 270.0f + angle;
				}
				
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0.0f, 0.0f, angle - 90.0f), 360.0f);
			} else if(currentPoint == -1){
				myTransform.position = Vector3.MoveTowards(myTransform.position, StartP.position, Speed * Time.deltaTime);
			    
		        // MoveTowards lands exactly on the target once it is within one step, so this
		        // equality is reached; loading segment 0 then sets currentPoint to 1.
		        if (myTransform.position == StartP.position)
				{
			        currentPoint=0;
			        GetNewPoints();
		        }
	        
			} else {
	
				// Advances BezierTime in small steps until the curve point is at least
				// Speed*deltaTime-0.005 away from the current position, so each frame covers about
				// the same distance whatever the segment's length.
				bool isNotMoving = true;
				while (isNotMoving)
				{
			
					BezierTime = (BezierTime + (Time.deltaTime*Speed)*Time.deltaTime);   
					// Passing the end restarts at t=0 on the next segment, and GetNewPoints wraps
					// back to segment 0 after the last one.
					if (BezierTime >= 1.0f) 
					{
						BezierTime = 0.0f;
						GetNewPoints();
					}
					OneMinus = 1.0f - BezierTime; 
					// Cubic Bezier (1-t)^3 P0 + 3(1-t)^2 t P1 + 3(1-t) t^2 P2 + t^3 P3; at t=0.5
					// the weights are 0.125, 0.375, 0.375 and 0.125.
					CurveX = (Mathf.Pow(OneMinus, 3f) * StartX + 3.0f * Mathf.Pow(OneMinus, 2.0f) * BezierTime * ControlX + 3.0f * OneMinus * Mathf.Pow(BezierTime, 2.0f) * ControlX2 + Mathf.Pow(BezierTime, 3.0f) * EndX);
					CurveY = (Mathf.Pow(OneMinus, 3f) * StartY + 3.0f * Mathf.Pow(OneMinus, 2.0f) * BezierTime * ControlY + 3.0f * OneMinus * Mathf.Pow(BezierTime, 2.0f) * ControlY2 + Mathf.Pow(BezierTime, 3.0f) * EndY);
		       		// This local shadows the inherited distance field that the swell check above
		       		// uses.
		       		float distance = Mathf.Sqrt(Mathf.Pow(myTransform.position.x - CurveX, 2.0f) + Mathf.Pow(myTransform.position.y - CurveY, 2.0f));
					if(distance < Speed * Time.deltaTime - 0.005f)
					{
						isNotMoving = true;
					} else 
					{
		        		isNotMoving = false;
					}
				}
				
		        // Facing uses the vector from the new curve point back to the current position,
		        // taken before the position is updated.
		        angle = Mathf.Atan2(myTransform.position.y - CurveY, myTransform.position.x - CurveX)*Mathf.Rad2Deg;
				
				//make it compatible with how eulerAngles work
				if(angle < 0){
					angle = 360.0f+angle;
				} 
				if (angle >= 90.0f){
					angle = angle - 90.0f;
				} else {
					angle = 270.0f + angle;
				}
			myTransform.position = new Vector3(CurveX, CurveY, 0.0f);
		        myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0.0f, 0.0f, angle - 90.0f), 360.0f);
			}
		}
		
	}
	
	void SetPoints(){
		StartX = StartP.position.x;
		StartY = StartP.position.y;
		
		EndX = EndP.position.x;
		EndY = EndP.position.y;
		
		ControlX = ControlP.position.x;
		ControlY = ControlP.position.y;
		
		ControlX2 = ControlP2.position.x;
		ControlY2 = ControlP2.position.y;
		
	}
	
	/// <summary>
	/// With currentPoint at -1 only StartP is set. Otherwise it loads the four children of segment
	/// currentPoint (start, two controls, end), wraps to 0 past the last segment, copies the points
	/// through SetPoints and moves the index on.
	/// </summary>
	void GetNewPoints(){
		if(DefPath != null){
			if(currentPoint == -1){
				StartP = DefPath.transform.GetChild(0).GetChild(0);
			} else {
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
	/// Approximates the current segment's arc length by adding up the 20 chord lengths between 21
	/// evenly spaced curve samples.
	/// </summary>
	float calculateDistance(){
		float t;
		int i, numberOfPoints = 20;
		float pointX;
		float pointY;
		float currentX = 0.0f;
		float currentY = 0.0f;
		float totalVal = 0.0f;
		for(i = 0; i <= numberOfPoints; i++){
			t = (float)i/(float)numberOfPoints;
			pointX = Mathf.Pow(1.0f - t, 3.0f) * StartX + 3.0f * Mathf.Pow(1.0f - t, 2.0f) * t * ControlX + 3.0f * (1.0f - t) * Mathf.Pow(t, 2.0f) * ControlX2 + Mathf.Pow(t, 3.0f) * EndX;
			pointY = Mathf.Pow(1.0f - t, 3.0f) * StartY + 3.0f * Mathf.Pow(1.0f - t, 2.0f) * t * ControlY + 3.0f * (1.0f - t) * Mathf.Pow(t, 2.0f) * ControlY2 + Mathf.Pow(t, 3.0f) * EndY;
			if(i > 0)
			{
				float xDisSqr = pointX - currentX;
				float yDisSqr = pointY - currentY;
				totalVal += Mathf.Sqrt(xDisSqr * xDisSqr + yDisSqr * yDisSqr);
			}
			currentX = pointX;
			currentY = pointY;
		}
		return totalVal;
	}
	
	void SetPath(GameObject path){
		DefPath = path;

	}
	
	/// <summary>
	/// Marks the path as phazer so SetVariables skips its own facing, then faces the enemy from the
	/// path's first start point right away. The +300 terms cancel, which leaves position minus that
	/// point.
	/// </summary>
	void SetPath2(GameObject path){
		DefPath = path;
		phazer = true;
		angle = Mathf.Atan2(myTransform.position.y + 300.0f - (DefPath.transform.GetChild(0).GetChild(0).position.y + 300.0f), myTransform.position.x + 300.0f - (DefPath.transform.GetChild(0).GetChild(0).position.x + 300.0f))*Mathf.Rad2Deg;
		//make it compatible with how eulerAngles work
		if(angle < 0){
			angle = 360.0f+angle;
		} 
		if (angle >= 90.0f){
			angle = angle - 90.0f;
		} else {
			angle = 270.0f + angle;
		}
		
		
		if (angle < 80.0)
		{
			angle -= 90;
        }
        myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0.0f, 0.0f, angle - 90.0f), 360.0f);
		
	}
}
