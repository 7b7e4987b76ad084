/*
 * Moves a swarmer enemy either straight to the origin or along a looping chain of cubic Bezier
 * segments read from DefPath. Each child of DefPath holds start, two control and end points as its
 * children 0 to 3. SetPath or SetPath2 assign the path; SetVariables then sets stage-scaled stats,
 * loads the first start point through GetNewPoints and, unless SetPath2 already did, turns the
 * swarmer. Move walks to that start point, then steps along each segment, while GetNewPoints and
 * SetPoints copy the next segment's coordinates into float fields. Near the player the swarmer
 * slows, spins and plays the SwellUp sequence once.
 */
using UnityEngine;
using System.Collections;

public class SwarmerScript : EnemyScript
{
    /// <summary>
    /// Materials shown by SwellUp; indices 0 to 3 are read.
    /// </summary>
    public Material[] fireMat;

    /// <summary>
    /// The current segment's points, taken from one DefPath child; before the first segment only
    /// StartP is set.
    /// </summary>
    private Transform StartP;
    private Transform ControlP;
    private Transform ControlP2;
    private Transform EndP;
    
    /// <summary>
    /// Set by SetPath2, which makes SetVariables skip its own orientation step.
    /// </summary>
    private bool phazer;
    /// <summary>
    /// -1 while walking to the path's first start point; afterwards, the index of the next DefPath
    /// child that GetNewPoints will load.
    /// </summary>
    private int currentPoint = -1;
	
    /// <summary>
    /// Once set, Move spins the first child every frame.
    /// </summary>
    private bool swellUp;
    
    /// <summary>
    /// Copies of the four points' x and y made by SetPoints; the curve is evaluated from these
    /// floats, not from the transforms.
    /// </summary>
    private float StartX;
    private float StartY;
    private float ControlX;
    private float ControlY;
    private float ControlX2;
    private float ControlY2;
    private float EndX;
    private float EndY;
    
    /// <summary>
    /// The last evaluated curve point, where Move places the swarmer each frame.
    /// </summary>
    private float CurveX;
    private float CurveY;
    private float BezierDistance;
    
    /// <summary>
    /// Curve parameter within the current segment, running from 0 to 1; OneMinus holds 1 -
    /// BezierTime.
    /// </summary>
    private float BezierTime;
    private float OneMinus;

    public float angle;

    void OnBecameVisible()
    {
        Colission = true;
    }

    /// <summary>
    /// Brightness falls from 5 at val 0 to 1 at val 0.2; the tinted copy goes onto the child named
    /// aswarmer, and a val of -1 changes nothing.
    /// </summary>
    public override void AnimateHit(float val)
    {
        Material mat = HitMaterial(transform.GetChild(0).renderer.material);

        if (val != -1)
        {
            float color = 5 - 20 * val;
            
            mat.SetColor("_Color", new Color(color, color, color, 1));
            
            myTransform.FindChild("aswarmer").renderer.material = mat;
        }
        else
        {
        }
    }

    public override void StartCorutines()
    {}
    
    protected override void SetVariables()
    {
        // Speed grows with stage and is clamped to swarmerMaxSpeed below.
        Speed = EnemyStats.swarmerStartSpeed + LevelManager.Stage / EnemyStats.swarmerSpeedDividerPerStage;
        originalMat = myTransform.FindChild("aswarmer").renderer.sharedMaterial;
        // At stage 1 the added term is zero, so life starts at swarmerStartLife.
        lifePoints = EnemyStats.swarmerStartLife + ((LevelManager.Stage - 1) / EnemyStats.swarmerLifeDivider) * EnemyStats.swarmerLifeMultiplierPerStage;
        startLife = lifePoints;
        // Damage is drawn from a range 0.5 wide whose top end grows with stage.
        hitDmg = Random.Range(EnemyStats.swarmerStartDamage - 0.5f + LevelManager.Stage / EnemyStats.swarmerDamageDividerPerStage, 
                              EnemyStats.swarmerStartDamage + LevelManager.Stage / EnemyStats.swarmerDamageDividerPerStage);

        WeaponDmg = 0;
        Speed = Mathf.Clamp(Speed, 0, EnemyStats.swarmerMaxSpeed);

        // With currentPoint at -1, this only picks StartP, the first segment's start, which the
        // heading below is computed against.
        GetNewPoints();

        textPos = Vector3.up * 0.6f - Vector3.forward;

        // The position tests choose argument signs case by case. The result is then wrapped to
        // 0..360, turned back by 90, pulled back a further 90 when below 80, and applied with an
        // extra -90 offset.
        if (!phazer)
        {
            if (myTransform.position.y > 0)
            {
                if (myTransform.position.x > 0)
                {
                    if (Mathf.Abs(myTransform.position.y - StartP.position.y) > Mathf.Abs(myTransform.position.x - StartP.position.x))
                    {
                        angle = Mathf.Atan2(myTransform.position.y - StartP.position.y, StartP.position.x - myTransform.position.x) * Mathf.Rad2Deg;
                    }
                    else angle = Mathf.Atan2(myTransform.position.y - StartP.position.y, myTransform.position.x - StartP.position.x) * Mathf.Rad2Deg;
                }
                else
                {
                    if (Mathf.Abs(myTransform.position.y - StartP.position.y) > Mathf.Abs(myTransform.position.x - StartP.position.x))
                    {
                        angle = Mathf.Atan2(myTransform.position.y + StartP.position.y, -StartP.position.x + myTransform.position.x) * Mathf.Rad2Deg;
                    }
                    else angle = Mathf.Atan2(StartP.position.y - myTransform.position.y, myTransform.position.x - StartP.position.x) * Mathf.Rad2Deg;
                }
            }
            else
            {
                if (myTransform.position.x > 0) angle = Mathf.Atan2(myTransform.position.y - StartP.position.y, myTransform.position.x - StartP.position.x) * Mathf.Rad2Deg;
                else
                {
                    if (Mathf.Abs(myTransform.position.y - StartP.position.y) > Mathf.Abs(myTransform.position.x - StartP.position.x))
                    {
                        angle = Mathf.Atan2(myTransform.position.y - StartP.position.y, StartP.position.x - myTransform.position.x) * Mathf.Rad2Deg;
                    }
                    else angle = Mathf.Atan2(StartP.position.y - myTransform.position.y, myTransform.position.x - StartP.position.x) * Mathf.Rad2Deg;
                }
            }
            
            if (angle < 0) angle = 360 + angle;
            if (angle >= 90) angle = angle - 90;
            else angle = 270 + angle;

            if (angle < 80)
            {
                angle -= 90;
            }

            myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0, 0, angle - 90), 360);
        }
    }

    /// <summary>
    /// Shows fireMat[0] to fireMat[3] on the first child for three frames each, leaving fireMat[3]
    /// in place.
    /// </summary>
    IEnumerator SwellUp()
    {
        GameObject childHead = myTransform.GetChild(0).gameObject;

        childHead.renderer.material = fireMat[0];

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        childHead.renderer.material = fireMat[1];

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        childHead.renderer.material = fireMat[2];

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        childHead.renderer.material = fireMat[3];

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame();
        }

    }

    /// <summary>
    /// Skipped entirely while Time.timeScale is zero.
    /// </summary>
    public override void Move()
    {
        Colission = true;
        if (Time.timeScale != 0)
        {
            // pausedAnimating acts as a one-shot latch. The swell, the cut to 60 percent speed and
            // the spin start only the first time the swarmer comes closer than the player's y
            // scale plus 1.5.
            if (distance < player.transform.localScale.y + 1.5f && !pausedAnimating)
            {
                swellUp = true;
                pausedAnimating = true;
                StartCoroutine("SwellUp");
                Speed = Speed * 0.6f;
            }

            if (swellUp)
            {
                myTransform.GetChild(0).Rotate(0, 0, Time.deltaTime * 60);
            }

            // Without a path, the swarmer heads straight for the origin, faces along its bearing
            // and returns before any path logic runs.
            if (DefPath == null)
            {
                myTransform.position = Vector3.MoveTowards(myTransform.position, Vector3.zero, Speed * Time.deltaTime);

                angle = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
                if (angle < 0) angle = 360 + angle;
                if (angle >= 90) angle = angle - 90;
                else angle = 270 + angle;
                myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0, 0, angle - 90), 360);

                return;
            }
            
            // Walks to the path's first start point. On arrival, segment 0 loads and GetNewPoints
            // advances currentPoint to 1.
            if (currentPoint == -1)
            {
                myTransform.position = Vector3.MoveTowards(myTransform.position, StartP.position, Speed * Time.deltaTime);

                if (myTransform.position == StartP.position)
                {
                    currentPoint = 0;
                    GetNewPoints();
                }

            }
            else
            {
                // Advances BezierTime in small steps until the curve point is at least Speed *
                // deltaTime - 0.005 from the current position. Each frame therefore covers about
                // the same distance, whatever the segment's shape.
                bool nextPoint = true;
                while (nextPoint)
                {
                    BezierTime += Time.deltaTime * Speed * Time.deltaTime;

                    // At the end of a segment, the parameter restarts and the next DefPath child
                    // loads; GetNewPoints wraps to child 0 after the last one, so the path loops.
                    if (BezierTime >= 1)
                    {
                        BezierTime = 0;
                        GetNewPoints();
                    }

                    OneMinus = 1 - BezierTime;

                    // Cubic Bezier in Bernstein form; at BezierTime 0.5 the weights are 0.125,
                    // 0.375, 0.375 and 0.125 for the start, first control, second control and end
                    // points.
                    CurveX = OneMinus * OneMinus * OneMinus * StartX + 3 * OneMinus * OneMinus * BezierTime * ControlX + 3 * OneMinus * BezierTime * BezierTime * ControlX2 + BezierTime * BezierTime * BezierTime * EndX;
                    CurveY = OneMinus * OneMinus * OneMinus * StartY + 3 * OneMinus * OneMinus * BezierTime * ControlY + 3 * OneMinus * BezierTime * BezierTime * ControlY2 + BezierTime * BezierTime * BezierTime * EndY;
                    
                    // This local distance hides the inherited field of the same name.
                    float distance = Mathf.Sqrt(Mathf.Pow(myTransform.position.x - CurveX, 2) + Mathf.Pow(myTransform.position.y - CurveY, 2));
                    
                    if (distance < Speed * Time.deltaTime - 0.005f)
                    {
                        nextPoint = true;
                    }
                    else nextPoint = false;
                }

                // The angle is taken from the new curve point back to the current position before
                // the move, then wrapped and shifted like the other headings.
                angle = Mathf.Atan2(myTransform.position.y - CurveY, myTransform.position.x - CurveX) * Mathf.Rad2Deg;
                if (angle < 0) angle = 360 + angle;
                if (angle >= 90) angle = angle - 90;
                else angle = 270 + angle;

                myTransform.position = new Vector3(CurveX, CurveY, 0);
                myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0, 0, angle - 90), 360);

            }

        }

    }

    private void SetPoints()
    {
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
    /// Does nothing without DefPath. For example, with three segments, a currentPoint of 3 wraps to
    /// 0, loads segment 0 and becomes 1.
    /// </summary>
    private void GetNewPoints()
    {
        if (DefPath != null)
        {
            if (currentPoint == -1)
            {
                StartP = DefPath.transform.GetChild(0).GetChild(0);
            }
            else
            {
                if (DefPath.transform.childCount <= currentPoint)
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
    /// Approximates the current segment's arc length by summing 20 straight chords between 21
    /// evenly spaced samples; the first sample only seeds x1 and y1.
    /// </summary>
    private float calculateDistance(){
        float t;
        int i, steps;
        float x1 = 0;
        float y1 = 0;
        float x2, y2;
        float length = 0;
        
        for(steps = 20, i = 0; i <= steps; i++){
            t = (float)i/(float)steps;
            x2 = (1-t)*(1-t)*(1-t)*StartX + 3*(1-t)*(1-t)*t* ControlX + 3*(1-t)*t*t*ControlX2 + t*t*t*EndX;
            y2 = (1-t)*(1-t)*(1-t)*StartY + 3*(1-t)*(1-t)*t* ControlY + 3*(1-t)*t*t*ControlY2 + t*t*t*EndY;
            
            if (i > 0)
            {
                float fpDistX = x2 - x1;
                float fpDistY = y2 - y1;
                length += Mathf.Sqrt(fpDistX*fpDistX+fpDistY*fpDistY);
            }
            x1 = x2;
            y1 = y2;
        }
        return length;
    }

    private void SetPath(GameObject path)
    {
        DefPath = path;
    }

    /// <summary>
    /// Also sets phazer so SetVariables keeps this orientation. The +300 on both coordinates
    /// cancels in each difference, so the angle is that of the swarmer's offset from the path's
    /// first start point.
    /// </summary>
    private void SetPath2(GameObject path)
    {
        DefPath = path;
        phazer = true;

        angle = Mathf.Atan2((myTransform.position.y + 300) - (DefPath.transform.GetChild(0).GetChild(0).position.y + 300), 
                            (myTransform.position.x + 300) - (DefPath.transform.GetChild(0).GetChild(0).position.x + 300)) * Mathf.Rad2Deg;

        if (angle < 0) angle = 360 + angle;
        if (angle >= 90) angle = angle - 90;
        else angle = 270 + angle;

        if (angle < 80)
        {
            angle -= 90;
        }

        myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0, 0, angle - 90), 360);
    }
}
