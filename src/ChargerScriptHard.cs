/*
 * An enemy with one life point that either flies straight at the origin from a random spawn or
 * follows a looping chain of cubic Bezier segments after SettPath. SetVariables fixes its stats
 * from the stage, position and facing. Move steps it each call by about Speed units per second
 * along the current segment. GetNewPoints and SetPoints load the next segment's four points into
 * the float fields Move evaluates.
 */
using UnityEngine;

public class ChargerScriptHard : EnemyScript
{
	float OneMinus;
	public float angle;

	public bool chargerL;

	/// <summary>
	/// Points of the segment in use; currentPoint -1 means the first start point is not reached
	/// yet.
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
			// val 0 gives brightness 5, val 0.25 gives 0; -1 puts the original material back.
			float v = 5 - 20 * val;
			
			temp.SetColor("_Color",new Color(v,v,v,1));
			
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
		if(!chargerL)
		{
			
			// x lies 9 to 20 units left or right, each side chosen half the time since int
			// Random.Range(0,10) yields 0 to 9.
			float x = Random.Range (9f, 20f);
			
			if (Random.Range (0, 10) >  4) 
			{
				x = -x;
			}
			
			float y = Random.Range (-15f, 15f);
			
			myTransform.position = new Vector3 (x, y, 0);
		}
		originalMat = myTransform.FindChild("chargerBot").renderer.sharedMaterial;
		lifePoints = 1;
		startLife = lifePoints;
		// Damage and speed rise by 1 per 40 stages. At stage 40 speed is 2.4, and it is capped at
		// 6 from stage 184.
		hitDmg = 9f + LevelManager.Stage/40f;
		WeaponDmg = 0;
		pointValue = Random.Range(10,13);
		Speed = 1.4f + LevelManager.Stage/40f;
		Speed = Mathf.Clamp(Speed,0,6);
		textPos = (Vector3.up*0.5f);
		
		// With the minus 90 below, z ends up as the position's angle minus 180, so the local x
		// axis faces the origin; (0,10) gives angle 0 and z -90.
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
				
				// BezierTime grows until the curve point is at least Speed times deltaTime minus
				// 0.005 from the current position, giving a near-constant speed along the curve.
				// When it reaches 1, it restarts on the next segment.
				while(check)
				{
					BezierTime +=   Time.deltaTime*Speed* Time.deltaTime;
					
					if(BezierTime >= 1)
					{
						BezierTime = 0;
						GetNewPoints();
					}
					
					OneMinus = 1-BezierTime;
					
					// Cubic Bezier weights at t 0.5 are 0.125, 0.375, 0.375, 0.125.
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
				
				// Uses the pre-move position, so the local x axis faces the direction of travel.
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
	/// Segment children hold start, control, control and end in that order. Past the last segment
	/// currentPoint wraps to 0.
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
	/// Sums 20 chords over t from 0 to 1 as a length estimate.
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
	/// At stage 40 this gives 2.2. Only StartP is set here, so Move first flies straight to it.
	/// </summary>
	public void SettPath(GameObject path, Quaternion rot2)
	{
		Speed = 1.2f + LevelManager.Stage/40f;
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
