/*
 * Runs one play scene. It lays out the HUD, starts enemy waves one after another while the player
 * lives, and spawns bosses on the last wave. When the waves run out it plays the level-passed
 * sequence: experience bar, level-up cards, power unlocks and stars saved to PlayerPrefs. If the
 * player dies it plays the game-over sequence instead. Update polls taps and health each frame and
 * starts the Spawn, LevelPassed and GameOver coroutines. Those coroutines and Update pass control
 * back and forth through boolean fields such as Spawning, canStartWave, chooseLevel, waitForClick
 * and claimChest.
 */
using UnityEngine;
using System.Globalization;
using System.Collections;

/// <summary>
/// Most steps find scene objects by exact name with GameObject.Find and use the result on the same
/// line. The scene therefore has to contain objects with these names, such as quadLoading, killHim,
/// NewWave, CardsLevelUp, PowerUnlocked and cardTurret. A renamed or missing object throws at the
/// moment it is first used, not when the scene loads.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Gate that LevelPassed polls before it shows any results. DirigibleSpawn and HammerSpawn set
    /// it to false when the stage's reward turret index is above the equipped one. chestClaimed
    /// sets it back to true once the turret card is dismissed. Awake forces it to true, so a stage
    /// without that boss never waits here.
    /// </summary>
    public static bool claimChest = true;
    /// <summary>
    /// Set before Update's chest check, so the turret card and equip step are attempted on one
    /// frame per scene at most.
    /// </summary>
    private bool onceClaimChest = false;
    private GameObject clickSound;
    public static bool bossKilled = false;
    /// <summary>
    /// Name of the object under the pointer when the button went down, or an empty string. Update
    /// compares it with the name under the pointer on release, so a press only counts if it starts
    /// and ends on the same object.
    /// </summary>
    private string clickedOn;
    /// <summary>
    /// Switches Update from the gameplay branch to the end-menu branch. Update sets it when wave
    /// exceeds waveNum, GameOver sets it on death, and Awake clears it.
    /// </summary>
    public static bool LevelFinished;
    private GameObject levlUpParticles;
    public ParticleSystem ringParticle;
    /// <summary>
    /// One-based stage number; Start reads PlayerScript.waveNumbers[Stage - 1], so it must stay
    /// between 1 and that array's length. Because it is static it survives the scene reload:
    /// NextButton adds one before reloading PlayScene, while RepeatButton reloads without changing
    /// it.
    /// </summary>
    public static int Stage = 1;
    /// <summary>
    /// Both this flag and inUse2 are cleared at the start of every Spawn call, before the wave
    /// banner shows.
    /// </summary>
    public static bool inUse = false;
    /// <summary>
    /// Ensures GameOver starts only once even though life stays at or below zero on every later
    /// frame. It also blocks the chest-claim step in the finished branch.
    /// </summary>
    private bool gameoverBool = false;
    private bool stopSpawning = true;
    private bool startSpawning;
    /// <summary>
    /// Goes up by one in each GameOver and back to zero in LevelPassed, so it holds the number of
    /// deaths in a row since the last cleared stage.
    /// </summary>
    public static int repeat = 0;
    /// <summary>
    /// Update starts the next wave only when this is zero or below, and Start resets it to 0.
    /// </summary>
    public int numberOfEnemys = 0;
    /// <summary>
    /// Raised by Update just before each wave starts, so it is 1 during the first wave and is
    /// compared against waveNum to detect the final wave and the end of the level.
    /// </summary>
    public int wave = 0;
    public static bool inUse2 = false;
    public GameObject SpawningPoints; 
    public GameObject path1;
    /// <summary>
    /// Spawn uses paths[0] to paths[3] for swarmers placed at a spawn point as-is and paths[4] to
    /// paths[7] for mirrored ones. The array needs at least eight entries.
    /// </summary>
    public GameObject[] paths;
    private Transform HPbar;
    private GUITexture plus;
    /// <summary>
    /// In this class it only drives the pause menu sliding into view; Start clears it.
    /// </summary>
    public static bool paused;
    private float timescal;
    private GameObject pausedMenu;
    private bool isplayingLowHP;
    public Material chargerJet;
    private GameObject GameOverSound;
    private GameObject zvezdicaSound;
    private GameObject levelUpSound;
    private GameObject punjenjeSound;
    private GameObject FireImg;
    private GameObject SuperPowerNotifier;
    private GameObject CloneImg;
    private GameObject MegaImg;
    /// <summary>
    /// Holds a single button's original material while it is pressed; scaleSave holds its scale.
    /// There is one slot, so a second press before release overwrites the saved values.
    /// </summary>
    private Material save;
    private Vector3 scaleSave;
    private bool SalvoOn;
    private bool BlastOn;
    public static bool ReadySuperWeapon;
    private bool SuperPOn;
    /// <summary>
    /// Locks the three level-up cards after the first pick, so one level-up grants one bonus.
    /// AnimateLvlUpCards clears it each time the cards are dealt.
    /// </summary>
    private bool cantSelect;
    /// <summary>
    /// AnimateEndMenu waits while this is true after dealing the level-up cards. Picking any card
    /// in Update sets it to false and lets the sequence continue.
    /// </summary>
    private bool chooseLevel;
    /// <summary>
    /// UnlockedPower waits while this is true; the next tap in Update clears it and plays the
    /// second half of the unlock card.
    /// </summary>
    private bool waitForClick;
    /// <summary>
    /// Set while the new-turret card is shown; chestClaimed waits on it, and the next tap clears
    /// it.
    /// </summary>
    private bool waitForClickTurret;
    /// <summary>
    /// Found in LevelPassed; barCurrent here and barAdd below are scaled on x from 0 to 1 as a
    /// fraction of the experience the current level needs. barAdd fills first to preview the gain,
    /// and barCurrent catches up to it at the end.
    /// </summary>
    private GameObject barCurrent;
    private GameObject barAdd;
    /// <summary>
    /// Set by cardTutorijal; the next tap clears it and starts the first wave.
    /// </summary>
    private bool waitForClickTutorijal;
    /// <summary>
    /// Update clears it when it starts a wave and the spawn coroutines set it again when they end.
    /// This keeps the wave counter from advancing on every frame while the enemy count is still
    /// zero.
    /// </summary>
    private bool canStartWave = true;
    /// <summary>
    /// Casts a ray from the Main Camera through a screen position up to 500 units. It returns the
    /// hit object's name, or an empty string when nothing is hit; callers then find the object
    /// again by that name.
    /// </summary>
    private string RaycastFunct(Vector3 v)
    {
        Ray ray = GameObject.Find("Main Camera").camera.ScreenPointToRay(v + Vector3.forward * 10);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 500))
        {
            return hit.transform.name;
        }
        return string.Empty;
    }
    /// <summary>
    /// Pass 1 on press and any other value on release. On press the button shrinks to 80% and gets
    /// a copy of its material darkened by 0.2 on red, green and blue, with alpha kept; for example,
    /// grey 0.5 becomes 0.3. On release the saved scale and material come back. Objects whose name
    /// lacks "Button" are left alone, so cards and other clickable objects never change.
    /// </summary>
    private void AnimateButton(GameObject btn, int Onoff)
    {
        if (btn != null && btn.name.Contains("Button"))
        {
            if (Onoff == 1)
            {
                scaleSave = btn.transform.localScale;
                btn.transform.localScale = scaleSave * 0.8f;
                save = new Material(btn.renderer.material);
                Material tempMat = new Material(btn.renderer.material);
                tempMat.color = new Color(save.color.r - 0.2f, save.color.g - 0.2f, save.color.b - 0.2f, save.color.a);
                btn.renderer.material = tempMat;
            }
            else
            {
                btn.transform.localScale = scaleSave;
                btn.renderer.material = save;
            }
        }
    }
    /// <summary>
    /// Called through Invoke by name from Update on the first run. It shows the tutorial card and
    /// sets the flag that makes the next tap queue the card's second half and start Spawn.
    /// </summary>
    private void cardTutorijal()
    {
        waitForClickTutorijal = true;
        GameObject.Find("cardTutorijal").animation.Play("CardAnimation");
        GameObject.Find("cardTutorijal").animation.PlayQueued("CardAwardPartOne01", QueueMode.CompleteOthers);
    }
    /// <summary>
    /// Runs before Start and fetches the sounds, images and HUD objects that later code uses
    /// without checking. It also writes the localized texts and places HUD anchors relative to the
    /// current screen size.
    /// </summary>
    private void Awake()
    {
        clickSound = GameObject.Find("ClicksSound");
        claimChest = true;
        bossKilled = false;
        // Higher render queues draw later, so the loading quad (5000), its text (5100) and killHim
        // (7000) are drawn over the normal scene geometry.
        GameObject.Find("quadLoading").renderer.material.renderQueue = 5000;
        GameObject.Find("killHim").renderer.material.renderQueue = 7000;
        GameObject.Find("killHim").transform.position = new Vector3(GameObject.Find("killHim").transform.position.x, GameObject.Find("killHim").transform.position.y, -26f);
        GameObject.Find("TextLoading").renderer.material.renderQueue = 5100;


        // Speed -1 from normalized time 1 plays FadeStuff backwards from its last frame, so
        // killHim and the loading text fade out as the scene opens. The same trick runs the
        // quadLoading transition in reverse when leaving the scene.
        GameObject.Find("killHim").animation["FadeStuff"].speed = -1;
        GameObject.Find("killHim").animation["FadeStuff"].normalizedTime = 1;
        GameObject.Find("killHim").animation.Play("FadeStuff");
        GameObject.Find("TextLoading").animation["FadeStuff"].speed = -1;
        GameObject.Find("TextLoading").animation["FadeStuff"].normalizedTime = 1;
        GameObject.Find("TextLoading").animation.Play("FadeStuff");
        // Chooses the controller version of the tutorial text when Moga_Input reports a connected
        // device, and the touch version otherwise.
        if (Moga_Input.isConnected)
        {
            GameObject.Find("TutorijalText").GetComponent<TextMesh>().text = LanguageManager.tutorijalMogaText;
        }
        else
        {
            GameObject.Find("TutorijalText").GetComponent<TextMesh>().text = LanguageManager.tutorijalText;
        }
        GameObject.Find("TutorijalText").GetComponent<TextMesh>().AdjustFontSize(true, true);
        levlUpParticles = GameObject.Find("ExpParticle01");
        GameObject.Find("GameOver01").GetComponent<TextMesh>().text = LanguageManager.gameOverText;
        GameObject.Find("GameOver01").GetComponent<TextMesh>().SetEffectsTexts(false);
        GameObject.Find("MainMenuText").GetComponent<TextMesh>().text = LanguageManager.mainMenuText;
        GameObject.Find("MainMenuText").GetComponent<TextMesh>().SetEffectsTexts(false);
        GameObject.Find("RestartText").GetComponent<TextMesh>().text = LanguageManager.restartText;
        GameObject.Find("RestartText").GetComponent<TextMesh>().SetEffectsTexts(false);
        GameObject.Find("ResumeText").GetComponent<TextMesh>().text = LanguageManager.resumeText;
        GameObject.Find("ResumeText").GetComponent<TextMesh>().SetEffectsTexts(false);
        LevelFinished = false;

        // The story scene has no pause button: both its collider and renderer are turned off, so
        // it can neither be seen nor hit by the raycast.
        if (Application.loadedLevelName == "StoryScene")
        {
            GameObject.Find("ButtonPause").collider.enabled = false;
            GameObject.Find("ButtonPause").renderer.enabled = false;
        }

        // ScreenToWorldPoint turns screen corners into world points at the given camera distance.
        // The pause button holder goes to the top-right corner, AnotherHolder to the top-left and
        // the combo display to 90% across and 89% up, so the HUD follows any resolution.
        GameObject.Find("ButtonPauseHolder").transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 1));
        GameObject.Find("AnotherHolder").transform.position = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 1));
        GameObject.Find("ComboHolder").transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, Screen.height * 0.89f, 3));
        CloneImg = GameObject.Find("CloneImg"); //find superPOwer img
        FireImg = GameObject.Find("FireImg"); //find superPOwer img
        MegaImg = GameObject.Find("MegaImg"); //find superPOwer img
        GameOverSound = GameObject.Find("GameOverSound");
        zvezdicaSound = GameObject.Find("ZvezdicaSound");
        levelUpSound = GameObject.Find("lvlUpSound");
        punjenjeSound = GameObject.Find("PunjenjeSound");
        // The three super-power icons are placed at fixed screen fractions 15 units in front of
        // the camera: fire bottom-left, clone just right of it, and mega bottom-right.
        FireImg.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.07f, Screen.height * 0.25f, 15));
        CloneImg.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.16f, Screen.height * 0.1f, 15));
        MegaImg.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, Screen.height * 0.1f, 15));
    }

    // Use this for initialization
    void Start()
    {
        // In the story scene the fire and clone icons cannot be tapped, and the two tutorial hand
        // objects are looked up for that scene.
        if (Application.loadedLevelName == "StoryScene")
        {
            FireImg.collider.enabled = false;
            CloneImg.collider.enabled = false;
            TutorialHand1 = GameObject.Find("TutorialHand");
            TutorialHand2 = GameObject.Find("TutorialHand2");
        }

        // Resets the total used as the divisor for the kill share in AnimateEndMenu.
        maxEnemys = 0;
        // Puts the four low-health overlay strips on the bottom, top, right and left edge
        // midpoints, one unit in front of the camera.
        GameObject.Find("LowHealthHorizontalDown").transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, 0, 1));
        GameObject.Find("LowHealthHorizontalTop").transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height, 1));
        GameObject.Find("LowHealthVerticalRight").transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.5f, 1));
        GameObject.Find("LowHealthVerticalLeft").transform.position = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f, 1));
        // Asks the platform for 35 frames per second. The bar fills step 0.01 per frame, so their
        // speed follows the frame rate.
        Application.targetFrameRate = 35;
        pivot = GameObject.Find("pivot");
        canStartWave = true;
        pausedMenu = GameObject.Find("PauseMenu");
        HPbar = GameObject.Find("HPHolder").transform;
        // Text must be set in the Inspector and have a child named HealthText; the percentage
        // written each frame goes to that child's TextMesh.
        healttxt = Text.transform.FindChild("HealthText").gameObject.GetComponent<TextMesh>();
        numberOfEnemys = 0;
        wave = 0;
        plscript = GameObject.Find("pivot").GetComponent<PlayerScript>();
        SpawningPoints = GameObject.Find("SpawningPoints");
        paused = false;
        // Number of waves in this stage. With Stage 1 it reads waveNumbers[0]; Update compares
        // wave against it to find the final wave and the end of the level.
        waveNum = PlayerScript.waveNumbers[Stage - 1];
    }
    /// <summary>
    /// Enemy prefabs cloned by Spawn, SpawnMore and the Invoke-driven boss helpers. Direktor and
    /// DirektorHard are also moved before each clone so that the clone appears at that position.
    /// </summary>
    public GameObject Swarmers;
    public GameObject Copters;
    public GameObject ProBombers;
    public GameObject Direktor;
    public GameObject Dopler;

    public GameObject SwarmersHard;
    public GameObject CoptersHard;
    public GameObject ProBombersHard;
    public GameObject DirektorHard;
    public GameObject DoplerHard;
    public GameObject TenticleHard;
    public GameObject Octopod;

    public GameObject gameOveerExpl;
    public GameObject EndExplos;

    public GameObject Mothership;
    public GameObject MothershipHard;
    public GameObject Dirigible;
    public GameObject DirigibleHard;
    public GameObject HammerFish;
    /// <summary>
    /// Parent object whose HealthText child shows the player's health percentage.
    /// </summary>
    public GameObject Text;
    private TextMesh pointstxt;
    private TextMesh healttxt;

    /// <summary>
    /// True while a spawn coroutine is running. Update starts no new wave while it is set, and
    /// Spawn clears it only after the whole boss loop has ended.
    /// </summary>
    private bool Spawning = false;
    private PlayerScript plscript;

    private int waveNum;

    private GameObject TutorialHand1;
    private GameObject TutorialHand2;


    /// <summary>
    /// Each Activated method sets its own power flag and clears PlayerScript.DontMove and
    /// ActiveSupperPower, which GameOver sets to true, so the player can move again after a power
    /// is triggered.
    /// </summary>
    public void ActivatedTurret()
    {
        SalvoOn = true;
        PlayerScript.DontMove = false;
        PlayerScript.ActiveSupperPower = false;
    }
    public void ActivatedBlastOn()
    {
        BlastOn = true;
        PlayerScript.DontMove = false;
        PlayerScript.ActiveSupperPower = false;
    }
    public void ActivatedSuper()
    {
        SuperPOn = true;
        PlayerScript.ActiveSupperPower = false;
        PlayerScript.DontMove = false;
    }
    /// <summary>
    /// Scrolls chargerJet's texture offset back and forth every 0.03 seconds after a 0.2 second
    /// delay and never ends by itself. The offset climbs in steps of 0.2; once step passes 0.8 it
    /// is set to 0.6 and the direction flips, and once it drops below 0 it is set to 0.2 and flips
    /// again. The offset therefore moves between about 0 and 0.8.
    /// </summary>
    System.Collections.IEnumerator ChargerJetAnim()
    {
        float step = 0;
        float step2 = 0.2f;
        yield return new WaitForSeconds(0.2f);
        while (true)
        {
            chargerJet.mainTextureOffset = Vector2.right * step;
            step += step2;
            if (step > 0.8f)
            {
                step = 0.6f;
                step2 = -step2;
            }
            if (step < 0)
            {
                step = 0.2f;
                step2 = -step2;
            }
            yield return new WaitForSeconds(0.03f);
        }
    }
    /// <summary>
    /// Death sequence started once by Update. It freezes the player and power icons, breaks the
    /// planet shield, plays the sound and crying reaction, then shows the game-over title and end
    /// buttons, and finally asks the Android activity for an ad.
    /// </summary>
    private System.Collections.IEnumerator GameOver()
    {
        // Counts deaths in a row; LevelPassed resets it.
        repeat++;
        // Setting LevelFinished sends Update to its menu branch, so Menu and Repeat taps are
        // handled from here on.
        LevelFinished = true;
        plscript.WeaponOn = false;
        PlayerScript.Gameover = true;
        PlayerScript.DontMove = true;
        PlayerScript.ActiveSupperPower = true;
        // Fire and clone icons stop taking taps once the player is dead.
        FireImg.collider.enabled = false;
        CloneImg.collider.enabled = false;

        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(1f);
        // Removing the shield's Animation component stops its looping animation. The particle
        // system on its first child then plays the break effect.
        GameObject shild = GameObject.Find("PlanetShield");
        Destroy(shild.animation);
        shild.transform.GetChild(0).particleSystem.Play();
        // This pause and the one after the sound use DateTime.Now, so they last one second of real
        // time whatever Time.timeScale is. The WaitForSeconds calls above use scaled time instead.
        System.DateTime timeToShowNextElement = System.DateTime.Now.AddSeconds(1);
        while (System.DateTime.Now < timeToShowNextElement)
        {
            yield return null;
        }
        if (SoundManager.soundOn)
        {
            GameOverSound.audio.Play();
        }
        plscript.CryBaby();
        timeToShowNextElement = System.DateTime.Now.AddSeconds(1);
        while (System.DateTime.Now < timeToShowNextElement)
        {
            yield return null;
        }
        GameObject.Find("GameOverAnimationHolder01").animation.Play("GameOverAnimation");
        yield return new WaitForSeconds(1f);
        // NextButton is hidden and made unclickable, so after a death only the menu and repeat
        // buttons from EndLevelButtons can be used.
        GameObject.Find("NextButton").collider.enabled = false;
        GameObject.Find("NextButton").renderer.enabled = false;
        GameObject.Find("EndLevelButtons").animation.Play("UpadaEndButtons");

        // Calls the Java method ShowAd on the current Unity Android activity; both Java handles
        // are disposed by the using blocks.
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj_Activity.Call("ShowAd");
            }
        }
    }

    /// <summary>
    /// Yields a single wait of Time.deltaTime seconds and then ends; LevelPassed starts it between
    /// two half-second pauses.
    /// </summary>
    private System.Collections.IEnumerator FadeInOut()
    {
        yield return new WaitForSeconds(Time.deltaTime);
    }
    /// <summary>
    /// Animates the end-of-level experience bar in up to four awards. The first is for kills and
    /// the second is the first star. The third comes only when health is above half, and the fourth
    /// only when health is above 95%. Each award fills barAdd, and if it would pass the current
    /// level's requirement it levels the player up through the same steps. LevelPassed waits for
    /// this whole coroutine before saving stars.
    /// </summary>
    private System.Collections.IEnumerator AnimateEndMenu()
    {

        // Health share at the end of the level, where max health is MaxHP plus the equipped item's
        // Health bonus when an item is equipped (equipped above -1). For example, 150 life out of
        // 100 + 100 gives 0.75, which earns the second star but not the third.
        float healthPercentage = plscript.GetLife() / (PlayerScript.MaxHP + (PlayerScript.equipped > -1 ? PlayerScript.Invertory[PlayerScript.equipped].Health : 0));
        bool gainedLevel = false;
        yield return new WaitForSeconds(2f);
        // Waits until the statistics panel animation started by LevelPassed has finished, checking
        // every second frame.
        while (GameObject.Find("EndLevelStatisticsHolder").animation.isPlaying)
        {
            yield return null;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        // Kill award. Level × 100 × 1.5 / (level × 2) is always 75, so this is 75 times the share
        // of enemies killed, truncated to an integer. Example: 30 of 40 killed gives 75 × 0.75 =
        // 56.25, so 56.
        int expToAdd = (int)((PlayerScript.playerLevel * 100) * (1.5f / (PlayerScript.playerLevel * 2))*((float)PlayerScript.enemysKilled / ((float)maxEnemys)));

        if (SoundManager.soundOn)
        {
            // Starts the charging sound partway in so its pitch matches the bar's current fill:
            // with 50 of 100 experience it starts at 2.7 × 0.5 = 1.35 seconds.
            punjenjeSound.audio.time = 2.7f * (PlayerScript.expiriance / (PlayerScript.playerLevel * 100f));
        }
        if (SoundManager.soundOn)
        {
            punjenjeSound.audio.Play();
        }
        // Grows barAdd by 0.01 per frame until it reaches the new experience fraction, capped at 1
        // so the bar never overshoots on a level-up.
        while (Mathf.Min((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f), 1f) > barAdd.transform.localScale.x)
        {
            barAdd.transform.localScale = new Vector3(barAdd.transform.localScale.x + 0.01f, 1, 1);
            barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barAdd.transform.localScale.x, 0.0625f);
            yield return new WaitForEndOfFrame();
        }
        if (SoundManager.soundOn)
        {
            punjenjeSound.audio.Pause();
        }
        // Leftover fraction after a level-up. For example, 150 + 75 of 200 gives 1.125 % 1 =
        // 0.125. It is computed before playerLevel rises, so it is a fraction of the old level's
        // requirement.
        float targetExp = ((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f)) % 1;
        // Only a ratio strictly above 1 levels up; landing exactly on the requirement fills the
        // bar and adds the experience without leveling.
        if ((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f) > 1)
        {
            if (SoundManager.soundOn)
            {
                punjenjeSound.audio.Stop();
            }
            // AnimateLvlUpCards deals the three bonus cards, and this loop then waits until a card
            // pick in Update clears chooseLevel.
            chooseLevel = true;
            levlUpParticles.particleSystem.Play();
            if (SoundManager.soundOn)
            {
                levelUpSound.audio.Play();
            }
            StartCoroutine(AnimateLvlUpCards());

            while (chooseLevel)
            {
                yield return null;
                yield return null;
            }

            yield return new WaitForSeconds(1f);
            // Both bars go back to empty for the new level. This block does not reset barAdd's
            // texture scale, so the second fill loop below redraws it.
            barCurrent.transform.localScale = new Vector3(0, 1, 1);
            barCurrent.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(0f, 0.0625f);
            barAdd.transform.localScale = new Vector3(0, 1, 1);
            // Keeps only what is left after finishing the old level. With 150 of 200 experience
            // and an award of 75, 200 - 150 = 50 is used up, 25 stays, and experience restarts at
            // 0 on the next level.
            expToAdd -= (PlayerScript.playerLevel * 100 - PlayerScript.expiriance);
            PlayerScript.expiriance = 0;
            gainedLevel = true;
            PlayerScript.playerLevel++;
            GameObject.Find("LevelTextCurrent").GetComponent<TextMesh>().text = PlayerScript.playerLevel.ToString();
            GameObject.Find("LevelTextNext").GetComponent<TextMesh>().text = (PlayerScript.playerLevel + 1).ToString();
            barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(0, 0.0625f);
            if (SoundManager.soundOn)
            {
                punjenjeSound.audio.Play();
            }
            // Fills barAdd up to the leftover fraction worked out above, frame by frame.
            while (targetExp > barAdd.transform.localScale.x)
            {
                barAdd.transform.localScale = new Vector3(barAdd.transform.localScale.x + 0.01f, 1, 1);
                barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barAdd.transform.localScale.x, 0.0625f);
                yield return new WaitForEndOfFrame();
            }
            if (SoundManager.soundOn)
            {
                punjenjeSound.audio.Pause();
            }
            // Shows any power unlocked at the new level and waits until the player dismisses it.
            yield return StartCoroutine(UnlockedPower());
        }
        // After a level-up expToAdd already holds only the leftover and expiriance is 0, so the
        // stored value starts the new level at that leftover.
        PlayerScript.expiriance += expToAdd;
        yield return new WaitForSeconds(0.5f);
        //Stars 
        expToAdd = (int)((PlayerScript.playerLevel * 100) * (0.7f / (PlayerScript.playerLevel * 2)) * ((float)PlayerScript.enemysKilled / ((float)maxEnemys)));
        if (SoundManager.soundOn)
        {
            zvezdicaSound.audio.Play();
        }
        Debug.Log(expToAdd + "EXP2" + "\n" + "" + (PlayerScript.playerLevel * 100) + "*0.7f" + "/" + "(" + PlayerScript.playerLevel + "*2f)" + "*(" + PlayerScript.enemysKilled + "/" + maxEnemys);
        // First star, always awarded. The award set just above uses 0.7 instead of 1.5, so it is
        // 35 times the kill share; 30 of 40 kills gives 26.25, so 26. The star's animation is on
        // the first child of starHolder's first child.
        GameObject.Find("starHolder").transform.GetChild(0).GetChild(0).animation.Play();
        if (SoundManager.soundOn)
        {
            punjenjeSound.audio.Play();
        }
        // Same fill and level-up steps as the kill award, repeated for the first star.
        while (Mathf.Min((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f), 1f) > barAdd.transform.localScale.x)
        {
            barAdd.transform.localScale = new Vector3(barAdd.transform.localScale.x + 0.01f, 1, 1);
            barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barAdd.transform.localScale.x, 0.0625f);

            yield return new WaitForEndOfFrame();
        }
        if (SoundManager.soundOn)
        {
            punjenjeSound.audio.Pause();
        }
        targetExp = ((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f)) % 1;
        // Strictly above 1 levels up again, exactly as after the kill award.
        if ((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f) > 1)
        {
            if (SoundManager.soundOn)
            {
                punjenjeSound.audio.Stop();
            }
            chooseLevel = true;
            levlUpParticles.particleSystem.Play();
            if (SoundManager.soundOn)
            {
                levelUpSound.audio.Play();
            }
            StartCoroutine(AnimateLvlUpCards());

            while (chooseLevel)
            {
                yield return null;
                yield return null;
            }


            yield return new WaitForSeconds(1f);
            barCurrent.transform.localScale = new Vector3(0, 1, 1);
            barCurrent.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(0f, 0.0625f);
            barAdd.transform.localScale = new Vector3(0, 1, 1);
            barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(0f, 0.0625f);
            gainedLevel = true;
            // The level-up bookkeeping is the same as in the kill award; only its position in this
            // block differs.
            expToAdd -= (PlayerScript.playerLevel * 100 - PlayerScript.expiriance);
            PlayerScript.expiriance = 0;
            PlayerScript.playerLevel++;
            GameObject.Find("LevelTextCurrent").GetComponent<TextMesh>().text = PlayerScript.playerLevel.ToString();
            GameObject.Find("LevelTextNext").GetComponent<TextMesh>().text = (PlayerScript.playerLevel + 1).ToString();
            if (SoundManager.soundOn)
            {
                punjenjeSound.audio.Play();
            }
            while (targetExp > barAdd.transform.localScale.x)
            {
                barAdd.transform.localScale = new Vector3(barAdd.transform.localScale.x + 0.01f, 1, 1);
                barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barAdd.transform.localScale.x, 0.0625f);
                yield return new WaitForEndOfFrame();
            }
            if (SoundManager.soundOn)
            {
                punjenjeSound.audio.Pause();
            }
            yield return StartCoroutine(UnlockedPower());
        }
        PlayerScript.expiriance += expToAdd;
        yield return new WaitForSeconds(0.5f);
        //Health
        if (healthPercentage > 0.5f)
        {
            // Second star, only when more than half of max health is left; same 35 × kill-share
            // award, shown on the second star child.
            expToAdd = (int)((PlayerScript.playerLevel * 100) * (0.7f / (PlayerScript.playerLevel * 2)) * ((float)PlayerScript.enemysKilled / ((float)maxEnemys)));
            if (SoundManager.soundOn)
            {
                zvezdicaSound.audio.Play();
            }
            Debug.Log(expToAdd + "EXP3" + "\n" + "" + (PlayerScript.playerLevel * 100) + "*0.7f" + "/" + "(" + PlayerScript.playerLevel + "*2f)" + "*(" + PlayerScript.enemysKilled + "/" + maxEnemys);
            GameObject.Find("starHolder").transform.GetChild(1).GetChild(0).animation.Play();
            if (SoundManager.soundOn)
            {
                punjenjeSound.audio.Play();
            }
            // Fill, optional level-up and experience update for the second star follow the same
            // pattern as above.
            while (Mathf.Min((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f), 1f) > barAdd.transform.localScale.x)
            {
                barAdd.transform.localScale = new Vector3(barAdd.transform.localScale.x + 0.01f, 1, 1);
                barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barAdd.transform.localScale.x, 0.0625f);
                yield return new WaitForEndOfFrame();
            }
            if (SoundManager.soundOn)
            {
                punjenjeSound.audio.Pause();
            }
            targetExp = ((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f)) % 1;
            if ((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f) > 1)
            {
                if (SoundManager.soundOn)
                {
                    punjenjeSound.audio.Stop();
                }
                chooseLevel = true;
                levlUpParticles.particleSystem.Play();
                if (SoundManager.soundOn)
                {
                    levelUpSound.audio.Play();
                }
                StartCoroutine(AnimateLvlUpCards());

                while (chooseLevel)
                {
                    yield return null;
                    yield return null;
                }


                yield return new WaitForSeconds(1f);
                barCurrent.transform.localScale = new Vector3(0, 1, 1);
                barCurrent.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(0f, 0.0625f);
                barAdd.transform.localScale = new Vector3(0, 1, 1);
                barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(0f, 0.0625f);
                gainedLevel = true;
                expToAdd -= (PlayerScript.playerLevel * 100 - PlayerScript.expiriance);
                PlayerScript.expiriance = 0;
                PlayerScript.playerLevel++;
                GameObject.Find("LevelTextCurrent").GetComponent<TextMesh>().text = PlayerScript.playerLevel.ToString();
                GameObject.Find("LevelTextNext").GetComponent<TextMesh>().text = (PlayerScript.playerLevel + 1).ToString();
                if (SoundManager.soundOn)
                {
                    punjenjeSound.audio.Play();
                }
                while (targetExp > barAdd.transform.localScale.x)
                {
                    barAdd.transform.localScale = new Vector3(barAdd.transform.localScale.x + 0.01f, 1, 1);
                    barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barAdd.transform.localScale.x, 0.0625f);
                    yield return new WaitForEndOfFrame();
                }
                if (SoundManager.soundOn)
                {
                    punjenjeSound.audio.Pause();
                }
                yield return StartCoroutine(UnlockedPower());
            }
            PlayerScript.expiriance += expToAdd;
            Debug.Log(plscript.GetLife() + "/" + PlayerScript.MaxHP + "+" + (PlayerScript.equipped > -1 ? PlayerScript.Invertory[PlayerScript.equipped].Health : 0) + "rez:" + healthPercentage);
            yield return new WaitForSeconds(0.5f);
            //perfect
            if (healthPercentage > 0.95f)
            {
                // Third star, reached only inside the health check above and only when more than
                // 95% of health is left; same award again, shown on the third star child.
                expToAdd = (int)((PlayerScript.playerLevel * 100) * (0.7f / (PlayerScript.playerLevel * 2)) * ((float)PlayerScript.enemysKilled / ((float)maxEnemys)));
                if (SoundManager.soundOn)
                {
                    zvezdicaSound.audio.Play();
                }
                Debug.Log(expToAdd + "EXP4" + "\n" + "" + (PlayerScript.playerLevel * 100) + "*0.7f" + "/" + "(" + PlayerScript.playerLevel + "*2f)" + "*(" + PlayerScript.enemysKilled + "/" + maxEnemys);
                GameObject.Find("starHolder").transform.GetChild(2).GetChild(0).animation.Play();

                if (SoundManager.soundOn)
                {
                    punjenjeSound.audio.Play();
                }
                while (Mathf.Min((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f), 1f) > barAdd.transform.localScale.x)
                {
                    barAdd.transform.localScale = new Vector3(barAdd.transform.localScale.x + 0.01f, 1, 1);
                    barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barAdd.transform.localScale.x, 0.0625f);
                    yield return new WaitForEndOfFrame();
                }
                if (SoundManager.soundOn)
                {
                    punjenjeSound.audio.Pause();
                }
                targetExp = ((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f)) % 1;
                if ((PlayerScript.expiriance + expToAdd) / (PlayerScript.playerLevel * 100f) > 1)
                {
                    if (SoundManager.soundOn)
                    {
                        punjenjeSound.audio.Stop();
                    }
                    chooseLevel = true;
                    levlUpParticles.particleSystem.Play();
                    if (SoundManager.soundOn)
                    {
                        levelUpSound.audio.Play();
                    }
                    StartCoroutine(AnimateLvlUpCards());

                    while (chooseLevel)
                    {
                        yield return null;
                        yield return null;
                    }


                    yield return new WaitForSeconds(1f);
                    barCurrent.transform.localScale = new Vector3(0, 1, 1);
                    barCurrent.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(0f, 0.0625f);
                    barAdd.transform.localScale = new Vector3(0, 1, 1);
                    barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(0f, 0.0625f);
                    gainedLevel = true;
                    expToAdd -= (PlayerScript.playerLevel * 100 - PlayerScript.expiriance);
                    PlayerScript.expiriance = 0;
                    PlayerScript.playerLevel++;
                    GameObject.Find("LevelTextCurrent").GetComponent<TextMesh>().text = PlayerScript.playerLevel.ToString();
                    GameObject.Find("LevelTextNext").GetComponent<TextMesh>().text = (PlayerScript.playerLevel + 1).ToString();
                    if (SoundManager.soundOn)
                    {
                        punjenjeSound.audio.Play();
                    }
                    while (targetExp > barAdd.transform.localScale.x)
                    {
                        barAdd.transform.localScale = new Vector3(barAdd.transform.localScale.x + 0.01f, 1, 1);
                        barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barAdd.transform.localScale.x, 0.0625f);
                        yield return new WaitForEndOfFrame();
                    }
                    if (SoundManager.soundOn)
                    {
                        // This branch stops the charging sound instead of pausing it, and the Stop
                        // after the award covers the case with no level-up.
                        punjenjeSound.audio.Stop();
                    }
                    yield return StartCoroutine(UnlockedPower());
                }
                PlayerScript.expiriance += expToAdd;
                if (SoundManager.soundOn)
                {
                    punjenjeSound.audio.Stop();
                }
            }
        }
        // Lets barCurrent catch up with barAdd, 0.01 per frame, as the last step of the sequence.
        while (barCurrent.transform.localScale.x < barAdd.transform.localScale.x)
        {
            barCurrent.transform.localScale = new Vector3(barCurrent.transform.localScale.x + 0.01f, 1, 1);
            barCurrent.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barCurrent.transform.localScale.x, 0.0625f);
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Deals the three level-up cards: damage +5, speed +5 and health +50, with localized labels.
    /// The card holder moves to z -12, and the three cards start their CardAnimation from the first
    /// frame 0.1 seconds apart. It ends right after the third card starts; the pick itself happens
    /// in Update.
    /// </summary>
    private System.Collections.IEnumerator AnimateLvlUpCards()
    {
        // Unlocks the card picks for this level-up; Update locks them again on the first pick.
        cantSelect = false;
        GameObject cardsHolder = GameObject.Find("CardsLevelUp");
        cardsHolder.transform.position = new Vector3(0, 0, -12f);
        cardsHolder.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TextMesh>().text = LanguageManager.damageText + "\n+5";
        cardsHolder.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<TextMesh>().text = LanguageManager.speedText + "\n+5";
        cardsHolder.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<TextMesh>().text = LanguageManager.hpText + "\n+50";
        yield return new WaitForSeconds(0.1f);
        cardsHolder.transform.GetChild(0).GetChild(0).animation["CardAnimation"].normalizedTime = 0f;
        cardsHolder.transform.GetChild(0).GetChild(0).animation["CardAnimation"].speed = 1f;
        cardsHolder.transform.GetChild(0).GetChild(0).animation.Play("CardAnimation");
        yield return new WaitForSeconds(0.1f);
        cardsHolder.transform.GetChild(1).GetChild(0).animation["CardAnimation"].normalizedTime = 0f;
        cardsHolder.transform.GetChild(1).GetChild(0).animation["CardAnimation"].speed = 1f;
        cardsHolder.transform.GetChild(1).GetChild(0).animation.Play("CardAnimation");
        yield return new WaitForSeconds(0.1f);
        cardsHolder.transform.GetChild(2).GetChild(0).animation["CardAnimation"].normalizedTime = 0f;
        cardsHolder.transform.GetChild(2).GetChild(0).animation["CardAnimation"].speed = 1f;
        cardsHolder.transform.GetChild(2).GetChild(0).animation.Play("CardAnimation");

        
    }
    /// <summary>
    /// Shows the first power upgrade for the new player level, checking the laser table, then
    /// clone, then blast, and stopping at the first table with an entry. The entry is a semicolon
    /// string whose first field is the card text and whose remaining fields are numbers saved to
    /// PlayerScript. It then waits for a tap. A level with no entry in any table returns after one
    /// frame.
    /// </summary>
    private System.Collections.IEnumerator UnlockedPower()
    {
        // Lets a frame pass so the level-up bar has been drawn before the card appears.
        yield return null;
        if (RewardsManager.laserUpgrades.ContainsKey(PlayerScript.playerLevel))
        {
            // A hypothetical entry "Frost;12.5;3;40" would give the text "Frost", a cooldown of
            // 12.5, a duration of 3 and ice damage of 40.
            string[] text = RewardsManager.laserUpgrades[PlayerScript.playerLevel].Split(new char[] { ';' });
            GameObject card = GameObject.Find("PowerUnlocked");
            card.transform.GetChild(0).GetChild(0).FindChild("ItemPowerLaser").renderer.enabled = true;
            card.transform.GetChild(0).GetChild(0).GetComponentInChildren<TextMesh>().text = text[0];
            card.transform.GetChild(0).GetChild(0).GetComponentInChildren<TextMesh>().AdjustFontSplitRows(true);
            card.transform.GetChild(0).GetChild(0).animation.Play("CardAnimation");
            card.transform.GetChild(0).GetChild(0).animation.PlayQueued("CardAwardPartOne01", QueueMode.CompleteOthers);
            // InvariantCulture makes "12.5" parse with a dot on every device, whatever the
            // locale's decimal separator.
            PlayerScript.laserCoolDown = float.Parse(text[1], CultureInfo.InvariantCulture);
            PlayerScript.laserDuration = float.Parse(text[2], CultureInfo.InvariantCulture);
            PlayerScript.iceDmg = float.Parse(text[3], CultureInfo.InvariantCulture);
            // Saves the upgraded stats right away, before the player has dismissed the card.
            PlayerScript.savePlayer();
            // Cleared by the next tap in Update, which also plays the card's closing animation.
            waitForClick = true;
            while (waitForClick)
            {
                yield return null;
            }

        }
        else
        {
            if (RewardsManager.cloneUpgrades.ContainsKey(PlayerScript.playerLevel))
            {
                string[] text = RewardsManager.cloneUpgrades[PlayerScript.playerLevel].Split(new char[] { ';' });
                GameObject card = GameObject.Find("PowerUnlocked");
                card.transform.GetChild(0).GetChild(0).FindChild("ItemPowerClone").renderer.enabled = true;
                card.transform.GetChild(0).GetChild(0).GetComponentInChildren<TextMesh>().text = text[0];
                card.transform.GetChild(0).GetChild(0).GetComponentInChildren<TextMesh>().AdjustFontSplitRows(true);
                card.transform.GetChild(0).GetChild(0).animation.Play("CardAnimation");
                card.transform.GetChild(0).GetChild(0).animation.PlayQueued("CardAwardPartOne01", QueueMode.CompleteOthers);
                PlayerScript.cloneCoolDown = float.Parse(text[1], CultureInfo.InvariantCulture);
                PlayerScript.cloneDuration = float.Parse(text[2], CultureInfo.InvariantCulture);
                PlayerScript.cloneDmg = float.Parse(text[3], CultureInfo.InvariantCulture);
                PlayerScript.savePlayer();
                waitForClick = true;
                while (waitForClick)
                {
                    yield return null;
                }
            }
            else
            {
                if (RewardsManager.blastUpgrades.ContainsKey(PlayerScript.playerLevel))
                {
                    // Blast entries have only three fields: text, cooldown and charged blast. This
                    // branch sets the wait flag before building the card instead of after.
                    waitForClick = true;
                    string[] text = RewardsManager.blastUpgrades[PlayerScript.playerLevel].Split(new char[] { ';' });
                    GameObject card = GameObject.Find("PowerUnlocked");
                    card.transform.GetChild(0).GetChild(0).FindChild("ItemPowerBlast").renderer.enabled = true;
                    card.transform.GetChild(0).GetChild(0).GetComponentInChildren<TextMesh>().text = text[0];
                    card.transform.GetChild(0).GetChild(0).GetComponentInChildren<TextMesh>().AdjustFontSplitRows(true);
                    card.transform.GetChild(0).GetChild(0).animation.Play("CardAnimation");
                    card.transform.GetChild(0).GetChild(0).animation.PlayQueued("CardAwardPartOne01", QueueMode.CompleteOthers);
                    PlayerScript.megaCoolDown = float.Parse(text[1], CultureInfo.InvariantCulture);
                    PlayerScript.chargedBlast = float.Parse(text[2], CultureInfo.InvariantCulture);
                    PlayerScript.savePlayer();
                    while (waitForClick)
                    {
                        yield return null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// End-of-level flow started by Update after the last wave. It waits for any chest claim, fills
    /// in the level and stage labels, and sets both bars to the current experience. It runs
    /// AnimateEndMenu to the end, then saves stars and progress. Finally it either returns to level
    /// select after the last stage or shows the end buttons and an ad.
    /// </summary>
    private System.Collections.IEnumerator LevelPassed()
    {
        // Waits every second frame until the turret reward from a boss chest has been claimed.
        while (!claimChest)
        {
            yield return null;
            yield return null;
        }
        // Same health share as in AnimateEndMenu; it sets the star count saved below.
        float healthPercentage = plscript.GetLife() / (PlayerScript.MaxHP + (PlayerScript.equipped > -1 ? PlayerScript.Invertory[PlayerScript.equipped].Health : 0));
        repeat = 0;
        GameObject.Find("LevelTextCurrent").GetComponent<TextMesh>().text = PlayerScript.playerLevel.ToString();
        GameObject.Find("LevelTextNext").GetComponent<TextMesh>().text = (PlayerScript.playerLevel + 1).ToString();
        GameObject.Find("StageText").GetComponent<TextMesh>().text = LanguageManager.stageText + " " + Stage;
        barCurrent = GameObject.Find("ExpirianceBarCurrentHolder");
        barAdd = GameObject.Find("ExpirianceBarToAddHolder");
        // Both bars start at the current experience share. For example, 60 of 200 experience at
        // level 2 gives 0.3 on each bar and its texture scale.
        float requriedForNextLevel = PlayerScript.playerLevel * 100;
        barCurrent.transform.localScale = new Vector3((PlayerScript.expiriance) / (PlayerScript.playerLevel * 100f), 1, 1);
        barAdd.transform.localScale = new Vector3((PlayerScript.expiriance) / (PlayerScript.playerLevel * 100f), 1, 1);
        barCurrent.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barCurrent.transform.localScale.x, 0.0625f);
        barAdd.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(barAdd.transform.localScale.x, 0.0625f);
        GameObject.Find("EndLevelStatisticsHolder").animation.Play();

        // Blocks until the whole experience animation, level-ups and power cards included, has
        // finished.
        yield return StartCoroutine(AnimateEndMenu());

        // A stage other than stageReached + 1 is a replay of an earlier stage, so only its saved
        // star count may change. Otherwise this is the first clear of a new stage.
        if (Stage != PlayerScript.stageReached + 1)
        {
            // starsOnLevels holds one star count per cleared stage, separated by semicolons, with
            // stage 1 first.
            string[] starsOnLevel = PlayerPrefs.GetString("starsOnLevels").Split(new char[] { ';' });

            Debug.Log(PlayerPrefs.GetString("starsOnLevels"));
            // One star for clearing, two above half health, three above 95%, matching the star
            // awards shown in AnimateEndMenu.
            int stars = 1;
            if (healthPercentage > 0.95f)
            {
                stars = 3;
            }
            else if (healthPercentage > 0.5f)
            {
                stars = 2;
            }

            // Only raises a stored count, and only when the stage has an entry. Example: "3;1;2"
            // with Stage 2 and 2 stars becomes "3;2;2", while 1 star would leave it as is.
            if (starsOnLevel.Length > Stage - 1 && int.Parse(starsOnLevel[Stage - 1]) < stars)
            {
                starsOnLevel[Stage - 1] = stars.ToString();
                string starsPref = string.Empty;
                for (int i = 0; i < starsOnLevel.Length; i++)
                {
                    starsPref += starsOnLevel[i] + ";";
                }
                Debug.Log(starsPref);
                // Drops the trailing semicolon added by the loop above.
                starsPref = starsPref.Remove(starsPref.Length - 1);
                Debug.Log(starsPref);
                PlayerPrefs.SetString("starsOnLevels", starsPref);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetString("starsOnLevels"));
            }
        }
        else
        {
            Debug.Log(PlayerPrefs.GetString("starsOnLevels"));
            int stars = 1;
            if (healthPercentage > 0.95f)
            {
                stars = 3;
            }
            else if (healthPercentage > 0.5f)
            {
                stars = 2;
            }

            // The first stage ever cleared starts the string; later first clears append ";" and
            // the count, keeping one entry per stage in order.
            if (PlayerScript.stageReached == 0)
            {
                PlayerPrefs.SetString("starsOnLevels", stars.ToString());
            }
            else
            {
                PlayerPrefs.SetString("starsOnLevels", PlayerPrefs.GetString("starsOnLevels") + ";" + stars);
            }
            PlayerPrefs.Save();
            Debug.Log(PlayerPrefs.GetString("starsOnLevels"));


            // The += raises the static stageReached and also stores the new value under the
            // stageReached key.
            PlayerPrefs.SetInt("stageReached", PlayerScript.stageReached += 1);
            PlayerPrefs.Save();
        }

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(FadeInOut());
        yield return new WaitForSeconds(0.5f);
        // After the last stage in waveNumbers the scene leads back to level select after one
        // second instead of offering the end buttons.
        if (PlayerScript.waveNumbers.Length == Stage)
        {
            yield return new WaitForSeconds(1);

            LoadingManager.nextLevel = "LevelSelectScene";
            // Plays the loading quad's transition backwards from its end, with
            // LoadingManager.nextLevel already set to the target scene.
            GameObject.Find("quadLoading").animation["transition"].speed = -1;
            GameObject.Find("quadLoading").animation["transition"].normalizedTime = 1;
            GameObject.Find("quadLoading").animation.Play("transition");

        }
        else
        {
            GameObject.Find("EndLevelButtons").animation.Play();

            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("ShowAd");
                }
            }
        }
    }

    /// <summary>
    /// Per-frame hub. It first handles the tutorial card's tap. It then handles exactly one of: the
    /// power-unlock card, the new-turret card, or the normal state. In the normal state it checks
    /// death, starts waves and updates the health HUD while the level runs, and after the level it
    /// runs chest claiming and menu or card taps.
    /// </summary>
    void Update()
    {
        // This check stands apart from the chain below, so the tap that dismisses the tutorial
        // card also reaches the gameplay branch on the same frame.
        if (waitForClickTutorijal)
        {
            if (Input.GetMouseButtonDown(0))
            {
                waitForClickTutorijal = false;
                if (SoundManager.soundOn)
                {
                    clickSound.audio.Play();
                }
                GameObject.Find("cardTutorijal").animation.PlayQueued("CardAwardPartTwo01", QueueMode.CompleteOthers);
                StartCoroutine(Spawn());
            }
        }
        if (waitForClick)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (SoundManager.soundOn)
                {
                    clickSound.audio.Play();
                }
                waitForClick = false;
                GameObject card = GameObject.Find("PowerUnlocked");
                card.transform.GetChild(0).GetChild(0).animation.Play("CardAwardPartTwo01");
            }
        }
        else if (waitForClickTurret)
        {
            // Dismissing the turret card clears waitForClickTurret, which lets chestClaimed
            // release claimChest and LevelPassed go on.
            if (Input.GetMouseButtonDown(0))
            {
                if (SoundManager.soundOn)
                {
                    clickSound.audio.Play();
                }
                waitForClickTurret = false;
                GameObject.Find("cardTurret").animation.Play("CardAwardPartTwo01");
            }
        }
        else
        {
            // While the level runs, taps only spawn the ring effect. End buttons and cards are
            // handled in the finished branch.
            if (!LevelFinished)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Places the ring particle where the player tapped, 30 units in front of the
                    // camera.
                    ringParticle.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 30f));
                    ringParticle.Play();
                }

                //Za paused Meni
                if (paused)
                {
                    // MoveTowards moves the pause menu at most one unit per frame toward its
                    // on-screen spot.
                    pausedMenu.transform.position = Vector3.MoveTowards(pausedMenu.transform.position, new Vector3(0, -0.5f, -4.4f), 1f);
                }

                // Death is checked before starting a new wave, so a wave never starts on a frame
                // where life is zero or below.
                if (plscript.GetLife() <= 0)
                {
                    if (!gameoverBool)
                    {
                        gameoverBool = true;
                        StartCoroutine(GameOver());
                    }
                }
                else if (!Spawning && canStartWave && Application.loadedLevelName != "StoryScene")
                {
                    // The next wave starts only when no spawn coroutine runs, canStartWave is set,
                    // this is not the story scene and the enemy count is zero or below.
                    if (numberOfEnemys <= 0)
                    {
                        canStartWave = false;
                        // Raised before the check, so the first pass past the last wave is the one
                        // that ends the level.
                        wave++;
                        if (wave <= waveNum)
                        {
                            if (!Spawning)
                            {
                                Spawning = true;

                                // On the first run ever the tutorial key is written and the card
                                // shown after 1.2 seconds; that card's tap, not this branch,
                                // starts Spawn.
                                if (PlayerPrefs.HasKey("tutorijal"))
                                {
                                    StartCoroutine(Spawn());
                                }
                                else
                                {
                                    PlayerPrefs.SetInt("tutorijal", 1);
                                    Invoke("cardTutorijal", 1.2f);
                                }
                            }

                        }
                        else
                        {
                            // LevelFinished moves Update into the finished branch from the next
                            // frame, while LevelPassed runs alongside.
                            LevelFinished = true;
                            StartCoroutine(LevelPassed());
                        }
                    }
                }




                // Health shown as a truncated whole percent of MaxHP plus the equipped item's
                // Health. For example, 75 life out of 100 + 50 gives "50%".
                healttxt.text = ((int)(plscript.GetLife() / (PlayerScript.MaxHP + (PlayerScript.equipped > -1 ? PlayerScript.Invertory[PlayerScript.equipped].Health : 0)) * 100)) + "%";
                // The bar height is clamped between 0 and 1, so it neither turns negative nor
                // overflows when life goes past the maximum.
                HPbar.localScale = new Vector3(1f, Mathf.Clamp01(plscript.GetLife() / (PlayerScript.MaxHP + (PlayerScript.equipped > -1 ? PlayerScript.Invertory[PlayerScript.equipped].Health : 0))), 1f);
                // The texture is scaled by the same health ratio so its image shrinks along with
                // the bar.
                HPbar.GetChild(0).transform.renderer.sharedMaterial.mainTextureScale = (new Vector2(1, (plscript.GetLife() / (PlayerScript.MaxHP + (PlayerScript.equipped > -1 ? PlayerScript.Invertory[PlayerScript.equipped].Health : 0)))));

            }
            else
            {
                // Runs once after a passed level when a boss set claimChest to false. A death
                // blocks it through gameoverBool.
                if (!onceClaimChest && !claimChest && !gameoverBool)
                {
                    // The flag is set before the animation check, so if cardTurret is still
                    // playing on this frame the claim is not tried again.
                    onceClaimChest = true;
                    if (!GameObject.Find("cardTurret").animation.isPlaying)
                    {
                        waitForClickTurret = true;
                        // Shows the sprite sheet for the turret one index past the equipped one,
                        // loaded from Resources/turrets by its Name.
                        GameObject.Find("cardTurret").transform.GetChild(0).renderer.material.mainTexture = Resources.Load("turrets/SpitSpriteSheet" + PlayerScript.Invertory[PlayerScript.equipped + 1].Name) as Texture;  //redni broj turete
                        GameObject.Find("cardTurret").transform.GetChild(1).GetComponent<TextMesh>().text = LanguageManager.newTurretText;
                        GameObject.Find("cardTurret").transform.GetChild(1).GetComponent<TextMesh>().AdjustFontSplitRows(true);
                        GameObject.Find("cardTurret").animation.Play("CardAnimation");
                        GameObject.Find("cardTurret").animation.PlayQueued("CardAwardPartOne01", QueueMode.CompleteOthers);
                        // The claimed chest clone is destroyed two seconds later, after the card
                        // has started.
                        Destroy(GameObject.Find("RewardChestHolder(Clone)"), 2);

                        // Finds where Stage sits in levelsWithRewards; the same position in
                        // setOfRewards holds the turret index to equip.
                        int indexOfLevel = -1;
                        for (int i = 0; i < RewardsManager.levelsWithRewards.Length; i++)
                        {
                            if (RewardsManager.levelsWithRewards[i] == Stage)
                            {
                                indexOfLevel = i;
                                break;
                            }
                        }
                        PlayerScript.equipped = int.Parse(RewardsManager.setOfRewards[indexOfLevel]);
                        PlayerScript.savePlayer();
                        // chestClaimed sets claimChest back to true once this card is dismissed,
                        // which lets LevelPassed start.
                        StartCoroutine(chestClaimed());
                    }

                }
                // Press and release are raycast separately: the press darkens the button and
                // remembers its name, and the release restores it and acts only on a matching
                // name.
                if (Input.GetMouseButtonDown(0))
                {
                    clickedOn = RaycastFunct(Input.mousePosition);
                    if (clickedOn != string.Empty)
                    {
                        AnimateButton(GameObject.Find(clickedOn), 1);
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    string clickedOff = RaycastFunct(Input.mousePosition);
                    if (clickedOn != string.Empty)
                    {
                        AnimateButton(GameObject.Find(clickedOn), 2);
                    }

                    // A drag that ends on a different object, or on nothing, does nothing.
                    if (clickedOff == clickedOn && clickedOn != string.Empty)
                    {
                        if (clickedOff == "NextButton")
                        {
                            if (SoundManager.soundOn)
                            {
                                clickSound.audio.Play();
                            }
                            // Next stage: Stage goes up first so the reloaded PlayScene reads the
                            // next entry in waveNumbers in Start.
                            LoadingManager.nextLevel = "PlayScene";
                            Stage++;
                            GameObject.Find("quadLoading").animation["transition"].speed = -1;
                            GameObject.Find("quadLoading").animation["transition"].normalizedTime = 1;
                            GameObject.Find("quadLoading").animation.Play("transition");
                        }

                        if (clickedOff == "MenuButton")
                        {
                            if (SoundManager.soundOn)
                            {
                                clickSound.audio.Play();
                            }
                            LoadingManager.nextLevel = "LevelSelectScene";
                            GameObject.Find("quadLoading").animation["transition"].speed = -1;
                            GameObject.Find("quadLoading").animation["transition"].normalizedTime = 1;
                            GameObject.Find("quadLoading").animation.Play("transition");
                        }

                        if (clickedOff == "RepeatButton")
                        {
                            if (SoundManager.soundOn)
                            {
                                clickSound.audio.Play();
                            }
                            // Repeat reloads PlayScene without changing Stage, so the same stage
                            // is played again.
                            LoadingManager.nextLevel = "PlayScene";
                            GameObject.Find("quadLoading").animation["transition"].speed = -1;
                            GameObject.Find("quadLoading").animation["transition"].normalizedTime = 1;
                            GameObject.Find("quadLoading").animation.Play("transition");
                        }

                        // Damage pick: +5 damage is saved, the card wait in AnimateEndMenu is
                        // released, and the other two cards play CardAnimation backwards from
                        // their end.
                        if (clickedOff == "cardDamage" && !cantSelect)
                        {
                            cantSelect = true;
                            PlayerScript.playerDamage += 5;
                            PlayerScript.savePlayer();
                            chooseLevel = false;
                            GameObject.Find("cardDamage").animation.Play("chosenCard");
                            GameObject.Find("cardSpeed").animation["CardAnimation"].speed = -1;
                            GameObject.Find("cardSpeed").animation["CardAnimation"].normalizedTime = 1;
                            GameObject.Find("cardSpeed").animation.Play("CardAnimation");
                            GameObject.Find("cardHP").animation["CardAnimation"].speed = -1;
                            // Here the normalized time is set after Play, unlike the other card
                            // branches, which set it before.
                            GameObject.Find("cardHP").animation.Play("CardAnimation");
                            GameObject.Find("cardHP").animation["CardAnimation"].normalizedTime = 1;
                        }

                        if (clickedOff == "cardSpeed" && !cantSelect)
                        {
                            cantSelect = true;
                            chooseLevel = false;
                            // Speed pick adds 0.2 to fireRate and saves it.
                            PlayerScript.fireRate += 0.2f;
                            PlayerScript.savePlayer();
                            GameObject.Find("cardSpeed").animation.Play("chosenCard");
                            GameObject.Find("cardDamage").animation["CardAnimation"].speed = -1;
                            GameObject.Find("cardDamage").animation["CardAnimation"].normalizedTime = 1;
                            GameObject.Find("cardDamage").animation.Play("CardAnimation");
                            GameObject.Find("cardHP").animation["CardAnimation"].speed = -1;
                            GameObject.Find("cardHP").animation["CardAnimation"].normalizedTime = 1;
                            GameObject.Find("cardHP").animation.Play("CardAnimation");
                        }

                        if (clickedOff == "cardHP" && !cantSelect)
                        {
                            cantSelect = true;
                            chooseLevel = false;
                            // Health pick adds 50 to MaxHP and saves it.
                            PlayerScript.MaxHP += 50;
                            PlayerScript.savePlayer();
                            GameObject.Find("cardHP").animation.Play("chosenCard");
                            GameObject.Find("cardDamage").animation["CardAnimation"].speed = -1;
                            GameObject.Find("cardDamage").animation["CardAnimation"].normalizedTime = 1;
                            GameObject.Find("cardDamage").animation.Play("CardAnimation");
                            GameObject.Find("cardSpeed").animation["CardAnimation"].speed = -1;
                            GameObject.Find("cardSpeed").animation["CardAnimation"].normalizedTime = 1;
                            GameObject.Find("cardSpeed").animation.Play("CardAnimation");
                        }
                    }
                }
            }

        }

    }

    /// <summary>
    /// Waits for the turret card tap, then reopens the gate LevelPassed is waiting on.
    /// </summary>
    IEnumerator chestClaimed()
    {
        while (waitForClickTurret)
        {
            yield return null;
        }
        claimChest = true;
    }
    public GameObject pivot;


    public GameObject path2;
    public GameObject path3;
    public GameObject path4;
    public static float remHealth;
    /// <summary>
    /// Total enemy count used as the divisor for the kill share in AnimateEndMenu; Start sets it to
    /// 0.
    /// </summary>
    public static int maxEnemys = 0;

    /// <summary>
    /// Spawns a fixed formation of Direktor chargers chosen by val (1, 2 or 3). Each clone gets
    /// chargerL true, Speed 0.5 and both particle systems playing. Val 1 groups them on the right
    /// near x = 8 to 9. Val 2 uses both sides. Val 3 adds clones above and below the screen centre.
    /// Other values spawn nothing and leave the flags unchanged.
    /// </summary>
    IEnumerator SpawnMore(int val)
    {
        if (val == 2)
        {
            Direktor.transform.position = new Vector3(8, 0, 0); GameObject nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.4f, -0.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.5f, 0.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8f, 0.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            // These tiny waits last about one frame each, so the formation is spread over several
            // frames instead of all being created in one.
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(8.4f, -0.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.5f, 1.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8f, 1.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(8.4f, -1.5f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.5f, 1.6f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.4f, 0.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-8.6f, -0.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8, 0, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8, 0.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-8.4f, -0.7f, 0);
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-9, 1.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-9, 1.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-9.2f, -2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8, 2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.1f, -1.5f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-9.2f, -1.62f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.1f, 1.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.4f, -2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-8.3f, 2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8, 1.9f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-9.2f, -1.62f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-9.7f, 1.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            // One second after the last clone the wave counts as spawned: Update may start the
            // next wave once the enemy count reaches zero.
            yield return new WaitForSeconds(1f);
            canStartWave = true;
            Spawning = false;
        }
        if (val == 1)
        {
            Direktor.transform.position = new Vector3(8, 0, 0); GameObject nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.4f, -0.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.5f, 0.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.4f, 0.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.6f, -0.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(9f, 0.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(9f, -0.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(9f, -1.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(9f, 1, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(9.2f, 1.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(9f, -1.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(9f, 1.6f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(9f, -1.4f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(9f, -1.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(9f, 1, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8, -1.7f, 0);
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(8.4f, 1, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8, 1.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8, -1.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.1f, 1.8f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.2f, -2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(7.9f, -4.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(1f);
            canStartWave = true;
            Spawning = false;
        }

        if (val == 3)
        {
            Direktor.transform.position = new Vector3(8, 0, 0); GameObject nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.4f, -0.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.5f, 0.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8f, 0.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.4f, -0.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(8.5f, 1.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8f, 1.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.4f, -1.5f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(8.5f, 1.6f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-8.4f, 0.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.6f, -0.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8, 0, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-8, 0.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.4f, -0.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.5f, 1.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8, 1.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-8.4f, -1.5f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.5f, 1.6f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();


            // Val 3 also brings clones in from above and below, at y from about ±4 to ±8.
            Direktor.transform.position = new Vector3(0, 5, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(0, -5, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(0.3f, 5.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-0.3f, -5.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(0.3f, 5.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-0.3f, -5.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(1.2f, 5, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-1.3f, -5.1f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(1.63f, 5.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-1.73f, -5.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(2.3f, 5.9f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-2.3f, -6.3f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-2.4f, -7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-3.3f, 4f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-2, 7.9f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-2.2f, -4.62f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-2.1f, 6.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-2.4f, -4.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.3f, 4.2f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-8.1f, 3.9f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(0.001f);
            Direktor.transform.position = new Vector3(-4.2f, -3.62f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-6.1f, 7.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-4.2f, -3.62f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            Direktor.transform.position = new Vector3(-7, 7.7f, 0); nov = (Instantiate(Direktor)) as GameObject; nov.GetComponent<ChargerScript>().chargerL = true; nov.GetComponent<ChargerScript>().Speed = 0.5f; nov.transform.FindChild("Particle System").particleSystem.Play(); nov.transform.FindChild("Particle System2").particleSystem.Play();
            yield return new WaitForSeconds(1f);
            canStartWave = true;
            Spawning = false;
        }
    }

    /// <summary>
    /// Plays TutorialAnim2 forward from the start, holds it for six seconds of scaled time, then
    /// plays it backwards from its end to hide it.
    /// </summary>
    IEnumerator DialogMenu()
    {
        GameObject.Find("Tutorail").animation["TutorialAnim2"].speed = 1;
        GameObject.Find("Tutorail").animation["TutorialAnim2"].time = 0;
        GameObject.Find("Tutorail").animation.Play("TutorialAnim2");
        yield return new WaitForSeconds(6f);
        GameObject.Find("Tutorail").animation["TutorialAnim2"].speed = -1;
        GameObject.Find("Tutorail").animation["TutorialAnim2"].time = GameObject.Find("Tutorail").animation["TutorialAnim2"].length;
        GameObject.Find("Tutorail").animation.Play("TutorialAnim2");
    }
    /// <summary>
    /// Boss helper invoked by name from Spawn on the final wave. When the stage's reward turret
    /// index is above the equipped one it closes claimChest, so LevelPassed waits for the chest. It
    /// then spawns the dirigible 7 units above the origin. If Stage is not in levelsWithRewards,
    /// index 0 is used.
    /// </summary>
    void DirigibleSpawn()
    {
        int indexOfLevel = 0;
        for (int i = 0; i < RewardsManager.levelsWithRewards.Length; i++)
        {
            if (RewardsManager.levelsWithRewards[i] == Stage)
            {
                indexOfLevel = i;
                break;
            }
        }
        if (int.Parse(RewardsManager.setOfRewards[indexOfLevel]) > PlayerScript.equipped)
        {
            claimChest = false;
        }
        GameObject nov = (Instantiate(Dirigible)) as GameObject;
        nov.transform.position = Vector3.up * 7;
    }
    /// <summary>
    /// Same reward check as DirigibleSpawn, then spawns the hammerfish 7 units above the origin.
    /// </summary>
    void HammerSpawn()
    {
        int indexOfLevel = 0;
        for (int i = 0; i < RewardsManager.levelsWithRewards.Length; i++)
        {
            if (RewardsManager.levelsWithRewards[i] == Stage)
            {
                indexOfLevel = i;
                break;
            }
        }
        if (int.Parse(RewardsManager.setOfRewards[indexOfLevel]) > PlayerScript.equipped)
        {
            claimChest = false;
        }
        GameObject nov = (Instantiate(HammerFish)) as GameObject;
        nov.transform.position = Vector3.up * 7;
    }
    /// <summary>
    /// Hard dirigible at the same height, with no reward check.
    /// </summary>
    void DirigibleSpawnH()
    {
        GameObject nov = (Instantiate(DirigibleHard)) as GameObject;
        nov.transform.position = Vector3.up * 7;
    }
    /// <summary>
    /// Doppler helpers spawn their prefab 8 units above the origin.
    /// </summary>
    void DoplerSpawn()
    {
        GameObject nov = (Instantiate(Dopler)) as GameObject;
        nov.transform.position = Vector3.up * 8;
    }
    void DoplerSpawnH()
    {
        GameObject nov = (Instantiate(DoplerHard)) as GameObject;
        nov.transform.position = Vector3.up * 8;
    }
    /// <summary>
    /// Clones the octopod at the prefab's own position.
    /// </summary>
    void OctopodSpawn()
    {
        int indexOfLevel = 0;
        for (int i = 0; i < RewardsManager.levelsWithRewards.Length; i++)
        {
            if (RewardsManager.levelsWithRewards[i] == Stage)
            {
                indexOfLevel = i;
                break;
            }
        }
        GameObject nov = (Instantiate(Octopod)) as GameObject;
    }
    /// <summary>
    /// Spawns one wave. It shows the stage and wave banners, and on the final wave schedules the
    /// bosses for this stage. It then releases swarmers, bombers, copters and groups of chargers in
    /// passes with random pauses. On a boss wave it repeats that batch for as long as an object
    /// tagged BossEnemy remains. At the end it reopens canStartWave for Update.
    /// </summary>
    IEnumerator Spawn()
    {
        bool readyForDirigible = false;
        bool readyForHammer = false;
        bool readyForOctopod = false;
        // Frees assets that are no longer referenced before creating the new wave.
        Resources.UnloadUnusedAssets();
        if (Stage > 0)
        {

            Spawning = true;
            // Only the first wave shows the stage title, for 1.5 seconds, before the wave banner.
            if (wave == 1)
            {
                GameObject.Find("NewWave").GetComponentInChildren<TextMesh>().text = LanguageManager.stageText + " " + Stage;
                GameObject.Find("NewWave").GetComponentInChildren<TextMesh>().SetEffectsTexts(false);
                GameObject.Find("NewWave").animation.Play();
                yield return new WaitForSeconds(1.5f);
            }
            int bomberHardSoFar = 0;
            int copterHardSoFar = 0;
            int chargerHardSoFar = 0;
            int swarmHardSoFar = 0;

            int bomberHardNum = 0;
            int copterHardNum = 0;
            int chargerHardNum = 0;
            int swarmHardNum = 0;

            inUse = false;
            inUse2 = false;


            yield return new WaitForSeconds(0.6f);

            // The final wave shows the final-wave text instead of "wave n/total".
            if (wave == waveNum)
            {
                GameObject.Find("NewWave").GetComponentInChildren<TextMesh>().text = LanguageManager.finalWaveText;
                GameObject.Find("NewWave").GetComponentInChildren<TextMesh>().SetEffectsTexts(false);
            }
            else
            {
                GameObject.Find("NewWave").GetComponentInChildren<TextMesh>().text = LanguageManager.waveText + " " + wave + "/" + waveNum;
                GameObject.Find("NewWave").GetComponentInChildren<TextMesh>().SetEffectsTexts(false);
            }
            GameObject.Find("NewWave").animation.Rewind();
            GameObject.Find("NewWave").animation.Play();
            yield return new WaitForSeconds(1.3f);


            Spawning = true;

            // Only the final wave looks up bosses. Each table is scanned for the current Stage.
            // index is shared, so when a stage appears in more than one table the last match sets
            // it.
            if (wave == waveNum)
            {
                int index = -1;
                for (int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++)
                {
                    if (Stage == EnemyStats.dirigibleAppearsOnLevel[i])
                    {
                        index = i;
                        readyForDirigible = true;
                        break;
                    }
                }
                for (int i = 0; i < EnemyStats.hammerFishNumberOfAppearances; i++)
                {
                    if (Stage == EnemyStats.hammerFishAppearsOnLevel[i])
                    {
                        index = i;
                        readyForHammer = true;
                        break;
                    }
                }
                for (int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++)
                {
                    if (Stage == EnemyStats.octopodAppearsOnLevel[i])
                    {
                        index = i;
                        readyForOctopod = true;
                        break;
                    }
                }
                // Schedules one Invoke per boss of each kind found for this stage, with delays
                // taken from the loop counter.
                if (readyForDirigible)
                {
                    for (int i = 0; i < EnemyStats.dirigibleNumberOfHim[index]; i++)
                    {
                        Invoke("DirigibleSpawn", i / 2);
                    }
                }
                if (readyForHammer)
                {
                    for (int i = 0; i < EnemyStats.hammerFishNumberOfHim[index]; i++)
                    {
                        Invoke("HammerSpawn", i / 2);
                    }
                }
                if (readyForOctopod)
                {
                    for (int i = 0; i < EnemyStats.octopodNumberOfHim[index]; i++)
                    {
                        Invoke("OctopodSpawn", i / 2);
                    }
                }

            }
            else
            {
                int index = -1;
                for (int i = 0; i < EnemyStats.octopodNumberOfAppearances; i++)
                {
                    if (Stage == EnemyStats.octopodAppearsOnLevel[i])
                    {
                        index = i;
                        readyForOctopod = true;
                        break;
                    }
                }
                // On an octopod stage, each earlier wave brings two hard tentacles.
                if (readyForOctopod)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        Instantiate(TenticleHard);
                    }
                }
            }

            // Becomes true only on a boss wave when a BossEnemy is present after a batch. The loop
            // then repeats batches while bosses remain; any other wave runs one batch.
            bool bossApeared = false;
            do
            {

                int totalSoFar = 0;
                int bomberNum = 0;
                int copterNum = 0;
                int bomberSoFar = 0;
                int copterSoFar = 0;
                int chargerSoFar = 0;
                int chargerNum = 0;
                int swarmSoFar = 0;
                int swarmNum = 0;

                // Each type joins only from its start level. Its count is a random int from min up
                // to but not including max, plus Stage divided by a divider with the remainder
                // dropped. Example: min 3, max 6, Stage 7, divider 3 gives 3 to 5 plus 2, so 5 to
                // 7.
                if (Stage >= EnemyStats.swarmerStartLevel)
                {
                    swarmNum = Random.Range(EnemyStats.swarmerMinNumber, EnemyStats.swarmerMaxNumber) + Stage / EnemyStats.swarmerNumberDivider;
                }
                if (Stage >= EnemyStats.chargerStartLevel)
                {
                    chargerNum = Random.Range(EnemyStats.chargerMinNumber, EnemyStats.chargerMaxNumber) + Stage / EnemyStats.chargerNumberDivider;
                }
                if (Stage >= EnemyStats.copterStartLevel)
                {
                    copterNum = Random.Range(EnemyStats.copterMinNumber, EnemyStats.copterMaxNumber) + Stage / EnemyStats.copterNumberDivider;
                }
                if (Stage >= EnemyStats.proBomberStartLevel)
                {
                    bomberNum = Random.Range(EnemyStats.proBomberMinNumber, EnemyStats.proBomberMaxNumber) + Stage / EnemyStats.proBomberNumberDivider;
                }

                int totalNum = swarmNum + copterNum + chargerNum + swarmNum;
                // Stage 20 gets three fewer swarmers and chargers, two fewer copters and one fewer
                // bomber. A count that drops below zero spawns none of that type.
                if (Stage == 20)
                {
                    swarmNum -= 3;
                    chargerNum -= 3;
                    copterNum -= 2;
                    bomberNum -= 1;
                }
                totalSoFar = 0;
                totalNum = swarmNum + copterNum + chargerNum + swarmNum;
                // Starts at 1 so the first pass runs; each pass resets it to 0.
                int spawnedInPass = 1;
                int pos = 0;
                // Each pass spawns at most one of each type. j also goes up inside the branches,
                // and the loop ends as soon as a pass spawns nothing (spawnedInPass stays 0).
                for (int j = 0; j < totalNum && spawnedInPass != 0; j++)
                {
                    spawnedInPass = 0;
                    GameObject tempObj;
                    if (swarmNum > swarmSoFar)
                    {
                        // Picks one of four spawn points. Values 6 to 9 of 0 to 9 (40%) spawn at
                        // the point itself with paths[pos]. The other 60% use a mirrored spot with
                        // paths[pos + 4].
                        pos = Random.Range(0, 4);
                        if (Random.Range(0, 10) > 5)
                        {
                            tempObj = (Instantiate(Swarmers)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(pos).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = paths[pos];
                        }
                        else
                        {
                            tempObj = (Instantiate(Swarmers)) as GameObject;
                            // Mirroring keeps x and negates y for points 0 and 1, and negates x
                            // and keeps y for points 2 and 3.
                            tempObj.transform.position = new Vector3((pos < 2 ? 1 : -1) * SpawningPoints.transform.GetChild(pos).position.x, (pos < 2 ? -1 : 1) * SpawningPoints.transform.GetChild(pos).position.y, SpawningPoints.transform.GetChild(pos).position.z);
                            tempObj.GetComponent<EnemyScript>().DefPath = paths[pos + 4];
                        }
                        swarmSoFar++;
                        totalSoFar++;
                        j++;
                        spawnedInPass++;
                    }
                    if (swarmHardNum > swarmHardSoFar)
                    {
                        pos = Random.Range(0, 4);
                        if (Random.Range(0, 10) > 5)
                        {
                            tempObj = (Instantiate(SwarmersHard)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(pos).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = paths[pos];
                        }
                        else
                        {
                            tempObj = (Instantiate(SwarmersHard)) as GameObject;
                            tempObj.transform.position = new Vector3((pos < 2 ? 1 : -1) * SpawningPoints.transform.GetChild(pos).position.x, (pos < 2 ? -1 : 1) * SpawningPoints.transform.GetChild(pos).position.y, SpawningPoints.transform.GetChild(pos).position.z);
                            tempObj.GetComponent<EnemyScript>().DefPath = paths[pos + 4];
                        }
                        // Hard swarmers also start their particle effect.
                        tempObj.transform.FindChild("Particle System").particleSystem.Play();
                        swarmHardSoFar++;
                        totalSoFar++;
                        j++;
                        spawnedInPass++;
                    }
                    // Bombers are cloned at the prefab's position with no path set here.
                    if (bomberNum > bomberSoFar)
                    {
                        Instantiate(ProBombers);
                        bomberSoFar++;
                        totalSoFar++;
                        j++;
                        spawnedInPass++;
                    }
                    if (bomberHardNum > bomberHardSoFar)
                    {
                        Instantiate(ProBombersHard);
                        bomberHardSoFar++;
                        totalSoFar++;
                        j++;
                        spawnedInPass++;
                    }
                    if (copterNum > copterSoFar)
                    {
                        // A float from 0 to 10 splits copters into four equal bands: below 2.5
                        // point 1 with path2, below 5 point 2 with path1, below 7.5 point 0 with
                        // path3, else point 3 with path4.
                        float Number = Random.Range(0f, 10);
                        if (Number < 2.5)
                        {
                            tempObj = (Instantiate(Copters)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(1).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = path2;
                        }
                        else if (Number < 5)
                        {
                            tempObj = (Instantiate(Copters)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(2).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = path1;
                        }
                        else if (Number < 7.5)
                        {
                            tempObj = (Instantiate(Copters)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(0).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = path3;
                        }
                        else if (Number >= 7.5)
                        {
                            tempObj = (Instantiate(Copters)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(3).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = path4;
                        }
                        copterSoFar++;
                        totalSoFar++;
                        j++;
                        spawnedInPass++;
                    }
                    if (copterHardNum > copterHardSoFar)
                    {
                        float Number = Random.Range(0f, 10);
                        if (Number < 2.5)
                        {
                            tempObj = (Instantiate(CoptersHard)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(1).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = path2;
                        }
                        else if (Number < 5)
                        {
                            tempObj = (Instantiate(CoptersHard)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(2).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = path1;
                        }
                        else if (Number < 7.5)
                        {
                            tempObj = (Instantiate(CoptersHard)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(0).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = path3;
                        }
                        else if (Number >= 7.5)
                        {
                            tempObj = (Instantiate(CoptersHard)) as GameObject;
                            tempObj.transform.position = SpawningPoints.transform.GetChild(3).position;
                            tempObj.GetComponent<EnemyScript>().DefPath = path4;
                        }
                        copterHardSoFar++;
                        totalSoFar++;
                        j++;
                        spawnedInPass++;
                    }
                    if (chargerNum > chargerSoFar)
                    {
                        // Group size is a random int whose upper bound is excluded. With 10
                        // chargers and none spawned the range is 3 to 5, giving 3 or 4. With 4
                        // left it is 3 to 4, giving 3. With 2 left both bounds are 2, which gives
                        // 2.
                        int groupSize = Random.Range(chargerSoFar + 3 < chargerNum ? 3 : chargerNum - chargerSoFar, chargerSoFar + 5 < chargerNum ? 5 : chargerNum - chargerSoFar);
                        // The group starts 9 to 17 units to the side, on the left half the time
                        // (values 5 to 9 of 0 to 9), at a height between -15 and 15.
                        float x = Random.Range(9, 17f);
                        if (Random.Range(0, 10) > 4)
                        {
                            x = -x;
                        }
                        float y = Random.Range(-15f, 15f);
                        for (int i = 0; i < groupSize; i++)
                        {
                            if (chargerNum > chargerSoFar)
                            {
                                // Each member sits i units further out in x and about i units
                                // further out in y with ±3 jitter. Direktor is moved first so the
                                // clone takes that position.
                                Direktor.transform.position = new Vector3(x + Mathf.Sign(x + Random.Range(-0.5f, 0.5f)) * i, y + Mathf.Sign(y) * (i + Random.Range(-3f, 3)), 0);
                                GameObject nov = (Instantiate(Direktor)) as GameObject;
                                nov.GetComponent<ChargerScript>().chargerL = true;
                                // Chargers speed up with the stage: Stage 20 gives 1.2 + 0.5 =
                                // 1.7.
                                nov.GetComponent<ChargerScript>().Speed = 1.2f + Stage / 40f;
                                chargerSoFar++;
                                totalSoFar++;
                                j++;
                                spawnedInPass++;
                            }
                            // Members appear 0.1 to 0.2 seconds apart. The pause also runs for
                            // group slots left over once the type's count is reached.
                            yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
                        }
                    }
                    if (chargerHardNum > chargerHardSoFar)
                    {
                        int groupSize = Random.Range(chargerHardSoFar + 3 < chargerHardNum ? 3 : chargerHardNum - chargerHardSoFar, chargerHardSoFar + 5 < chargerHardNum ? 5 : chargerHardNum - chargerHardSoFar);
                        float x = Random.Range(9, 17f);
                        if (Random.Range(0, 10) > 4)
                        {
                            x = -x;
                        }
                        float y = Random.Range(-15f, 15f);
                        for (int i = 0; i < groupSize; i++)
                        {
                            if (chargerHardNum > chargerHardSoFar)
                            {
                                DirektorHard.transform.position = new Vector3(x + Mathf.Sign(x + Random.Range(-0.5f, 0.5f)) * i, y + Mathf.Sign(y) * (i + Random.Range(-3f, 3)), 0);
                                GameObject nov = (Instantiate(DirektorHard)) as GameObject;
                                nov.GetComponent<ChargerScriptHard>().chargerL = true;
                                nov.GetComponent<ChargerScriptHard>().Speed = 1.2f + Stage / 40f;
                                chargerHardSoFar++;
                                nov.transform.FindChild("Particle System").particleSystem.Play();
                                nov.transform.FindChild("Particle System2").particleSystem.Play();
                                totalSoFar++;
                                j++;
                                spawnedInPass++;
                            }
                            yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
                        }
                    }
                    // Random gap of 0.3 to 1.2 seconds between passes.
                    yield return new WaitForSeconds(Random.Range(0.3f, 1.2f));
                }
                // Six seconds after the last pass the boss check runs; on a boss wave a new batch
                // follows if a boss is still alive.
                yield return new WaitForSeconds(6);
                if (readyForHammer || readyForDirigible)
                {
                    if (GameObject.FindGameObjectsWithTag("BossEnemy").Length != 0)
                    {
                        bossApeared = true;
                    }
                }
                Debug.Log(readyForHammer + "||" + readyForDirigible + "&&!" + bossApeared + ")||" + bossApeared + "&&" + GameObject.FindGameObjectsWithTag("BossEnemy").Length);
            } while (bossApeared && GameObject.FindGameObjectsWithTag("BossEnemy").Length != 0);
            // Clearing Spawning and setting canStartWave lets Update start the next wave, or
            // finish the level, once the enemy count reaches zero.
            Spawning = false;

            canStartWave = true;
        }
    }
}
