/*
 * Turns presses on three on-screen weapon buttons, keyboard keys and a Moga controller into the
 * clone, laser and mega attacks, and reports them to PlayerScript, LevelManager and enemies
 * through static fields and SendMessage. Awake and Start cache scene objects by name and place
 * this object and its first two children near the bottom-right corner, then Update polls input
 * every frame. A touch arms a weapon on Began and fires it on Ended only when both raycasts hit
 * the same button, and firing runs timed coroutines. Each button has a cooldown flag, a glow
 * animation and a collider, and firing one weapon from a button or the controller locks the other
 * two for 0.5 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperWeapons : MonoBehaviour
{
    /// <summary>
    /// Set by a touch Began on MegaImg while chargedBlast is at least 0.5. A later Ended on the
    /// same button fires the mega blast only while it is set. FireSuperWeapon clears it once the
    /// blast lands; the Ended handler does not.
    /// </summary>
    private bool ActivePMega;
    /// <summary>
    /// General armed flag. A touch Began on an enabled button sets it, and every touch Ended clears
    /// it, so a weapon stays armed for one press only. On the E key path it is set just before
    /// FireWeaponPower starts, and that coroutine reads it before its first yield.
    /// </summary>
    private bool ActiveP;

    /// <summary>
    /// Set only by a touch Began on CloneImg while cloneTimer is 0, and the matching Ended needs it
    /// to fire the clone. Other attacks and every Ended clear it.
    /// </summary>
    private bool ReadyClone;
    public Material Mat1;
    public Material Mat2;
    /// <summary>
    /// True from the start of a FadeIn until the end of FadeOut. While it is true, holding E
    /// doesn't start another FadeIn.
    /// </summary>
    private bool isFading;

    private GameObject cameraP;
    private float aspectRatioH;
    private float aspectRatioW;
    public GameObject player;
    private float cameraSize;
    /// <summary>
    /// 0 means the clone is available. Firing stores Time.time, and UpaliCloneMagiju puts it back
    /// to 0 when the clone cooldown ends. The touch path checks for 0 on both Began and Ended.
    /// </summary>
    private float cloneTimer;

    /// <summary>
    /// Button name from the latest touch Began, kept only when it is one of the four buttons and
    /// emptied otherwise. It is one field for all fingers, so a second finger's Began replaces the
    /// first finger's target.
    /// </summary>
    private string rez;
    /// <summary>
    /// Name under the finger at touch Ended. A button acts only when this equals rez.
    /// </summary>
    private string clickedOn;
    public GameObject superCharger;
    private ParticleSystem systemCharger;
    private Transform myTransform;

    /// <summary>
    /// Screen centre in pixels, computed with integer division (1280 x 720 gives 640 and 360).
    /// Pointer positions are shifted by these values before being scaled to world units.
    /// </summary>
    private float scrnCntrY = Screen.height / 2;
    private float scrnCntrX = Screen.width / 2;

    /// <summary>
    /// renderer1, renderer2 and renderer3 hold the MeshFilters of CloneImg, FireImg and MegaImg.
    /// Their colliders gate touches, because RaycastFunct can only report a button whose collider
    /// is enabled. Each one's first child carries the SalvoGlow cooldown animation.
    /// </summary>
    private MeshFilter renderer1;
    private MeshFilter renderer2;
    private MeshFilter renderer3;
    private GUITexture ClonePower;
    private GUITexture FirePower;
    /// <summary>
    /// Button size in pixels, used by Start to lay out the cluster.
    /// </summary>
    private float SizeofPowers;
    private bool isReadyOne = true;
    private bool isReadyTwo = true;
    private bool isReady3 = true;
    private Mesh fullTextureSalvo;
    private Mesh fillingTextureSalvo;
    private Mesh fullTextureBlast;
    private Mesh fillingTextureBlast;
    private Mesh fullTextureMega;
    private Mesh fillingTextureMega;

    public Texture fullBlast;
    public Texture offBlast;
    /// <summary>
    /// The one material AnimateButton can restore. In this class only the pause button is passed to
    /// AnimateButton.
    /// </summary>
    private Material save;
    private GameObject laserSound;
    private GameObject MegaBlastSound;
    private GameObject DTurretSound;
    private GameObject ClicksSound;
    private Moga_ControllerManager mControllerManager;
    /// <summary>
    /// Cooldown flags for the clone, laser and mega buttons. Each is set by UgasiCloneMagijuNaSec,
    /// UgasiLaserMagijuNaSec or UgasiMegaMagijuNaSec and cleared by the matching Invoke. Moga input
    /// checks these flags directly, while touch input relies on the disabled collider instead.
    /// </summary>
    private bool cloneIsInCoolDown;
    private bool laserIsInCoolDown;
    private bool megaIsInCoolDown;



    /// <summary>
    /// Onoff 1 saves a copy of the button's shared material and swaps in a copy at alpha 0.8. Any
    /// other value puts the saved copy back, if one was saved. Only one material is saved at a
    /// time, so a second press before release overwrites it.
    /// </summary>
    private void AnimateButton(GameObject btn, int Onoff)
    {

        if (Onoff == 1)
        {
            save = new Material(btn.renderer.sharedMaterial);
            Material faded = new Material(btn.renderer.sharedMaterial);

            faded.color = new Color(save.color.r, save.color.g, save.color.b, 0.8f);

            btn.renderer.sharedMaterial = faded;
        }
        else if (save != null)
        {
            btn.renderer.sharedMaterial = save;
        }
    }

    /// <summary>
    /// Casts a ray from the main camera through a screen point and returns the name of the first
    /// collider hit within 30 units, or an empty string when nothing is hit. Callers match on these
    /// names, so renaming a button object in the scene breaks its handling, and a disabled collider
    /// makes a button untouchable.
    /// </summary>
    private string RaycastFunct(Vector3 tach)
    {


        RaycastHit hit;

        Ray ray = Camera.main.ScreenPointToRay(tach + (Vector3.forward * 4.71f));
        if (Physics.Raycast(ray, out hit, 30))
        {


            return hit.transform.name;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Caches objects by name. GameObject.Find only finds active objects, so every named button
    /// must exist and be active when Awake runs, or the chained GetComponent call throws. Start may
    /// deactivate the buttons afterwards. Only the Moga manager is looked up optionally.
    /// </summary>
    void Awake()
    {

        if (GameObject.Find("MogaControllerManager") != null)
        {
            mControllerManager = GameObject.Find("MogaControllerManager").GetComponent<Moga_ControllerManager>();
        }
        // Starts with no cooldowns, so each button can fire once its stat allows.
        cloneIsInCoolDown = laserIsInCoolDown = megaIsInCoolDown = false;
        ActivePMega = false;
        fillingTextureSalvo = GameObject.Find("button_Salvo_Off").GetComponent<MeshFilter>().mesh;
        fullTextureSalvo = GameObject.Find("button_Salvo_On").GetComponent<MeshFilter>().mesh;
        fillingTextureBlast = GameObject.Find("button_Blast_Off").GetComponent<MeshFilter>().mesh;
        fullTextureBlast = GameObject.Find("button_Blast_On").GetComponent<MeshFilter>().mesh;
        fillingTextureMega = GameObject.Find("button_Mega_Off").GetComponent<MeshFilter>().mesh;
        fullTextureMega = GameObject.Find("button_Mega_On").GetComponent<MeshFilter>().mesh;
        myTransform = transform;

        renderer1 = GameObject.Find("CloneImg").GetComponent<MeshFilter>();
        renderer2 = GameObject.Find("FireImg").GetComponent<MeshFilter>();
        renderer3 = GameObject.Find("MegaImg").GetComponent<MeshFilter>();

    }
    /// <summary>
    /// Lays out the button cluster, caches the sounds and the camera, and shows or hides each
    /// button from the PlayerScript stats. It needs Awake to have filled myTransform and
    /// renderer1-3. It sets aspectRatioH and aspectRatioW, which the pointer conversions in Update
    /// and the coroutines depend on.
    /// </summary>
    void Start()
    {
        // The aim's particle renderer starts enabled. FireWeaponPower enables it again for each
        // shot and hides it afterwards.
        myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(1).transform.particleSystem.renderer.enabled = true;
        ReadyClone = true;
        laserSound = GameObject.Find("WaterCannonSound");
        MegaBlastSound = GameObject.Find("BlastSound");
        DTurretSound = GameObject.Find("CloneSound");
        ClicksSound = GameObject.Find("ClicksSound");


        for (int i = 0; i < myTransform.GetChild(1).childCount; i++)
        {
            Input.multiTouchEnabled = true;
        }

        cameraP = GameObject.Find("Main Camera");

        ActiveP = false;
        // Outside the story scene the super-power flag starts cleared. In the story scene whatever
        // value it already holds is kept.
        if (Application.loadedLevelName != "StoryScene")
        {
            PlayerScript.ActiveSupperPower = false;
        }
        cameraSize = cameraP.camera.orthographicSize;

        // Pixels per world unit from the orthographic half-height. For example, a 720-pixel screen
        // with size 5 gives 720 / 10 = 72.
        aspectRatioH = Screen.height / (cameraSize * 2);
        aspectRatioW = aspectRatioH * (Screen.width / Screen.height);

        // Screen.height is an int, so the division truncates. For example, 720 gives 102.
        SizeofPowers = Screen.height / 7;

        // Screen-pixel anchor of the cluster: one button width plus 10 px in from the right edge
        // and one button height up from the bottom, e.g. (1168, 102) on a 1280 x 720 screen.
        Vector2 mouseP = new Vector2((Screen.width) - (SizeofPowers) - 10, SizeofPowers);

        systemCharger = superCharger.transform.particleSystem;


        // Each position takes the anchor and moves it by half a button; the root instead moves
        // down by a 24th of the screen height. It then subtracts the screen centre and divides by
        // aspectRatioW to get world units. The two children sit at z -1 with nudges of 0.01 and
        // 0.013 units.
        myTransform.position = new Vector3((((mouseP.x + SizeofPowers / 2f) - scrnCntrX) / aspectRatioW), (((mouseP.y - Screen.height / 24) - scrnCntrY) / aspectRatioW), 0f);
        myTransform.GetChild(0).position = new Vector3((((mouseP.x + SizeofPowers / 2f) - scrnCntrX) / aspectRatioW), (((mouseP.y + SizeofPowers / 2f) - scrnCntrY) / aspectRatioW) - 0.01f, -1f);
        myTransform.GetChild(1).position = new Vector3((((mouseP.x + SizeofPowers / 2f) - scrnCntrX) / aspectRatioW) - 0.013f, (((mouseP.y + SizeofPowers / 2f) - scrnCntrY) / aspectRatioW) - 0.01f, -1f);
        // Parks this child at the player's x and y but at z -20. FireSuperWeapon later moves it
        // onto the player and plays its particles, and FireWeaponPower sets its z to 0.
        myTransform.GetChild(1).GetChild(2).transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -20f);

        isReadyOne = true;
        isReadyTwo = true;

        // The story scene starts all three stats below their button thresholds, so all three
        // buttons start hidden there. ActivateSalvo, ActivateBlast and ActiveSuper raise the stats
        // past those thresholds.
        if (Application.loadedLevelName == "StoryScene")
        {
            PlayerScript.cloneDmg = 2f;
        }
        if (Application.loadedLevelName == "StoryScene")
        {
            PlayerScript.iceDmg = 2f;
            PlayerScript.chargedBlast = .4f;
        }
        // Mega threshold: chargedBlast must be at least 0.5, the same bound the touch and Moga
        // checks in Update use.
        if (PlayerScript.chargedBlast < .5f)
        {
            renderer3.gameObject.SetActive(false);
            isReady3 = true;
        }
        else
        {
            renderer3.renderer.enabled = true;
            renderer3.transform.collider.enabled = true;
        }

        // visibleButtons counts the visible Clone and Fire buttons. It is only decreased and never
        // read.
        int visibleButtons = 2;
        // The clone button shows only at cloneDmg 50 or more, the same bound Update checks. For
        // example, the story scene's 2 hides it, and ActivateSalvo's 120 passes.
        if (PlayerScript.cloneDmg < 50f)
        {
            visibleButtons--;
            renderer1.gameObject.SetActive(false);
        }
        else
        {
            renderer1.transform.collider.enabled = true;
       renderer1.renderer.enabled = true;
        }

        // The fire button needs iceDmg strictly above 4, so exactly 4 still hides it. Update uses
        // the same bound.
        if (PlayerScript.iceDmg <= 4)
        {
            visibleButtons--;
            renderer2.gameObject.SetActive(false);
        }
        else
        {
            renderer2.transform.collider.enabled = true;
            renderer2.renderer.enabled = true;
        }
    }
    /// <summary>
    /// Sets chargedBlast to 1, past the 0.5 mega threshold, and enables the mega button's collider
    /// so raycasts can hit it.
    /// </summary>
    public void ActiveSuper()
    {
       
        isReady3 = true;
        PlayerScript.chargedBlast = 1f;
        isReady3 = true;
        renderer3.gameObject.collider.enabled = true;
        renderer3.gameObject.collider.enabled = true;
    }
    /// <summary>
    /// Clone activation. In the story scene it first tells LevelManager ActivatedTurret. After a
    /// short WaitForSeconds, which doesn't elapse while Time.timeScale is 0, it plays the clone
    /// sound and sends SecondGun to the player.
    /// </summary>
    private IEnumerator Yea()
    {
        if (Application.loadedLevelName == "StoryScene")
            GameObject.Find("Manager").GetComponent<LevelManager>().SendMessage("ActivatedTurret");
        yield return new WaitForSeconds(.001f);

        if (SoundManager.soundOn)
            DTurretSound.audio.Play();
        player.SendMessage("SecondGun");
    }

    /// <summary>
    /// Converts a screen point to world offsets from the screen centre and reports whether it lies
    /// strictly inside a square of half-width tolerance around pos2. For example, tolerance 1
    /// around (0,0) accepts (0.5, -0.5) but not (1, 0).
    /// </summary>
    private bool isInside(Vector3 pos, Vector3 pos2, float tolerance)
    {
        pos = new Vector2(pos.x - scrnCntrX, pos.y - scrnCntrY);
        float posX = pos.x / aspectRatioW;
        float posY = pos.y / aspectRatioH;

        if (pos2.x - tolerance < posX && posX < pos2.x + tolerance)
            if (pos2.y + tolerance > posY && posY > pos2.y - tolerance)
                return true;
        return false;
    }
    /// <summary>
    /// Shows and aims the targeting cannon while E is held. It does nothing when
    /// LevelManager.ReadySuperWeapon is true. It sets isFading, which only FadeOut clears, so
    /// Update starts it once per hold.
    /// </summary>
    private IEnumerator FadeIn(Vector2 Newposition)
    {
        if (!LevelManager.ReadySuperWeapon)
        {
            isFading = true;
            myTransform.GetChild(1).GetChild(3).GetChild(0).transform.renderer.enabled = true;
            // Pointer pixels relative to the screen centre, scaled to world units. The heading
            // below also adds the camera's y position to the vertical offset.
            Vector2 pos = new Vector2(Newposition.x - scrnCntrX, Newposition.y - scrnCntrY);
            float posX = (pos.x / aspectRatioW);
            float posY = pos.y / aspectRatioH;

            //https://forum.unity3d.com/threads/mouse-direction.48959/
            float angle = Mathf.Atan2(posY + cameraP.transform.position.y, posX) * Mathf.Rad2Deg;

            // Turns the atan2 heading, measured from screen right, into one measured from screen
            // up. Negative results wrap into 0-360, then 90 is subtracted, or 270 added for
            // results below 90. Straight up gives 90, then 0; left gives 180, then 90; right gives
            // 0, then 270.
            if (angle < 0.0f) angle = 360 + angle;
            if (angle >= 90f)
                angle = angle - 90f;
            else
            {
                angle = 270 + angle;

            }

            // A RotateTowards step of 360 degrees always reaches its target, so this sets the aim
            // rotation to the computed angle outright.
            myTransform.GetChild(1).GetChild(3).rotation = Quaternion.RotateTowards(transform.GetChild(1).GetChild(3).transform.rotation, Quaternion.Euler(0, 0, angle), 360f);

            // Rewinds CannonAnim to the start at normal speed before playing it forward.
            // FireWeaponPower leaves the speed at -1, so both values must be reset here.
            myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation["CannonAnim"].time = 0;
            myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation["CannonAnim"].speed = 1;
            StartCoroutine( myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation.Play("CannonAnim", false, what => { }));
            // DateTime.Now waits measure wall-clock time and ignore Time.timeScale. The yield
            // returns null, so the loop resumes once per frame until the deadline passes.
            DateTime timeToShowNextElement = DateTime.Now.AddSeconds(.1f);
            while (DateTime.Now < timeToShowNextElement)
            {
                yield return null;
            }
            // Swaps in a fully transparent copy of the aim material and moves the aim to z -0.2
            // before fading in.
            Material star = new Material(myTransform.GetChild(1).GetChild(3).GetChild(0).transform.renderer.material);
            Material nov = new Material(star);
            nov.color = new Color(nov.color.r, nov.color.g, nov.color.b, 0f);
            myTransform.GetChild(1).GetChild(3).GetChild(0).transform.renderer.material = nov;
            myTransform.GetChild(1).GetChild(3).transform.position = new Vector3(0, 0, -.2f);
            // Raises alpha by 0.025 per step, about 40 steps from 0 to 1. Each step waits at least
            // 3 ms and at least one frame, so at 60 frames per second the fade takes around two
            // thirds of a second.
            while (nov.color.a < 1f)
            {
                nov.color = new Color(nov.color.r, nov.color.g, nov.color.b, nov.color.a + .025f);
                myTransform.GetChild(1).GetChild(3).GetChild(0).transform.renderer.sharedMaterial = nov;
                timeToShowNextElement = DateTime.Now.AddSeconds(.003f);
                while (DateTime.Now < timeToShowNextElement)
                {
                    yield return null;
                }
            }
            timeToShowNextElement = DateTime.Now.AddSeconds(.02f);
            while (DateTime.Now < timeToShowNextElement)
            {
                yield return null;
            }
        }
    }
    /// <summary>
    /// Hides the aim 0.1 s after it starts and leaves a transparent material on it. It moves the
    /// aim to z -20 after another 0.8 s and clears isFading 0.02 s later. These are WaitForSeconds
    /// waits, so a pause stretches them.
    /// </summary>
    private IEnumerator FadeOut()
    {

        yield return new WaitForSeconds(.1f);
        Material star = new Material(myTransform.GetChild(1).GetChild(3).GetChild(0).transform.renderer.material);
        Material nov = new Material(star);
        nov.color = new Color(nov.color.r, nov.color.g, nov.color.b, 0f);

        myTransform.GetChild(1).GetChild(3).GetChild(0).transform.renderer.enabled = false;
        myTransform.GetChild(1).GetChild(3).GetChild(0).transform.renderer.material = nov;
        
        yield return new WaitForSeconds(.8f);
        myTransform.GetChild(1).GetChild(3).transform.position = new Vector3(0, 0, -20f);
        yield return new WaitForSeconds(.02f);
        isFading = false;
    }
    /// <summary>
    /// Runs only until the level ends. While paused, the Moga and touch checks are skipped, but the
    /// Q, W and E keys are still read. Escape, the Moga Start button and the touch pause button all
    /// pause by setting Time.timeScale to 0 and LevelManager.paused.
    /// </summary>
    void Update()
    {
        if (!LevelManager.LevelFinished)
        {

            // Q fires the clone at once, with no stat, timer or cooldown check, and starts the
            // clone cooldown.
            if (Input.GetKeyUp("q")) // Clone
            {
                ReadyClone = false;
                if (Application.loadedLevelName != "StoryScene")
                {
                    PlayerScript.ActiveSupperPower = false;
                }
                cloneTimer = Time.time;

                isReadyOne = false;
                StartCoroutine("Yea");
                UgasiCloneMagijuNaSec(PlayerScript.cloneCoolDown);

            }
            // W starts the same FireSuperWeapon sequence the mega button uses, without the
            // chargedBlast or cooldown checks.
            if (Input.GetKeyUp("w")) // Fire
            {
                ActiveP = false;
                ReadyClone = false;
                StartCoroutine(FireSuperWeapon(2));

            }
            // Every frame E is held, this starts FadeIn unless one is already running and stops
            // the blast sound. It then re-aims the cannon at the mouse with FadeIn's heading
            // mapping and stops player movement.
            if (Input.GetKey("e")) // Mega
            {
                Vector2 mouseP = Input.mousePosition;

                if (!isFading)
                {
                    StartCoroutine(FadeIn(Input.mousePosition));

                }

                if (SoundManager.soundOn)
                    MegaBlastSound.audio.Stop();
                Vector2 pos = new Vector2(mouseP.x - scrnCntrX, mouseP.y - scrnCntrY);
                float posX = (pos.x / aspectRatioW);
                float posY = pos.y / aspectRatioH;
                //https://forum.unity3d.com/threads/mouse-direction.48959/
                float angle = Mathf.Atan2(posY + cameraP.transform.position.y, posX) * Mathf.Rad2Deg;

                if (angle < 0.0f) angle = 360 + angle;
                if (angle >= 90f)
                    angle = angle - 90f;
                else
                {
                    angle = 270 + angle;

                }

                PlayerScript.DontMove = true;
                
                myTransform.GetChild(1).GetChild(3).rotation = Quaternion.RotateTowards(transform.GetChild(1).GetChild(3).transform.rotation, Quaternion.Euler(0, 0, angle), 360f);
            }

            // Releasing E fires. In the story scene it fires only while
            // LevelManager.ReadySuperWeapon is false; otherwise it just lets the player move
            // again.
            if (Input.GetKeyUp("e")) // Mega
            {
                // StartCoroutine runs FireWeaponPower up to its first yield, and its ActiveP check
                // comes before that yield. The check therefore sees this true value before the
                // reset at the end of this block.
                ActiveP = true;
                ReadyClone = false;
                if (Application.loadedLevelName != "StoryScene")
                {
                    PlayerScript.ActiveSupperPower = false;
                }
                // Moves this child 20 units along its local -z. The blast later moves it onto the
                // player and tags it SuperIce.
                myTransform.GetChild(1).GetChild(1).Translate(0, 0, -20f);

                if (Application.loadedLevelName == "StoryScene")
                {
                    if (!LevelManager.ReadySuperWeapon)
                    {
                        StartCoroutine(FireWeaponPower(Input.mousePosition));
                    }
                    else
                    {
                        PlayerScript.DontMove = false;
                    }
                }
                else
                {
                    StartCoroutine(FireWeaponPower(Input.mousePosition));

                }

                if (Application.loadedLevelName != "StoryScene")
                {
                    PlayerScript.ActiveSupperPower = false;
                }
                ActiveP = false;
            }
            if (Input.GetKeyUp("p"))
            {
                Debug.Log(!LevelManager.paused + "#");
            }

            if (!LevelManager.paused)
            {
                // Escape pauses only outside the story scene.
                if (Input.GetKeyUp(KeyCode.Escape) && Application.loadedLevelName != "StoryScene")
                {
                    if (SoundManager.soundOn)
                        ClicksSound.audio.Play();
                    Time.timeScale = 0f;
                    LevelManager.paused = true;
                }
                // Y fires the mega blast, X the laser and B the clone. Each is gated by the same
                // stat threshold as its on-screen button and by its cooldown flag. Start pauses.
                // mControllerManager is found in Awake only when the MogaControllerManager object
                // exists.
                if (Moga_Input.isConnected)
                {
                    if (PlayerScript.chargedBlast >= .5f && Moga_Input.GetKeyUp(mControllerManager.p1ButtonY) && !megaIsInCoolDown)  // Mega
                    {
                        ReadyClone = false;
                        if (Application.loadedLevelName != "StoryScene")
                        {
                            PlayerScript.ActiveSupperPower = false;
                        }

                        StartCoroutine("FireSuperWeapon", 1);
                        // Locks the mega button for its own cooldown and the other two for 0.5 s.
                        // A button already cooling down keeps its current timer, because the
                        // cooldown methods ignore calls while their flag is set.
                        UgasiMegaMagijuNaSec(PlayerScript.megaCoolDown);
                        UgasiCloneMagijuNaSec(.5f);
                        UgasiLaserMagijuNaSec(.5f);
                        
                    }
                    if (Moga_Input.GetKeyUp(mControllerManager.p1ButtonStart))
                    {
                        // Restores the pause button's material saved by an earlier touch press, if
                        // any, before pausing.
                        AnimateButton(GameObject.Find("ButtonPause"), 2);
                        if (SoundManager.soundOn)
                            ClicksSound.audio.Play();
                        Time.timeScale = 0f;
                        LevelManager.paused = true;
                    }
                    if (Moga_Input.GetKeyUp(mControllerManager.p1ButtonX) && !laserIsInCoolDown && PlayerScript.iceDmg > 4 )// Fire 
                    {
                        Debug.Log("DIVLJAJ");
               
                        player.SendMessage("UpaliLaser");
                        // The laser stops after PlayerScript.laserDuration. The laser cooldown
                        // starts at the same moment, so the two timers run in parallel.
                        Invoke("UgasiLaser", PlayerScript.laserDuration);
                        UgasiLaserMagijuNaSec(PlayerScript.laserCoolDown);
                        if (SoundManager.soundOn)
                            laserSound.audio.Play();
                        UgasiCloneMagijuNaSec(.5f);
                        UgasiMegaMagijuNaSec(.5f);
                        ReadyClone = false;
                        ActiveP = false;
                    }
                    if (Moga_Input.GetKeyUp(mControllerManager.p1ButtonB) && !cloneIsInCoolDown && PlayerScript.cloneDmg >= 50)
                    {
                        ReadyClone = false;
                        PlayerScript.ActiveSupperPower = false;
                        cloneTimer = Time.time;

                        isReadyOne = false;
                        Debug.Log("YYEEEEAAAH VELSANEX");
                        StartCoroutine("Yea");
                        UgasiCloneMagijuNaSec(PlayerScript.cloneCoolDown);
                        UgasiMegaMagijuNaSec(.5f);
                        UgasiLaserMagijuNaSec(.5f);
                    }
                }

                // A touch is handled in two phases. Began raycasts the finger, keeps the result
                // only for the four buttons and arms the matching weapon if its stat allows. Ended
                // raycasts again and acts only on the same button as rez, so sliding off a button
                // cancels it.
                if (Input.touchCount > 0)
                {
                    foreach (Touch touch in Input.touches)
                    {

                        if (touch.phase == TouchPhase.Began)
                        {


                            rez = clickedOn = RaycastFunct(new Vector3(touch.position.x, touch.position.y, 0));

                            // The pause button is faded on press. It is restored on release only
                            // when the finger is still over it.
                            if (rez == "ButtonPause")
                                AnimateButton(GameObject.Find(rez), 1);
                            if (rez != "MegaImg" && rez != "FireImg" && rez != "CloneImg" && rez != "ButtonPause")
                            {
                                rez = String.Empty;
                            }


                            #region Mega
                            if (PlayerScript.chargedBlast >= .5f && rez == "MegaImg") // Mega
                            {
                                ActivePMega = true;
                                ActiveP = true;

                            }
                            #endregion

                            #region Fire
                            // Touching fire sets ActiveSupperPower at once, on press rather than
                            // release.
                            if (PlayerScript.iceDmg > 4 && rez == "FireImg") // Fire
                            {
                                ActiveP = true;
                                Debug.Log("ICEDMG");
                                PlayerScript.ActiveSupperPower = ActiveP;
                            }
                            #endregion


                            #region Clone
                            // The clone can be armed only while cloneTimer is 0, that is, outside
                            // its cooldown.
                            if (PlayerScript.cloneDmg >= 50f && rez == "CloneImg" && cloneTimer == 0f) // Clone
                            {
                                ActiveP = true;
                                cloneTimer = 0f;
                                ReadyClone = true;
                                PlayerScript.ActiveSupperPower = ReadyClone;
                            }
                            #endregion 



                        }
                        // At Ended the finger's current position is raycast. rez == clickedOn also
                        // holds when both are empty, but then no button branch matches.
                        if (touch.phase == TouchPhase.Ended)
                        {

                            clickedOn = RaycastFunct(touch.position);
                            if (rez == clickedOn)
                            {
                                if (rez == "ButtonPause")
                                {
                                    AnimateButton(GameObject.Find(rez), 2);
                                    if (SoundManager.soundOn)
                                        ClicksSound.audio.Play();
                                    Time.timeScale = 0f;
                                    LevelManager.paused = true;
                                }

                                #region Fire

                                // The laser fires only if ActiveP is still set from the Began,
                                // which required iceDmg above 4.
                                if (clickedOn == "FireImg" && ActiveP) // Fire
                                {
                                    Debug.Log("DIVLJAJ");
                                    player.SendMessage("UpaliLaser");
                                    Invoke("UgasiLaser", PlayerScript.laserDuration);
                                    UgasiLaserMagijuNaSec(PlayerScript.laserCoolDown);
                                    if (SoundManager.soundOn)
                                        laserSound.audio.Play();
                                    UgasiCloneMagijuNaSec(.5f);
                                    UgasiMegaMagijuNaSec(.5f);
                                    ReadyClone = false;
                                    ActiveP = false;
                                }

                                #endregion
                                #region Mega

                                // The mega blast needs ActivePMega from a Began on MegaImg. During
                                // the mega cooldown the disabled collider keeps raycasts from
                                // reaching the button.
                                if (clickedOn == "MegaImg" && ActivePMega) // Mega
                                {
                                    ReadyClone = false;
                                    if (Application.loadedLevelName != "StoryScene")
                                    {
                                        PlayerScript.ActiveSupperPower = false;
                                    }

                                    StartCoroutine("FireSuperWeapon", 1);
                                    UgasiMegaMagijuNaSec(PlayerScript.megaCoolDown);
                                    UgasiCloneMagijuNaSec(.5f);
                                    UgasiLaserMagijuNaSec(.5f);


                                }
                                #endregion

                                #region Clone
                                if (clickedOn == "CloneImg")
                                {
                                    Debug.Log(cloneTimer + "###" + ReadyClone + " VELSANEX");
                                }
                                // The clone fires only when ReadyClone from the Began survives and
                                // cloneTimer is still 0. Storing Time.time marks the clone as used
                                // until UpaliCloneMagiju resets it.
                                if (clickedOn == "CloneImg" && cloneTimer == 0f && ReadyClone) // Clone
                                {
                                    ReadyClone = false;
                                    PlayerScript.ActiveSupperPower = false;
                                    cloneTimer = Time.time;
                                    isReadyOne = false;
                                    Debug.Log("YYEEEEAAAH VELSANEX");
                                    StartCoroutine("Yea");
                                    UgasiCloneMagijuNaSec(PlayerScript.cloneCoolDown);
                                    UgasiMegaMagijuNaSec(.5f);
                                    UgasiLaserMagijuNaSec(.5f);
                                }
                                #endregion
                            }

                        
                            // Every Ended, hit or not, clears ActiveSupperPower in both kinds of
                            // scene and disarms ActiveP and ReadyClone, so arming never outlasts
                            // one touch. ActivePMega is not cleared here.
                            if (Application.loadedLevelName != "StoryScene")
                            {
                                PlayerScript.ActiveSupperPower = false;
                            }
                            if (Application.loadedLevelName == "StoryScene")
                            {
                                PlayerScript.ActiveSupperPower = false;
                            }
                            ActiveP = ReadyClone = false;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Raises cloneDmg to 120, past the clone threshold of 50, and enables the clone button's
    /// collider.
    /// </summary>
    public void ActivateSalvo()
    {
        PlayerScript.cloneDmg = 120;
        isReadyOne = true;
        renderer1.gameObject.collider.enabled = true;
        renderer1.gameObject.collider.enabled = true;
    }
    void DestroyClone()
    {
        PlayerScript.clone = false;
    }
    /// <summary>
    /// Raises iceDmg to 120, past the fire threshold of 4, and enables the fire button's collider.
    /// </summary>
    public void ActivateBlast()
    {

        PlayerScript.iceDmg = 120;
        isReadyTwo = true;
        renderer2.gameObject.collider.enabled = true;
    }
    /// <summary>
    /// The mega blast, about 2.8 s of wall time. It winds up for 0.5 s, then plays CannonAnim
    /// forward on the four guns under SuperWeaponGunsHolder, with WaterCannon, FadeOut and 1 s of
    /// charger particles. Next come the camera's SuperBlast animation and SuperIce to enemies, then
    /// a 0.3 s SuperIce tag window. Finally the guns play CannonAnim in reverse.
    /// </summary>
    private IEnumerator FireSuperWeapon(int what)
    {
        DateTime timeToShowNextElement1 = DateTime.Now.AddSeconds(0.5);
        while (DateTime.Now < timeToShowNextElement1)
        {
            yield return null;
        }

        // After the wind-up the mega button stops taking touches. Its collider comes back only
        // through the cooldown-end methods or ActiveSuper.
        ActiveP = false;
        renderer3.gameObject.collider.enabled = false;



        // Each gun's CannonAnim is rewound to time 0 at speed 1, undoing the reversed state left
        // by the previous blast, before it is played forward.
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(0).animation["CannonAnim"].time = 0;
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(0).animation["CannonAnim"].speed = 1;

        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(1).animation["CannonAnim"].time = 0;
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(1).animation["CannonAnim"].speed = 1;

        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(2).animation["CannonAnim"].time = 0;
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(2).animation["CannonAnim"].speed = 1;

        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(3).animation["CannonAnim"].time = 0;
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(3).animation["CannonAnim"].speed = 1;

        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(0).animation.Play("CannonAnim");
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(1).animation.Play("CannonAnim");
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(2).animation.Play("CannonAnim");
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(3).animation.Play("CannonAnim");


        StartCoroutine(GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(3).animation.Play("CannonAnim", false, what5 => { }));

        StartCoroutine(GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(0).animation.Play("CannonAnim", false, what2 => { }));
        StartCoroutine(GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(1).animation.Play("CannonAnim", false, what3 => { }));
        StartCoroutine(GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(2).animation.Play("CannonAnim", false, what4 => { }));
        
        // WaterCannon waits a further second of game time before spraying, so its effects start
        // roughly as the charge-up below ends.
        StartCoroutine("WaterCannon");
        renderer3.gameObject.collider.enabled = false;
        if (Application.loadedLevelName == "StoryScene")
            GameObject.Find("Manager").GetComponent<LevelManager>().SendMessage("ActivatedSuper");

        if (SoundManager.soundOn)
        {
            MegaBlastSound.audio.Play();
        }
        StartCoroutine("FadeOut");
        ReadyClone = false;

        // The charger particles play at the player's position for one second of wall time before
        // the blast lands.
        systemCharger.transform.position = player.transform.position;
        systemCharger.Play();
        timeToShowNextElement1 = System.DateTime.Now.AddSeconds(1d);
        while (System.DateTime.Now < timeToShowNextElement1)
        {
            yield return null;
        }

        // The blast lands: the camera plays SuperBlast, and the flags that held the player still
        // or armed the mega are cleared.
        Camera.main.animation.Play("SuperBlast");
        systemCharger.Stop();
        ActiveP = false;
        PlayerScript.ActiveSupperPower = false;
        ActivePMega = false;
        PlayerScript.DontMove = false;
        // SuperIce goes to every object tagged Enemy, BossEnemy or Tenticle, except any named
        // exactly Cannon. Objects whose name contains "other" or "DoplerPrefab" get it only while
        // PlayerScript.waitImMirroring is false. BroadcastMessage also reaches their children, and
        // DontRequireReceiver skips objects with no SuperIce method.
        List<GameObject> norm = new List<GameObject>();
        norm.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
        foreach (GameObject gameObjectList in norm)
        {
            if (gameObjectList.name != "Cannon")
            {
                if (gameObjectList.name.Contains("other") || gameObjectList.name.Contains("DoplerPrefab"))
                {
                    if (!PlayerScript.waitImMirroring)
                        gameObjectList.BroadcastMessage("SuperIce", SendMessageOptions.DontRequireReceiver);
                }
                else
                    gameObjectList.BroadcastMessage("SuperIce", SendMessageOptions.DontRequireReceiver);
            }
        }
        List<GameObject> norm2 = new List<GameObject>();
        norm2.AddRange(GameObject.FindGameObjectsWithTag("BossEnemy"));
        foreach (GameObject gameObjectList in norm2)
        {
            if (gameObjectList.name != "Cannon")
            {
                if (gameObjectList.name.Contains("other") || gameObjectList.name.Contains("DoplerPrefab"))
                {
                    if (!PlayerScript.waitImMirroring)
                        gameObjectList.BroadcastMessage("SuperIce", SendMessageOptions.DontRequireReceiver);
                }
                else
                    gameObjectList.BroadcastMessage("SuperIce", SendMessageOptions.DontRequireReceiver);
            }

        }
        List<GameObject> norm3 = new List<GameObject>();
        norm3.AddRange(GameObject.FindGameObjectsWithTag("Tenticle"));
        foreach (GameObject gameObjectList in norm3)
        {
            if (gameObjectList.name != "Cannon")
            {
                if (gameObjectList.name.Contains("other") || gameObjectList.name.Contains("DoplerPrefab"))
                {
                    if (!PlayerScript.waitImMirroring)
                        gameObjectList.BroadcastMessage("SuperIce", SendMessageOptions.DontRequireReceiver);
                }
                else
                    gameObjectList.BroadcastMessage("SuperIce", SendMessageOptions.DontRequireReceiver);
            }

        }
        isReady3 = false;
        // For about 0.3 s of wall time this child sits on the player with the SuperIce tag, then
        // switches to Ice. Anything reading its tag during that window sees SuperIce.
        transform.GetChild(1).GetChild(1).gameObject.tag = "SuperIce";
        transform.GetChild(1).GetChild(2).transform.position = player.transform.position;
        transform.GetChild(1).GetChild(2).transform.particleSystem.Play();
        transform.GetChild(1).GetChild(1).transform.position = player.transform.position;
        transform.GetChild(1).GetChild(1).transform.particleSystem.Play();
        timeToShowNextElement1 = System.DateTime.Now.AddSeconds(1d);
        timeToShowNextElement1 = System.DateTime.Now.AddSeconds(.3f);
        while (System.DateTime.Now < timeToShowNextElement1)
        {
            yield return null;
        }
        transform.GetChild(1).GetChild(1).gameObject.tag = "Ice";

        timeToShowNextElement1 = System.DateTime.Now.AddSeconds(0.00001f);
        while (System.DateTime.Now < timeToShowNextElement1)
        {
            yield return null;
        }

        // Setting each gun's time to the clip length with speed -1 plays CannonAnim backwards from
        // its last frame. The next FireSuperWeapon resets time and speed before playing forward
        // again.
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(0).animation["CannonAnim"].time = GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(0).animation["CannonAnim"].length;
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(0).animation["CannonAnim"].speed = -1;

        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(1).animation["CannonAnim"].time = GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(1).animation["CannonAnim"].length;
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(1).animation["CannonAnim"].speed = -1;

        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(2).animation["CannonAnim"].time = GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(2).animation["CannonAnim"].length;
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(2).animation["CannonAnim"].speed = -1;

        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(3).animation["CannonAnim"].time = GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(3).animation["CannonAnim"].length;
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(3).animation["CannonAnim"].speed = -1;


        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(0).animation.Play("CannonAnim");
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(1).animation.Play("CannonAnim");
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(2).animation.Play("CannonAnim");
        GameObject.Find("SuperWeaponGunsHolder").transform.GetChild(3).animation.Play("CannonAnim");
        PlayerScript.ActiveSupperPower = false;
        while (System.DateTime.Now < timeToShowNextElement1)
        {
            yield return null;
        }
        timeToShowNextElement1 = System.DateTime.Now.AddSeconds(1d);
        while (System.DateTime.Now < timeToShowNextElement1)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The aimed blast fired on releasing E. It frees the player to move, stops the charge sound,
    /// starts FadeOut and plays the aim cannon forward. If ActiveP was set, after 0.35 s of game
    /// time it aims the particles by the player's z rotation and plays them. It then reverses the
    /// cannon and sends RegularBlast with that angle to every Enemy-tagged object.
    /// </summary>
    private IEnumerator FireWeaponPower(Vector2 tpos)
    {
        renderer2.gameObject.collider.enabled = false;
        PlayerScript.DontMove = false;


        if (SoundManager.soundOn)
        {
            MegaBlastSound.audio.Stop();
        }

        StartCoroutine("FadeOut");
        if (Application.loadedLevelName == "StoryScene")
            GameObject.Find("Manager").GetComponent<LevelManager>().SendMessage("ActivatedBlastOn");

        myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation["CannonAnim"].time = 0;
        myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation["CannonAnim"].speed = 1;
        StartCoroutine( myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation.Play("CannonAnim", false, what => { }));
        // Without ActiveP only the cannon animation, the fade-out and the later hiding of the
        // particle renderer happen.
        if (ActiveP)
        {
            yield return new WaitForSeconds(.35f);
            ActiveP = false;
            if (Application.loadedLevelName != "StoryScene")
            {
                PlayerScript.ActiveSupperPower = false;
            }
            Vector2 pos = new Vector2(tpos.x - scrnCntrX, tpos.y - scrnCntrY);
            float posX = (pos.x / aspectRatioW);
            float posY = pos.y / aspectRatioH;
            //https://forum.unity3d.com/threads/mouse-direction.48959/

            float angle = Mathf.Atan2(posY + cameraP.transform.position.y, posX) * Mathf.Rad2Deg;

            if (angle < 0.0f) angle = 360 + angle;
            if (angle >= 90f)
                angle = angle - 90f;
            else
            {
                angle = 270 + angle;

            }
            angle = player.transform.eulerAngles.z;
            // startRotation is in radians, and -angle + 45 - 90 lines the particles up with the
            // cannon.
            myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(1).transform.particleSystem.startRotation = ((-angle + 45 - 90) * Mathf.Deg2Rad);
            StopCoroutine("FadeIn");
            // Moves the aim back to the origin at z 0 for the shot, after FadeIn had placed it at
            // z -0.2.
            myTransform.GetChild(1).GetChild(3).transform.position = Vector3.zero;
            myTransform.GetChild(1).GetChild(3).rotation = Quaternion.Euler(0, 0, angle);

            Quaternion.RotateTowards(transform.GetChild(1).GetChild(3).transform.rotation, Quaternion.Euler(0, 0, angle), 360f);
            myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(1).transform.particleSystem.renderer.enabled = true;
            myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(1).transform.particleSystem.Play();

            // Plays CannonAnim backwards from its end. FadeIn resets time and speed before its
            // next forward play.
            myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation["CannonAnim"].time = myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation["CannonAnim"].length;
            myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation["CannonAnim"].speed = -1;
            myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(0).animation.Play("CannonAnim");

            if (SoundManager.soundOn)
            {
                laserSound.audio.Play();
            }
            myTransform.GetChild(1).GetChild(2).transform.position = new Vector3(myTransform.GetChild(1).GetChild(2).transform.position.x, myTransform.GetChild(1).GetChild(2).transform.position.y, 0f);
            List<GameObject> norm = new List<GameObject>();
            norm.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
            foreach (GameObject gameObjectList in norm)
            {
                gameObjectList.BroadcastMessage("RegularBlast", angle, SendMessageOptions.DontRequireReceiver);

            }

            yield return new WaitForSeconds(.00001f);
        }


        // The particle renderer stays visible about 0.71 s of game time after the shot, then is
        // hidden until the next shot enables it.
        yield return new WaitForSeconds(.71f);
        myTransform.GetChild(1).GetChild(3).GetChild(0).GetChild(1).transform.particleSystem.renderer.enabled = false;
        yield return new WaitForSeconds(1f);

    }
    /// <summary>
    /// Starts the clone button's cooldown unless one is already running. SalvoGlow's speed is the
    /// clip length divided by secs, so the glow spans the cooldown; for example, a 2 s clip over a
    /// 10 s cooldown plays at 0.2. The collider stays off until UpaliCloneMagiju runs secs later.
    /// </summary>
    private void UgasiCloneMagijuNaSec(float secs)
    {
        if (!cloneIsInCoolDown)
        {
            cloneIsInCoolDown = true;
            renderer1.transform.GetChild(0).animation["SalvoGlow"].speed = renderer1.transform.GetChild(0).animation["SalvoGlow"].length / secs;
                renderer1.transform.GetChild(0).animation.Play("SalvoGlow");
            renderer1.gameObject.collider.enabled = false;
            Invoke("UpaliCloneMagiju", secs);
        }
    }

    /// <summary>
    /// Ends the clone cooldown. It clears the flag, makes the button touchable again and resets
    /// cloneTimer to 0, the value the touch path requires.
    /// </summary>
    private void UpaliCloneMagiju()
    {
        cloneIsInCoolDown = false;
        renderer1.gameObject.collider.enabled = true;
        cloneTimer = 0f;
    }

    /// <summary>
    /// The same cooldown scheme as the clone button, for the fire button. A call during a running
    /// cooldown is ignored, whatever its length.
    /// </summary>
    private void UgasiLaserMagijuNaSec(float secs)
    {
        if (!laserIsInCoolDown)
        {
            laserIsInCoolDown = true;
            renderer2.transform.GetChild(0).animation["SalvoGlow"].speed = renderer2.transform.GetChild(0).animation["SalvoGlow"].length / secs;
            renderer2.transform.GetChild(0).animation.Play("SalvoGlow");
            renderer2.gameObject.collider.enabled = false;
            Invoke("UpaliLaserMagiju", secs);
        }
    }

    private void UpaliLaserMagiju()
    {
        laserIsInCoolDown = false;
        renderer2.gameObject.collider.enabled = true;
    }
    /// <summary>
    /// Mega button cooldown, ended through Invoke by UpaliMegaMagijuNaSec. Invoke looks the method
    /// up by its string name, so the two names must match exactly.
    /// </summary>
    private void UgasiMegaMagijuNaSec(float secs)
    {
        if (!megaIsInCoolDown)
        {
            megaIsInCoolDown = true;
            renderer3.transform.GetChild(0).animation["SalvoGlow"].speed = renderer3.transform.GetChild(0).animation["SalvoGlow"].length / secs;
            renderer3.transform.GetChild(0).animation.Play("SalvoGlow");
            renderer3.gameObject.collider.enabled = false;
            Invoke("UpaliMegaMagijuNaSec", secs);
        }
    }

    private void UpaliMegaMagijuNaSec()
    {
        megaIsInCoolDown = false;
        renderer3.gameObject.collider.enabled = true;
    }

    /// <summary>
    /// Locks all three buttons for secs together, with each glow stretched to secs, and UpaliMagije
    /// re-enables the colliders. It leaves the per-button cooldown flags untouched, so Moga input,
    /// which checks only those flags, can still fire during this lock.
    /// </summary>
    private void UgasiMagijeNaSec(float secs)
    {
        renderer1.transform.GetChild(0).animation["SalvoGlow"].speed = renderer1.transform.GetChild(0).animation["SalvoGlow"].length/secs;
        renderer1.transform.GetChild(0).animation.Play("SalvoGlow");

        renderer2.transform.GetChild(0).animation["SalvoGlow"].speed = renderer2.transform.GetChild(0).animation["SalvoGlow"].length / secs;
        renderer2.transform.GetChild(0).animation.Play("SalvoGlow");

        renderer3.transform.GetChild(0).animation["SalvoGlow"].speed = renderer3.transform.GetChild(0).animation["SalvoGlow"].length / secs;
        renderer3.transform.GetChild(0).animation.Play("SalvoGlow");

        renderer1.gameObject.collider.enabled = false;
        renderer2.gameObject.collider.enabled = false;
        renderer3.gameObject.collider.enabled = false;
        Invoke("UpaliMagije", secs);
    }
    private void UpaliMagije()
    {
        renderer1.gameObject.collider.enabled = true;
        renderer2.gameObject.collider.enabled = true;
        renderer3.gameObject.collider.enabled = true;
    }
    /// <summary>
    /// Runs by Invoke laserDuration seconds after a laser shot. It stops the laser sound and sends
    /// UgasiLaser to the player.
    /// </summary>
    private void UgasiLaser()
    {
        if (SoundManager.soundOn)
        {
            laserSound.audio.Stop();
        }
        player.SendMessage("UgasiLaser");
    }
    /// <summary>
    /// After 1 s of game time, starts the four children of WaterBlast01, each laid out the same
    /// way. In each, child 0 animates, children 1 and 2 emit particles, and child 2 also animates.
    /// The particles stop 0.7 s later, and the animations are left to run on.
    /// </summary>
    private IEnumerator WaterCannon()
    {
        yield return new WaitForSeconds(1f);

        GameObject cannon = GameObject.Find("WaterBlast01");
        cannon.transform.GetChild(0).GetChild(0).animation.Play();
        cannon.transform.GetChild(0).GetChild(1).particleSystem.Play();
        cannon.transform.GetChild(0).GetChild(2).particleSystem.Play();
        cannon.transform.GetChild(0).GetChild(2).animation.Play();

        cannon.transform.GetChild(1).GetChild(0).animation.Play();
        cannon.transform.GetChild(1).GetChild(1).particleSystem.Play();
        cannon.transform.GetChild(1).GetChild(2).particleSystem.Play();
        cannon.transform.GetChild(1).GetChild(2).animation.Play();

        cannon.transform.GetChild(2).GetChild(0).animation.Play();
        cannon.transform.GetChild(2).GetChild(1).particleSystem.Play();
        cannon.transform.GetChild(2).GetChild(2).particleSystem.Play();
        cannon.transform.GetChild(2).GetChild(2).animation.Play();

        cannon.transform.GetChild(3).GetChild(0).animation.Play();
        cannon.transform.GetChild(3).GetChild(1).particleSystem.Play();
        cannon.transform.GetChild(3).GetChild(2).particleSystem.Play();
        cannon.transform.GetChild(3).GetChild(2).animation.Play();


        yield return new WaitForSeconds(.7f);

        cannon.transform.GetChild(0).GetChild(1).particleSystem.Stop();
        cannon.transform.GetChild(0).GetChild(2).particleSystem.Stop();

        cannon.transform.GetChild(1).GetChild(1).particleSystem.Stop();
        cannon.transform.GetChild(1).GetChild(2).particleSystem.Stop();

        cannon.transform.GetChild(2).GetChild(1).particleSystem.Stop();
        cannon.transform.GetChild(2).GetChild(2).particleSystem.Stop();

        cannon.transform.GetChild(3).GetChild(1).particleSystem.Stop();
        cannon.transform.GetChild(3).GetChild(2).particleSystem.Stop();
    }
}
