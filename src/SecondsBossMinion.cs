/*
 * Drives a minion enemy that fades in, moves toward the origin, then keeps damaging the player
 * while its fire animation loops. SetVariables picks per-stage stats by finding the current stage
 * in EnemyStats.dirigibleAppearsOnLevel. It turns the minion by its bearing from the origin and
 * plays the fade animations backwards. StartThis is invoked once those fades finish and sets
 * start, which gates AnimateHit and the full-speed approach in Move. Within 2 units, Move starts
 * AnimateHitting, which calls ReduceHP twice per cycle. ChildCollision applies damage and status
 * effects reported by child colliders, while DestroyBomber removes the minion and deals hitDmg to
 * the player.
 */
using UnityEngine;
using System.Collections;

public class SecondsBossMinion : EnemyScript
{

    /// <summary>
    /// Heading in degrees set in SetVariables: the bearing from the origin, wrapped to 0..360 and
    /// turned back by 90.
    /// </summary>
    private float angle;

    public GameObject drillingPrefab;
    /// <summary>
    /// Damage sent to the player on each ReduceHP call, read from hammerFishMinionDamage for the
    /// chosen level.
    /// </summary>
    private float drillDmg;

    /// <summary>
    /// Latch so Move starts AnimateHitting only once.
    /// </summary>
    private bool drilling;

    /// <summary>
    /// Time.time when the minion first came within 2 units. Zero means it is still approaching;
    /// once it is set, Move stops moving the minion.
    /// </summary>
    private float drillingTime;

    /// <summary>
    /// Frames cycled by AnimateHitting; indices 0 to 3 are read, so at least four are needed.
    /// </summary>
    public Material[] fireMat;

    /// <summary>
    /// False during the fade-in and set by StartThis; until then AnimateHit does nothing and Move
    /// only drifts.
    /// </summary>
    private bool start;

    /// <summary>
    /// A val of -1 restores the material saved in SetVariables; any other val sets a grey
    /// brightness that falls as val grows.
    /// </summary>
    public override void AnimateHit(float val)
    {
        if (start)
        {
            // The minion's own copy is tinted, so tinting never writes into the material shared with
            // other renderers.
            Material material = HitMaterial(Effects.renderer.material);

            if (val != -1)
            {
                float color;

                // Unshielded hits start brighter and fade faster: val 0 gives 5 and val 0.2 gives
                // 1. The shielded formula gives 2 at val 0 and 1 at val 0.2.
                if (!hiteffectshield)
                {
                    color = 5 - 20 * val;
                }
                else
                {
                    color = 2 - 5 * val;
                }

                material.SetColor("_Color", new Color(color, color, color, 1));

                Effects.renderer.material = material;
            }
            else
            {
                Effects.renderer.material = originalMat;
            }
        }
    }

    /// <summary>
    /// Empty override; the minion's only coroutine, AnimateHitting, is started from Move instead.
    /// </summary>
    public override void StartCorutines()
    {}

    protected override void SetVariables()
    {
        pausedAnimating = true;

        // Index into the per-level stat arrays: the position of the current stage in
        // dirigibleAppearsOnLevel. It stays 0 when the stage is not listed, so unlisted stages use
        // the first entry.
        int whichLevel = 0;
        
        for (int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++)
        {
          if (LevelManager.Stage == EnemyStats.dirigibleAppearsOnLevel[i])
          {
            whichLevel = i;
            break;
          }
        }

        WeaponDmg = 0;
        drillingTime = 0;

        lifePoints = EnemyStats.hammerFishMinionLife[whichLevel];
        // Contact damage grows slowly with stage, so stage 60 gives 10 + 2 = 12; DestroyBomber
        // deals it to the player.
        hitDmg = 10 + LevelManager.Stage / 30f;
        drillDmg = EnemyStats.hammerFishMinionDamage[whichLevel];
        Speed = EnemyStats.hammerFishMinionSpeed[whichLevel];

        // Atan2 of the position gives the bearing from the origin in -180..180, which the next
        // lines wrap to 0..360 and reduce by 90 with wraparound. For example, (0, 5) gives 90 then
        // 0, (5, 0) gives 0 then 270, and (-5, 0) gives 180 then 90.
        angle = Mathf.Atan2(myTransform.position.y, myTransform.position.x) * Mathf.Rad2Deg;
        if (angle < 0) angle = 360 + angle;
        if (angle >= 90) angle = angle - 90;
        else angle = 270 + angle;
        // A maximum step of 360 degrees makes RotateTowards snap straight to the target.
        myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0, 0, angle), 360);

        Effects = myTransform.FindChild("bomberBot");

        startLife = lifePoints;
        // The shared material saved here is what AnimateHit and DestroyBomber restore.
        originalMat = Effects.renderer.sharedMaterial;

        // Each fade starts at its end and plays backwards at half speed, so it lasts twice its
        // clip length.
        Effects.animation["dirigibleFade2"].speed = -0.5f;
        Effects.animation["dirigibleFade2"].normalizedTime = 1;
        Effects.animation.Play("dirigibleFade2");

        FullHP.animation["dirigibleFade"].speed = -0.5f;
        FullHP.animation["dirigibleFade"].normalizedTime = 1;
        FullHP.animation.Play("dirigibleFade");

        enemyHealth.GetChild(0).animation["dirigibleFade"].speed = -0.5f;
        enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 1;
        enemyHealth.GetChild(0).animation.Play("dirigibleFade");

        // The delay is the health-bar fade's clip length times two, matching the -0.5 playback
        // speed, so StartThis fires when the fade-in ends.
        Invoke("StartThis", enemyHealth.GetChild(0).animation["dirigibleFade"].length * 2);

        textPos = Vector3.up * 1;

        pausedAnimating = true;
    }

    /// <summary>
    /// Called through Invoke from AnimateHitting; once lifePoints reaches zero, the minion stops
    /// hurting the player.
    /// </summary>
    private void ReduceHP()
    {
        if (lifePoints > 0)
        {
          player.transform.SendMessage("Hit", drillDmg);
        }
    }
    
    /// <summary>
    /// Shows fireMat[0] to fireMat[3] for six frames each, in an endless loop. ReduceHP is
    /// scheduled after the switch to fireMat[1] and again just before fireMat[3], so the player
    /// takes drillDmg twice per 24-frame cycle.
    /// </summary>
    IEnumerator AnimateHitting()
    {
        if (start)
        {
            pausedAnimating = true;
            while (true)
            {
              Effects.renderer.material = fireMat[0];

              for (int i = 0; i < 6; i++)
              {
                yield return new WaitForEndOfFrame();
              }

              Effects.renderer.material = fireMat[1];

              Invoke("ReduceHP", 0.01f);

              for (int i = 0; i < 6; i++)
              {
                yield return new WaitForEndOfFrame();
              }

              Effects.renderer.material = fireMat[2];
              
              for (int i = 0; i < 6; i++)
              {
                  yield return new WaitForEndOfFrame();
              }

              Invoke("ReduceHP", 0.01f);

              Effects.renderer.material = fireMat[3];

              for (int i = 0; i < 6; i++)
              {
                  yield return new WaitForEndOfFrame();
              }
            }
        }
    }

    /// <summary>
    /// Runs once, via Invoke from SetVariables; clearing pausedAnimating and setting start enables
    /// hit tinting and the full-speed approach.
    /// </summary>
    void StartThis()
    {
        pausedAnimating = false;
        start = true;
    }

    /// <summary>
    /// Nothing moves while LevelManager.paused is set. After start, the minion moves at full Speed
    /// while the inherited distance is nonzero and above 2. Then it records drillingTime, which
    /// halts the approach from the next frame, and starts AnimateHitting once.
    /// </summary>
    public override void Move()
    {
        if (!LevelManager.paused)
        {
            if (start)
            {
                if (drillingTime != 0 && Time.time - drillingTime > 5)
                {
                }

                if (distance != 0 && drillingTime == 0)
                {
                    if (distance > 2)
                    {
                        myTransform.position = Vector3.MoveTowards(myTransform.position, Vector3.zero, Speed * Time.deltaTime);
                    }
                    else
                    {    
                        drillingTime = Time.time; 
                        
                        if (!drilling)
                        {
                            drilling = true;
                            StartCoroutine("AnimateHitting");
                        }
                    }
                }
            }
            else if (start)
            {
                myTransform.position = Vector3.MoveTowards(myTransform.position, Vector3.zero, Speed * Time.deltaTime);
            }
            else
            {
                // Before StartThis sets start, the minion drifts toward the origin at 30 percent
                // of Speed.
                myTransform.position = Vector3.MoveTowards(myTransform.position, Vector3.zero, 0.3f * Speed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Stops the particle system on the child named ParticleSystem1.
    /// </summary>
    void StopParticle()
    {
        myTransform.FindChild("ParticleSystem1").transform.particleSystem.Stop();
    }

    /// <summary>
    /// First restores the untinted material and hides the body and its two nested renderers. The
    /// rest is guarded by destruction so it runs once: the explosion plays, hitDmg goes to the
    /// player, the health bar is removed and the object is destroyed after two seconds.
    /// </summary>
    public void DestroyBomber()
    {
        myTransform.FindChild("bomberBot").renderer.material = originalMat;
        myTransform.FindChild("bomberBot").GetChild(0).renderer.material = originalMat;

        myTransform.FindChild("bomberBot").renderer.enabled = false;
        myTransform.FindChild("bomberBot").GetChild(0).renderer.enabled = false;
        myTransform.FindChild("bomberBot").GetChild(0).GetChild(0).renderer.enabled = false;

        if (destruction)
        {
            if (SoundManager.soundOn) ExplosionSound.audio.Play();
            destruction = false;
            // Only minions counted in Manager.numberOfEnemys, marked by addedNumber, decrement it.
            if (addedNumber) Manager.numberOfEnemys--;

            expPreff.transform.position = myTransform.position;
            Destroy(Instantiate(expPreff), 5);
            player.transform.SendMessage("Hit", hitDmg);

            Destroy(myTransform.FindChild("hpHolder").GetChild(0).gameObject);
            Destroy(myTransform.gameObject, 2);
            
            LevelManager.inUse2 = false;
        }
    }

    /// <summary>
    /// who[0] names the child part that was struck and who[1] the damage source. Hits on the part
    /// named Driller take full damage and can crit or stun; other parts take a third and tint as
    /// shielded. destruction is cleared while a hit is processed and set back only if the minion
    /// survives, so hits after death are ignored.
    /// </summary>
    void ChildCollision(string[] who)
    {
        hiteffect = Time.time;
        if (who[0] == "Driller")
        {
            hiteffectshield = false;
            if (destruction)
            {
                destruction = false;

                float multiplier = 1;
                if (PlayerScript.clone) multiplier = PlayerScript.cloneDmg / 100;
                
                destruction = false;

                if (who[1] == "Player")
                {
                    // Integer Random.Range excludes its upper bound, so rand is 1..99. A
                    // GetCritical of 25 crits on 25 of the 99 rolls, and a crit doubles the damage
                    // and shows the critical text.
                    int rand = Random.Range(1, 100);
                    if (PlayerScript.GetCritical() >= rand)
                    {
                        lifePoints -= PlayerScript.getDmg() * 2 * multiplier * PlayerScript.GetScater();
                        criticaltext.transform.position = myTransform.position;
                        Instantiate(criticaltext);
                    }
                    else lifePoints -= PlayerScript.getDmg() * multiplier * PlayerScript.GetScater();

                    // A separate roll of the same kind decides the stun, which records startStun
                    // and shows the stun text.
                    rand = Random.Range(1, 100);
                    if (PlayerScript.GetStun() >= rand)
                    {
                        stunned = true;
                        startStun = Time.time;
                        stuntxt.transform.position = myTransform.position;
                        Instantiate(stuntxt);
                    }
                }
                else if (who[1] == "Ice" && !freezed)
                {
                    lifePoints -= PlayerScript.iceDmg;
                    // iceDur / 0.5f is positive exactly when iceDur is, so any positive duration
                    // freezes.
                    if (PlayerScript.iceDur / 0.5f > 0) freezed = true;
                    startIce = Time.time;
                }

                // On death, a money pickup carrying pointValue lives two seconds and an explosion
                // lives five. The points are credited, and destruction stays false.
                if (lifePoints <= 0)
                {
                    expPreff.transform.position = myTransform.position;
                    GameObject money = Instantiate(Moneyy, transform.position, Quaternion.identity) as GameObject;
                    money.SendMessage("TheStart", pointValue);

                    Destroy(money, 2);

                    Destroy(Instantiate(expPreff), 5);
                    Destroy(gameObject);

                    player.SendMessage("AddPoints", pointValue);
                    if (addedNumber) Manager.numberOfEnemys -= 1;
                }
                else destruction = true;
            }
        }
        else if (destruction)
        {
            destruction = false;
            if (who[1] == "Player")
            {
                // Parts other than the driller take a third of the damage.
                hiteffectshield = true;
                lifePoints -= PlayerScript.getDmg() / 3;
                if (PlayerScript.splashDmg)
                {
                    Splashed = true;
                    StartCoroutine("ExplosionDmg");
                }
            }
            else if (who[1] == "Fire")
            {
                // Fire and plain ice only hurt a minion whose start time is already nonzero, and
                // they refresh that timer.
                if (startBurn != 0)
                {
                    lifePoints -= PlayerScript.fireDmg / 3;
                    startBurn = Time.time;
                }
            }
            else if (who[1] == "Ice")
            {
                if (startIce != 0)
                {
                    lifePoints -= PlayerScript.iceDmg / 3;
                    startIce = Time.time;
                }
            }
            else if (who[1] == "SuperIce")
            {
                if (!freezed)
                {
                    // Charged blasts multiply ice damage by chargedBlast before the one-third
                    // reduction.
                    lifePoints -= PlayerScript.iceDmg * PlayerScript.chargedBlast / 3;
                    if (PlayerScript.iceDur / 0.5f > 0) freezed = true;
                    startIce = Time.time;
                }
            }
            else if (who[1] == "Scramble")
            {
                if (!scrambled)
                {
                    scrambled = true;
                    lifePoints -= PlayerScript.ScrambleDmg / 3;
                }
            }
            else if (who[1] == "Explosive" && !Splashed)
            {
                // Splashed keeps a second explosive hit from starting ExplosionHit again.
                Splashed = true;
                StartCoroutine("ExplosionHit");
            }

            if (lifePoints <= 0)
            {
                expPreff.transform.position = myTransform.position;
                GameObject money = Instantiate(Moneyy, transform.position, Quaternion.identity) as GameObject;
                money.SendMessage("TheStart", pointValue);

                Destroy(money, 2);

                Destroy(Instantiate(expPreff), 5);
                Destroy(gameObject);

                player.SendMessage("AddPoints", pointValue);
                if (addedNumber) Manager.numberOfEnemys -= 1;
            }
            else destruction = true;
        }
    }
}
