/*
 * An enemy that either flies straight at the origin from a random off-screen spawn or, once
 * SettPath is called, follows a chain of cubic Bezier segments read from a path object.
 * SetVariables seeds stats from EnemyStats and the stage, places and turns the enemy. Move
 * advances it each call along the current segment at roughly Speed units per second. GetNewPoints
 * and SetPoints load segment points into the float fields that Move evaluates.
 */
using UnityEngine;

public class ChargerScript : EnemyScript
{
	float OneMinus;
	public float angle;

	public bool chargerL;

	/// <summary>
	/// Start, two control points and end of the current segment; SetPoints copies their x and y
	/// into the floats below. currentPoint of -1 means the enemy is still heading to the path
	/// start.
	/// </summary>
	Transform StartP,ControlP,ControlP2,EndP;
	float StartX,StartY,ControlX,ControlY,ControlX2,ControlY2,EndX,EndY,CurveX,CurveY,BezierDistance,BezierTime;
	int currentPoint = -1;
	bool onPath = false;

	public override void AnimateHit( float val )
	{
		Material temp = HitMaterial(originalMat);
		
		if(val != -1)
		{
			// Brightness falls as val rises: val 0 gives 5, val 0.2 gives 1, val 0.25 gives 0. A
			// val of -1 restores the original material.
			float v = 5 - 20 * val;
			
			temp.SetColor("_Color",new Color(v,v,v,1));
			
			// The charger's own material copy is assigned so the flash does not change the shared
			// material other chargers use.
			myTransform.FindChild("chargerBot").renderer.material = temp;
		}
		else
		{
			myTransform.FindChild("chargerBot").renderer.material = originalMat;
		}
	}	

	public override void StartCorutines(){}
	
	// Use this as SetReferences()
	protected override void SetVariables()
	{

		skipFrameNumber = 1;
		if(!chargerL)
		{
			
			// Spawns with x in 9 to 20 units on either side and y in -15 to 15. Random.Range on
			// ints excludes 10, so values 5 to 9 make x negative half the time.
			float x = Random.Range (9f, 20f);
			
			if (Random.Range (0, 10) >  4) 
			{
				x = -x;
			}
			
			float y = Random.Range (-15f, 15f);
			
			myTransform.position = new Vector3 (x, y, 0);
		}
		originalMat = myTransform.FindChild("chargerBot").renderer.sharedMaterial;
		lifePoints = EnemyStats.chargerStartLife;
		startLife = lifePoints;
		hitDmg = EnemyStats.chargerStartDamage + LevelManager.Stage/EnemyStats.chargerDamageDividerPerStage;
		WeaponDmg = 0;
		pointValue = Random.Range(10,13);
		Speed = EnemyStats.chargerStartSpeed + LevelManager.Stage/EnemyStats.chargerSpeedDividerPerStage;
		Speed = Mathf.Clamp(Speed,0,EnemyStats.chargerMaxSpeed);
		textPos = (Vector3.up*0.5f -Vector3.forward);
		
		// Combined with the minus 90 below, this sets z to the position's angle minus 180, turning
		// the local x axis toward the origin. At (10,0), angle becomes 270 and z is 180.
		angle = Mathf.Atan2 (myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
		if (angle < 0)
		{
			angle = 360 + angle;
		}
		if (angle >= 90){
			angle = angle - 90;	
		}
		else
		{
			angle = 270 + angle;
		}

		myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0,0,angle-90), 360);
		
	}

	public override void Move()
	{
		if(!onPath)
		{
			myTransform.position = Vector3.MoveTowards(myTransform.position,Vector3.zero, Speed* Time.deltaTime);
		}
		else
		{
			// Before the first segment the enemy moves straight to the first start point. On
			// arrival currentPoint 0 makes GetNewPoints load segment 0.
			if(currentPoint == -1)
			{
				myTransform.position = Vector3.MoveTowards(myTransform.position,StartP.position, Speed* Time.deltaTime);
				if(myTransform.position == StartP.position)
				{
					currentPoint = 0;
					GetNewPoints();
				}
			}

			else
			{

				bool check = true;
				
				// Raises BezierTime in small steps until the curve point is at least Speed times
				// deltaTime minus 0.005 away. This gives about the same distance each frame
				// however the parameter is spread along the curve. Reaching 1 loads the next
				// segment.
				while(check)
				{
					BezierTime +=   Time.deltaTime*Speed* Time.deltaTime;
					
					if(BezierTime >= 1)
					{
						BezierTime = 0;
						GetNewPoints();
					}
					
					OneMinus = 1-BezierTime;
					
					// Cubic Bezier x; at t 0.5 the four weights are 0.125, 0.375, 0.375 and 0.125.
					CurveX = Mathf.Pow(OneMinus,3)*StartX + 
						3f * Mathf.Pow(OneMinus,2)*BezierTime*ControlX +
							3f * (OneMinus) * Mathf.Pow(BezierTime,2) * ControlX2 + 
							 Mathf.Pow(BezierTime,3) * EndX;
					
					CurveY = Mathf.Pow(OneMinus,3)*StartY + 
						3f * Mathf.Pow(OneMinus,2)*BezierTime*ControlY +
							3f * (OneMinus) * Mathf.Pow(BezierTime,2) * ControlY2 + 
							 Mathf.Pow(BezierTime,3) * EndY;
					
					float dist = Mathf.Sqrt( Mathf.Pow(myTransform.position.x - CurveX,2) + Mathf.Pow(myTransform.position.y - CurveY,2));
					
					
					if(dist < Speed*Time.deltaTime - 0.005f)
					{
						check = true;
					}
					else
					{
						check = false;
					}
				}
				
				// Angle from the new point back to the current one. After the same shift, the
				// local x axis points along the direction of travel, so this must run before the
				// position is updated.
				angle = Mathf.Atan2(myTransform.position.y - CurveY,myTransform.position.x - CurveX) * Mathf.Rad2Deg;
				if (angle < 0)
				{
					angle = 360 + angle;
				}
				if (angle >= 90){
					angle = angle - 90;	
				}
				else
				{
					angle = 270 + angle;
				}
				
				myTransform.position = new Vector3(CurveX,CurveY,0);
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0,0,angle-90), 360);
	
			}
		}
	}

	void SetPoints()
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
	/// Each child of the path is one segment whose children 0 to 3 are start, control, control and
	/// end. With three segments it loads 0, 1, 2, then wraps to 0.
	/// </summary>
	void GetNewPoints()
	{
		if(DefPath != null)
		{
			if(currentPoint == -1)
			{
				StartP = DefPath.transform.GetChild(0).GetChild(0);
			}
			else
			{
				if(DefPath.transform.childCount <= currentPoint)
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
	}

	/// <summary>
	/// Approximates the segment's length as the sum of 20 straight chords between points at t = 0,
	/// 0.05, through 1.
	/// </summary>
	float calculateDistance()
	{
		float t;
		
		int curveSegmentCount,i;
		
		float pointX,pointY;
		
		float lastPointX = 0,lastPointY = 0;
		float calculatedDistance = 0;
		
		curveSegmentCount = 20;
		
		for( i = 0; i <= curveSegmentCount; i++ )
		{
			t = (float)i / (float) curveSegmentCount;
			pointX = Mathf.Pow(1f - t,3)*StartX+3*Mathf.Pow(1f - t,2)*t*ControlX+3*(1f - t)*Mathf.Pow(t,2) *  ControlX2 + Mathf.Pow(t,3)*EndX;
			pointY = Mathf.Pow(1f - t,3)*StartY+3*Mathf.Pow(1f - t,2)*t*ControlY+3*(1f - t)*Mathf.Pow(t,2) *  ControlY2 + Mathf.Pow(t,3)*EndY;
			
			
			if(i > 0)
			{
				float ax = pointX - lastPointX;
				float ay = pointY - lastPointY;
				
				calculatedDistance += Mathf.Sqrt(ax*ax+ay*ay);
			}
			
			lastPointX = pointX;
			lastPointY = pointY;
		}
		
		return calculatedDistance;
	}

	/// <summary>
	/// Stage 20 gives speed 1.6; SetVariables overwrites Speed if it runs after this. With
	/// currentPoint still -1, GetNewPoints fills only StartP, which Move heads to first.
	/// </summary>
	public void SettPath(GameObject path, Quaternion rot2)
	{
		Speed = 1.1f + LevelManager.Stage/40f;
		onPath = true;
		chargerL = true;
		DefPath = path;
		GetNewPoints();
		angle = (Mathf.Atan2 (myTransform.position.y - StartP.position.y, myTransform.position.x - StartP.position.x) * Mathf.Rad2Deg);
			if (angle < 0)
			{
				angle = 360 + angle;
			}
			if (angle >= 90){
				angle = angle - 90;	
			}
			else
			{
				angle = 270 + angle;
			}
			myTransform.rotation = rot2;
	}
}
