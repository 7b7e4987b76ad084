/*
 * Runs a stationary tentacle enemy that takes its stats from per-appearance EnemyStats tables and
 * attacks the player with a timed hit. SetVariables picks the stats, checks whether an octopod
 * boss is present, fades the sprite and health bar in, and schedules StartThis to unpause once the
 * fade ends. Without the boss, TenticleLogic rolls attacks by itself; with the boss, attacks start
 * only through BossCommand. AnimateHitting sets attacking, which blocks hit flashes and StartThis
 * until the attack is over.
 */
using UnityEngine;
using System.Collections;

public class TentacleMinionScript : EnemyScript {

	float angle;
	public GameObject drillingPrefab;
	
	float drillDmg;
	
	bool drilling;
	float drillingTime;
	public bool bossControl = true;
	
	public Material[] fireMat;
	public Material start;
	
	bool reset = true;
	
	bool attacking;
	

	public override void AnimateHit(float val)
	{
		// Hit flashes are skipped during an attack and after death. Shielded hits use the softer
		// range: val 0.1 gives 3 unshielded but 1.5 shielded, and val -1 restores originalMat.
		if (!attacking && lifePoints > 0)
		{
			Material newMat = new Material(Effects.renderer.material);
			if (val != -1f)
			{
				float brightness;
				if (!hiteffectshield)
				{
					brightness = 5.0f-20.0f*val;
				}
				else
				{
					brightness = 2.0f-5.0f*val;
				}
							
				newMat.SetColor("_Color", new Color(brightness, brightness, brightness, 1.0f));
				Effects.renderer.material = newMat;
			}
			else
			{
				Effects.renderer.material = originalMat;
			}
		}
	}
	
	public override void StartCorutines(){
	}
	
	protected override void SetVariables(){
		myTransform.FindChild("Atenticle").renderer.material = start;
		skipFrameNumber = 8;
	pausedAnimating = true;
	
		// Stays 0, which selects the first appearance's stats, when the current stage is not
		// listed.
		int index = 0;
		for (int i = 0; i < EnemyStats.dirigibleNumberOfAppearances; i++)
		{
			if (LevelManager.Stage == EnemyStats.dirigibleAppearsOnLevel[i])
			{
				index = i;
				break;
			}
		}
		if (GameObject.Find("OctopodPrefab(Clone)") != null)
		{
			bossControl = true;
		}
		else
		{
			bossControl = false;
		}
		
		
		float randomX, randomY;
		float randomAngle = Random.Range(0.0f, 360.0f)*Mathf.PI * 2.0f;
		// Only a minion with no parent and no boss is placed on a circle of radius 3.5 around the
		// origin.
		if (myTransform.parent == null && !bossControl)
		{
			randomX = Mathf.Cos(randomAngle) * 3.5f;
			randomY = Mathf.Sin(randomAngle) * 3.5f;
			myTransform.position = new Vector3(randomX, randomY, 0.0f);
		}
		
		pointValue = Random.Range(15, 20);
		
		WeaponDmg= 0.0f;
		drillingTime = 0.0f;
		lifePoints = EnemyStats.octopodMinionLife[index];
		hitDmg = EnemyStats.octopodMinionDamage[index];
		Speed = EnemyStats.octopodMinionCoolDown[index];
		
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
		
            myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.Euler(0.0f, 0.0f, angle), 360.0f);
		Effects =  myTransform.FindChild("Atenticle");
		// Each fade plays backward at half speed from its end, so a clip of length L takes 2L, and
		// StartThis is invoked at exactly that time.
		Effects.animation["dirigibleFade2"].speed = -0.5f;
		Effects.animation["dirigibleFade2"].normalizedTime = 1.0f;
		Effects.animation.Play("dirigibleFade2");
		FullHP.animation["dirigibleFade"].speed = -0.5f;
		FullHP.animation["dirigibleFade"].normalizedTime = 1.0f;
		FullHP.animation.Play("dirigibleFade");
		enemyHealth.GetChild(0).animation["dirigibleFade"].speed = -0.5f;
		enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime = 1.0f;
		enemyHealth.GetChild(0).animation.Play("dirigibleFade");
		Invoke("StartThis", enemyHealth.GetChild(0).animation["dirigibleFade"].length*2);
		
		startLife = lifePoints;
		originalMat = mat[0];
		textPos = Vector3.up * 1f - Vector3.forward;
		
		if(!bossControl)
		{
			StartCoroutine("TenticleLogic");
		}
		Colission = true;
		
	}

	void StartThis()
	{
		if (!attacking)
		{
			pausedAnimating = false;
			start.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		}
			
	}
	
	/// <summary>
	/// Runs 0.3 s into an attack and damages the player only if the minion is still alive by then.
	/// </summary>
	void ReduceHP()
	{
		if (lifePoints > 0)
		{
			player.transform.SendMessage("Hit", hitDmg);
		}
	}
	
	void BossCommand()
	{
		StartCoroutine("AnimateHitting");
	}
	
	IEnumerator AnimateHitting()
	{
		
		if (lifePoints > 0)
		{
			if(SoundManager.soundOn){
				GameObject.Find("BicSound").audio.Play();
			}
			attacking = true;
			pausedAnimating = true;
			Effects.renderer.material = fireMat[0];
			Effects.animation.Play("TentacleAnimation01");
			Effects.localScale = new Vector3(1.7f, 1.7f, 1.7f);
			
			Invoke("ReduceHP", 0.3f);
			// After 0.7 s the normal look is restored only if the minion is still alive; attacking
			// is cleared either way.
			yield return new WaitForSeconds(0.7f);
			
			if (lifePoints > 0)
			{
				Effects.animation.Stop();
				Effects.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				Effects.transform.localPosition = Vector3.zero;
				Effects.renderer.material= mat[0];
				pausedAnimating = false;
			}
			attacking=false;
		}
		
	}
	public override void Move() {
	}
	
	IEnumerator TenticleLogic(){
		while(true){
			// The integer Random.Range excludes its maximum, so the wait is 2 or 3 s and only
			// rolls of 8 or 9 attack, a 20% chance. Yielding on AnimateHitting keeps the next wait
			// from starting until the attack ends.
			yield return new WaitForSeconds(Random.Range(2,4));
			if(Random.Range(0,10) > 7)
			{
				yield return StartCoroutine("AnimateHitting");
			}
		}
	
	}
}
