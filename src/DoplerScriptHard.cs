/*
 * Drives an enemy that travels along cubic Bezier segments read from a path object, fires
 * three-shot bursts with a flashing muzzle, and splits into mirror-image clones as its health
 * falls. SetVariables sets up stats that scale with LevelManager.Stage. Move walks to the path
 * start, then follows each segment, and starts MirrorImage when health crosses a threshold.
 * MirrorImage instantiates copies of this GameObject and hands each one the original's curve state
 * through setLots; each clone starts firing after a short freeze. Coroutines are started and
 * stopped by name string, so renaming FireWeapon, MirrorImage or SpeedFunk silently breaks those
 * calls.
 */
using UnityEngine;
using System.Collections;

public class DoplerScriptHard : EnemyScript
{
    /// <summary>
    /// Alternative path that setLots swaps in when Random.Range(0, 10) gives 6 to 9, which is 4
    /// outcomes in 10.
    /// </summary>
    public GameObject DefPath2;
    GameObject weap;
    public GameObject Mee;
    /// <summary>
    /// A value of -1 means the enemy is still heading to the path's first start point. From 0 up,
    /// it is the index of the next path child that GetNewPoints loads, wrapping to 0 past the last
    /// child.
    /// </summary>
    public int currentPoint = -1;
    Transform StartP;
    Transform ControlP;
    Transform ControlP2;
    Transform EndP;
    public ParticleSystem  Poz;
    public ParticleSystem Poz2;
    public GameObject Effelat;

    float StartX, StartY, ControlX, ControlY;
    /// <summary>
    /// Latches for the 90%, 60% and 30% health thresholds, so each one starts MirrorImage at most
    /// once.
    /// </summary>
    bool life90, life60, life30;
    float ControlX2, ControlY2;
    public DoplerScriptHard parent;
    float EndX;
    /// <summary>
    /// Set only in the non-image branch of SetVariables; Move checks it before any health
    /// threshold.
    /// </summary>
    bool dontDuplicate;
    public bool isImage;
    /// <summary>
    /// Holds the speed to restore after MirrorImage zeroes Speed and then multiplies it.
    /// </summary>
    float OldSpeed;
    float EndY, CurveX, CurveY;
    /// <summary>
    /// MirrorImage sets this to 4, and Move only checks thresholds while it is 0 or less. Nothing
    /// in this class lowers it again, so later thresholds are skipped once a mirror reaches that
    /// step.
    /// </summary>
    public int imageNumber;

    /// <summary>
    /// BezierTime runs from 0 to 1 along the current segment. xMov is a random offset in [-0.5,
    /// 0.5] added to every x coordinate in SetPoints, so enemies on the same path are spread
    /// sideways.
    /// </summary>
    float BezierDistance, BezierTime, OneMinus, xMov;
    public GameObject in1, in2, in3;

    /// <summary>
    /// Flash is a per-instance material copy whose alpha is animated and then reassigned to
    /// GunFlash.sharedMaterial.
    /// </summary>
    Material Flash;
    Renderer GunFlash;

    /// <summary>
    /// This object's own component; it is passed to each clone's setLots as the original.
    /// </summary>
    DoplerScriptHard skripta;

    /// <summary>
    /// Tints the body with a material from HitMaterial, and a val of -1 restores the original
    /// material. The tint is 5 - 20*val per channel: val 0 gives 5 (over-bright), val 0.2 gives 1,
    /// and val 0.25 gives 0.
    /// </summary>
    public override void AnimateHit(float val)
    {
        Material newMat = HitMaterial(originalMat);
        if (val != -1)
        {
            float r = 5 - (20 * val);
            newMat.SetColor("_Color", new Color(r, r, r, 1));
            Effects.renderer.material = newMat;
        }
        else
        {
            Effects.renderer.material = originalMat;
        }
    }

    /// <summary>
    /// Only a non-image starts MirrorImage at once; clones only fire.
    /// </summary>
    public override void StartCorutines()
    {
        StartCoroutine("FireWeapon");
        if (!isImage)
            StartCoroutine("MirrorImage");
    }

    /// <summary>
    /// Sets up a clone made by MirrorImage. The clone copies curve progress, path endpoints and
    /// current health from original, so it starts where original is, with the same health bar.
    /// It starts frozen for 0.7 s (see SpeedFunk).
    /// </summary>
    public void setLots(int point, bool image, DoplerScriptHard original)
    {
        // Speed 0 keeps Move from advancing the clone until SpeedFunk runs.
        Poz.Stop();
        Speed = 0;
        animation.Play("DopplerSpawn");
        currentPoint = point;
        isImage = image;
        if (image)
            parent = original;

        OneMinus = original.OneMinus;

        CurveX = original.CurveX;
        CurveY = original.CurveY;

        BezierTime = original.BezierTime;
        BezierDistance = original.BezierDistance;
        StartX = original.StartX;
        StartY = original.StartY;
        StartP = original.StartP;
        EndX = original.EndX;
        EndY = original.EndY;
        EndP = original.EndP;
        lifePoints = original.lifePoints;
        startLife = original.startLife;
        // Only DefPath changes here; the copied curve stays, so the clone leaves for DefPath2 at
        // the next GetNewPoints, which uses the copied currentPoint.
        if (Random.Range(0, 10) > 5)
        {
            DefPath = DefPath2;
            Colission = true;
        }
        myTransform.collider.enabled = true;

        if (in1 != null)
            in1.renderer.enabled = true;
        if (in2 != null)
            in2.renderer.enabled = true;
        if (in3 != null)
            in3.renderer.enabled = true;
        Poz2.Play();
        // Shrinks the health bar to lifePoints/startLife, for example 630 of 900 gives 0.7.
        if (myTransform.FindChild("hpHolder").GetChild(0) != null)
        {
             myTransform.FindChild("hpHolder").GetChild(0).FindChild("HealthHolder").localScale = new Vector3(Mathf.Clamp01(lifePoints / startLife), 1, 1);
        }

        // Scales the bar texture by the same ratio, so the texture is cropped rather than
        // squashed.
        if (myTransform.FindChild("hpHolder").GetChild(0) != null) {   
            myTransform.FindChild("hpHolder").GetChild(0).FindChild("HealthHolder").GetChild(0).transform.renderer.material.mainTextureScale = new Vector2(lifePoints / startLife, 1);
        }
        StartCoroutine("SpeedFunk");
    }

    /// <summary>
    /// After 0.7 s the clone gets the stage speed and starts firing. For example, Stage 25 gives
    /// 2.1 + 1 = 3.1, and Stage 75 gives 5.1, clamped to 5.
    /// </summary>
    IEnumerator SpeedFunk()
    {
        yield return new WaitForSeconds(0.7f);
        Speed = 2.1f + LevelManager.Stage / 25f;
        OldSpeed = Speed = Mathf.Clamp(Speed, 0, 5);
        StartCoroutine("FireWeapon");
    }

    /// <summary>
    /// Stats scale with stage: at Stage 40, hitDmg is 3 and WeaponDmg is 41. With currentPoint at
    /// -1, GetNewPoints only sets StartP here.
    /// </summary>
    protected override void SetVariables()
    {
        skripta = myTransform.GetComponent<DoplerScriptHard>();
        Colission = true;
        xMov = Random.Range(-0.5f, 0.5f);
        hitDmg = 2 + LevelManager.Stage / 40f;
        pointValue = Random.Range(10, 13);
        WeaponDmg = 1 + LevelManager.Stage;
        // The Cannon child's particleEmitter emits the shots. FindChild returns null for a missing
        // name, so .gameObject would throw.
        weap = myTransform.FindChild("Cannon").gameObject;
        GetNewPoints();
        if (Random.Range(0, 10) > 5)
        {
        }

        Effects = myTransform.FindChild("assaultBot");

        originalMat = Effects.renderer.sharedMaterial;
        textPos = Vector3.up * 1.3f;

        GunFlash = myTransform.FindChild("Flash").renderer;
        // A new Material, so alpha changes don't alter the shared asset used by other flashes.
        Flash = new Material(GunFlash.sharedMaterial);

        if (!isImage)
        {
            StartCoroutine("FireWeapon");
            Speed = 2.1f + LevelManager.Stage / 25f;
            dontDuplicate = true;
            myTransform.collider.enabled = true;
            OldSpeed = Speed = Mathf.Clamp(Speed, 0, 5);
            // For example, Stage 4 gives 700 + 200 = 900 life, and startLife keeps it for the
            // threshold checks and the health bar.
            lifePoints = 700 + LevelManager.Stage * 50;
            startLife = lifePoints;
            if (in1 != null)
                in1.renderer.enabled = true;
            if (in2 != null)
                in2.renderer.enabled = true;
            if (in3 != null)
                in3.renderer.enabled = true;
        }
    }


    public override void Move()
    {
        // With startLife 900, mirrors start below 810, 540 and 270. A big hit that crosses several
        // thresholds in one call starts several MirrorImage coroutines at once.
        if (dontDuplicate && !isImage && imageNumber <= 0)
        {
            if (lifePoints < startLife * 0.9f && !life90)
            {
                life90 = true;
                StartCoroutine("MirrorImage");
            }
            if (lifePoints < startLife * 0.6f && !life60)
            {
                life60 = true;
                StartCoroutine("MirrorImage");
            }
            if (lifePoints < startLife * 0.3f && !life30)
            {
                life30 = true;
                StartCoroutine("MirrorImage");
            }
        } 
        // Stopping runs on every call while frozen or stunned. FireWeapon is restarted only by
        // SpeedFunk, StartCorutines or the end of MirrorImage.
        if(freezed || stunned)
        {
            StopCoroutine("FireWeapon");
            StopCoroutine("MirrorImage");
        }


        if (!LevelManager.paused)
        {
            // Without a path, the enemy flies straight to the origin and turns to face away from
            // it.
            if (DefPath == null)
            {
                myTransform.position = Vector3.MoveTowards(myTransform.position, Vector3.zero, Speed * Time.deltaTime);
                // The angle is shifted by -90 degrees (plus 360 below 90) so local up points away
                // from the origin. Example: a position straight up (90 degrees) gives a rotation of
                // 0.
                float direction = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
                if (direction < 0)
                    direction = 360 + direction;
                if (direction >= 90)
                {
                    direction -= 90;
                }
                else
                {
                    direction = 270 + direction;
                }
                myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0, 0, direction), 360);
                return;
            }
            if (currentPoint == -1)
            {
                myTransform.position = Vector3.MoveTowards(myTransform.position, StartP.position, Speed * Time.deltaTime);
                // Exact equality works because MoveTowards lands on the target once it is within
                // one step.
                if (myTransform.position == StartP.position)
                {
                    currentPoint = 0;
                    GetNewPoints();
                }
                float direction = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
                if (direction < 0)
                    direction = 360 + direction;
                if (direction >= 90)
                {
                    direction -= 90;
                }
                else
                {
                    direction = 270 + direction;
                }
                myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0, 0, direction), 360);
                return;
            }
            // Sub-steps advance BezierTime up to 15 times until the curve point is roughly
            // Speed*deltaTime away. This keeps per-frame travel near constant although the curve's
            // parameter is unevenly spaced. For example, Speed 3 and deltaTime 0.02 give a 0.06
            // step, and the loop stops once the distance reaches 0.055.
            bool reAdjust = true;
            int subSteps = 0;
            while (reAdjust && subSteps < 15)
            {
                subSteps++;
                BezierTime = BezierTime + Time.deltaTime * Speed * Time.deltaTime;
                // At the segment end, t resets and GetNewPoints loads and advances to the next
                // segment.
                if (BezierTime >= 1)
                {
                    BezierTime = 0;
                    GetNewPoints();
                }
                OneMinus = 1 - BezierTime;
                // Cubic Bezier point: at t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125 for
                // start, control 1, control 2 and end.
                CurveX = Mathf.Pow(OneMinus, 3) * StartX + 3 * Mathf.Pow(OneMinus, 2) * BezierTime * ControlX + 3 * (OneMinus) * Mathf.Pow(BezierTime, 2) * ControlX2 + Mathf.Pow(BezierTime, 3) * EndX;
                CurveY = Mathf.Pow(OneMinus, 3) * StartY + 3 * Mathf.Pow(OneMinus, 2) * BezierTime * ControlY + 3 * (OneMinus) * Mathf.Pow(BezierTime, 2) * ControlY2 + Mathf.Pow(BezierTime, 3) * EndY;
                float distToChange = Mathf.Sqrt(Mathf.Pow((myTransform.position.x - CurveX), 2) +
                                  Mathf.Pow((myTransform.position.y - CurveY), 2));
                if (distToChange < Speed * Time.deltaTime - 0.005f)
                {
                    reAdjust = true;
                }
                else {
                    reAdjust = false;
                }
            }
            reAdjust = false;
            // Facing is taken from the position before it moves to the new curve point.
            float direction2 = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
            if (direction2 < 0)
                direction2 = 360 + direction2;
            if (direction2 >= 90)
            {
                direction2 -= 90;
            }
            else
            {
                direction2 = 270 + direction2;
            }
            myTransform.position = new Vector3(CurveX, CurveY, 0);
            myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0, 0, direction2), 360);
        }
        else {
            StopCoroutine("FireWeapon");
        }
    }

	/// <summary>
	/// Timeline: after 1 s the enemy is stopped, made uncollidable and animated. Clones appear at
	/// about 2.4, 2.8, 3.2 and 3.4 s. Speed is restored at 3.6 s and the collider at 4.3 s, then 1
	/// to 3 s pass before firing resumes.
	/// </summary>
	IEnumerator MirrorImage() {
        PlayerScript.waitImMirroring = true;
        OldSpeed = Speed;
        Flash.color = new Color(1, 1, 1, 0);
        GunFlash.sharedMaterial = Flash;
        yield return new WaitForSeconds(1);
        StopCoroutine("FireWeapon");
        Flash.color = new Color(1, 1, 1, 0);
        myTransform.collider.enabled = false;
        GunFlash.sharedMaterial = Flash;
        Speed = 0;
        myTransform.animation.Play("crazyAnim");
        Poz.Play();
        yield return new WaitForSeconds(1);
        imageNumber = 4;
        yield return new WaitForSeconds(0.4f);
        Poz.Stop();
        // The original races at 47 times its speed while spawning, and each clone copies the curve
        // state at its own moment, so the copies end up strung out along the path.
        Speed = OldSpeed * 47;
        GameObject copy = Instantiate(myTransform.gameObject) as GameObject;
        if (copy != null)
        {
            copy.GetComponent<DoplerScriptHard>().setLots(currentPoint, true, skripta);
        }
        yield return new WaitForSeconds(0.4f);
        if (copy != null)
        {
            copy = Instantiate(myTransform.gameObject) as GameObject;
        }
        if (copy != null)
        {
            copy.GetComponent<DoplerScriptHard>().setLots(currentPoint, true, skripta);
        }
        yield return new WaitForSeconds(0.4f);
        copy = Instantiate(myTransform.gameObject) as GameObject;
        if (copy != null)
        {
            copy.GetComponent<DoplerScriptHard>().setLots(currentPoint, true, skripta);
        }
        yield return new WaitForSeconds(0.2f);
        copy = Instantiate(myTransform.gameObject) as GameObject;
        if (copy != null)
        {
            copy.GetComponent<DoplerScriptHard>().setLots(currentPoint, true, skripta);
        }
        yield return new WaitForSeconds(0.2f);
        Poz2.Play();
        animation.Stop();
        animation.Play("DopplerSpawn");
        Speed =OldSpeed;
        yield return new WaitForSeconds(0.7f);
        myTransform.collider.enabled = true;
        // The int overload Random.Range(1, 4) gives 1, 2 or 3 seconds.
        yield return new WaitForSeconds(Random.Range(1, 4));
        StartCoroutine("FireWeapon");
        PlayerScript.waitImMirroring = false;
        yield return new WaitForSeconds(Random.Range(1, 4));
    }

    /// <summary>
    /// Each loop waits 4 to 7 s plus 0.2 s, then plays about a 0.49 s burst. In it, the flash alpha
    /// ramps to 0.9 and one particle is emitted three times.
    /// </summary>
    IEnumerator FireWeapon()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(4f,7f));
            yield return new WaitForSeconds(0.2f);
            // Restores the stage speed on each cycle. MirrorImage stops this coroutine before
            // zeroing Speed, so the reset does not cut into the freeze.
            Speed = Mathf.Clamp(2.1f + LevelManager.Stage / 25f, 0, 5);
            if (!stunned && !freezed)
            {
                GunFlash.enabled = true;
                Flash.color = new Color(1, 1, 1, 0.1f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.05f);
                Flash.color = new Color(1, 1, 1, 0.6f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.05f);
                Flash.color = new Color(1, 1, 1, 0.9f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.03f);
                weap.particleEmitter.Emit(1);
                Flash.color = new Color(1, 1, 1, 0.6f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.05f);
                Flash.color = new Color(1, 1, 1, 0.3f);
                GunFlash.sharedMaterial = Flash;
                Flash.color = new Color(1, 1, 1, 0.6f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.05f);
                Flash.color = new Color(1, 1, 1, 0.9f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.03f);
                weap.particleEmitter.Emit(1);
                Flash.color = new Color(1, 1, 1, 0.6f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.05f);
                Flash.color = new Color(1, 1, 1, 0.3f);
                GunFlash.sharedMaterial = Flash;
                Flash.color = new Color(1, 1, 1, 0.6f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.05f);
                Flash.color = new Color(1, 1, 1, 0.9f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.03f);
                weap.particleEmitter.Emit(1);
                Flash.color = new Color(1, 1, 1, 0.6f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.05f);
                Flash.color = new Color(1, 1, 1, 0.3f);
                GunFlash.sharedMaterial = Flash;
                yield return new WaitForSeconds(0.05f);
                Flash.color = new Color(1, 1, 1, 0);
                GunFlash.sharedMaterial = Flash;
                GunFlash.enabled = false;
            }
        }
    }

    /// <summary>
    /// Becoming visible again re-enables collision but does not restart firing.
    /// </summary>
    void OnBecameVisible()
    {
        if (!Colission)
        {
            Colission = true;
        }
    }


    void OnBecameInvisible()
    {
        if (Colission)
        {
            Colission = false;
            StopCoroutine("FireWeapon");
        }
    }


    /// <summary>
    /// Caches the four control positions with the xMov offset, so Move and calculateDistance use
    /// plain floats.
    /// </summary>
    void SetPoints()
    {
        StartX = StartP.position.x + xMov;
        StartY = StartP.position.y;
        EndX = EndP.position.x + xMov;
        EndY = EndP.position.y;
        ControlX = ControlP.position.x + xMov;
        ControlY = ControlP.position.y;
        ControlX2 = ControlP2.position.x + xMov;
        ControlY2 = ControlP2.position.y;
        calculateDistance();
    }

    /// <summary>
    /// At -1 only StartP is set, from the first child's first child. Otherwise the segment's
    /// children 0 to 3 are start, control 1, control 2 and end. For example, with 3 segments and
    /// currentPoint 3, it wraps to segment 0 and currentPoint becomes 1.
    /// </summary>
    void GetNewPoints()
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
    /// Approximates arc length by summing 20 straight chords between 21 evenly spaced samples in t.
    /// The result is exact when all four points lie on one line in order.
    /// </summary>
    float calculateDistance()
    {
        float t;
        int i, NUMBER_OF_POINTS;
        float x, y;

        float xPrevious = 0;
        float yPrevious = 0;
        float length = 0;

        for (NUMBER_OF_POINTS = 20, i = 0; i <= NUMBER_OF_POINTS; i++)
        {
            t = (float)i / (float)NUMBER_OF_POINTS;

            x = Mathf.Pow(1 - t, 3) * StartX + 3 * Mathf.Pow(1 - t, 2) * t * ControlX +
                 3 * (1 - t) * Mathf.Pow(t, 2) * ControlX2 + Mathf.Pow(t, 3) * EndX;
            y = Mathf.Pow(1 - t, 3) * StartY + 3 * Mathf.Pow(1 - t, 2) * t * ControlY +
                 3 * (1 - t) * Mathf.Pow(t, 2) * ControlY2 + Mathf.Pow(t, 3) * EndY;
            if (i > 0)
            {
                float xDelta = x - xPrevious;
                float yDelta = y - yPrevious;
                length += Mathf.Sqrt(xDelta * xDelta + yDelta * yDelta);
            }
            xPrevious = x;
            yPrevious = y;
        }
        return length;
    }

    /// <summary>
    /// A null path makes Move head to the origin instead.
    /// </summary>
    void SetPath(GameObject path)
    {
        DefPath = path;
    }
}
