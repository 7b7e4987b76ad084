/*
 * Runs a boss that sets itself up from stage-indexed EnemyStats tables. It then repeats a cycle:
 * top up tentacles on a ten-slot ring, fade out, jump to a random screen corner facing away from
 * the centre, and fade back in with a shield tentacle. After that it starts HitManager, which
 * keeps sending "BossCommand" to random tentacles. Move watches health and starts HideOctopussy at
 * each 25% step, which advances the phase and restarts the cycle. removeTenticle starts
 * tenticleManager to refill tentacles after a cooldown, and death stops every coroutine by name.
 */
using UnityEngine;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;


public class OctopodScript : EnemyScript {

	public GameObject tenticle;

	/// <summary>
	/// Next health fraction that triggers a hide; Move lowers it by 0.25 each time it is crossed
	/// (0.75, 0.5, 0.25, ...).
	/// </summary>
	private float healthLimit=0.75f;
	private bool once=true;
	private bool stop;

	private Material Flash;
	private Material Flash2;
	private Renderer SpawnerFlash;
	private Renderer GunFlash;

	/// <summary>
	/// Tentacle target count per phase, indexed by currentIteration and parsed from four
	/// '|'-separated values.
	/// </summary>
	private float[] spawnNumber;


	/// <summary>
	/// All ring tentacles spawned so far; destroyed ones compare equal to null until
	/// tenticleManager compacts the list.
	/// </summary>
	private List <GameObject> tentaclesList;

	/// <summary>
	/// Row in the EnemyStats octopod tables chosen for the current stage.
	/// </summary>
	private int index;

	//-------------------------------------------------------------------------------------
	private int currentIteration=0;
	private bool octopussyHiding=false;

	/// <summary>
	/// Ten ring slots, 36 degrees apart, each holding the tentacle at that angle; a slot counts as
	/// free once its tentacle is destroyed.
	/// </summary>
	private GameObject []listOfAngles=new GameObject[10];

	protected override void SetVariables()
	{

		listOfAngles=new GameObject[10];

		// If no entry matches the current stage, index keeps its default 0 and the first row is
		// used.
		for(int i=0;i<EnemyStats.octopodNumberOfAppearances;i++)
		{
			if(LevelManager.Stage==EnemyStats.octopodAppearsOnLevel[i])
			{
				index=i;
				break;
			}
		}

		// The entry must hold at least four '|'-separated numbers, e.g. "2|3|4|5"; invariant
		// culture keeps '.' as the decimal separator on any locale.
		string [] counts=EnemyStats.octopodNumberToSpawn[index].Split('|');
		spawnNumber=new float[4];

		for(int i=0;i<4;i++)
		{
			spawnNumber[i]=float.Parse(counts[i], CultureInfo.InvariantCulture);
		}

		lifePoints=EnemyStats.octopodStartLife[index];
		hitDmg=EnemyStats.octopodDamage[index];


		SpawnerFlash = myTransform.FindChild ("spawn_glow").renderer;

		pointValue = 40;
		WeaponDmg=EnemyStats.octopodDamage[index];

		startLife = lifePoints;

		//---------------------------------------------------------------------
		textPos = Vector3.up * 1.3f - Vector3.forward * 2;

		//---------------------------------------------------------------------
		originalMat = myTransform.FindChild ("aphazer").renderer.sharedMaterial;
		GunFlash = myTransform.FindChild("Flash").renderer;
		Flash = new Material(GunFlash.sharedMaterial);
		Flash2 = new Material(SpawnerFlash.sharedMaterial);

		Colission = true;
		Speed = 0;
		SpawnerFlash.enabled = false;
		//-----------------------------------------------------------------------
		
		Effects = myTransform.FindChild ("aphazer");
		
		//<<<<<<<<<<<<<<<<<<<<<<<<<< STAGES 
		StartCoroutine ("Octopussy");

	}
	/// <summary>
	/// One pass of a phase; HideOctopussy stops and restarts it, so it runs once per phase rather
	/// than looping itself.
	/// </summary>
	IEnumerator Octopussy()
	{
		if(lifePoints>0)
		{
		yield return new WaitForSeconds(4);

			int alive=0;

			if(tentaclesList==null)
			{
				tentaclesList=new List<GameObject>();
			}

			for(int i=0;i<tentaclesList.Count;i++)
			{
				if(tentaclesList[i]!=null)
				{
					alive++;
				}
			}


			// Spawns only the shortfall, e.g. target 5 with 2 alive gives 3 new tentacles, 0.2 s
			// apart.
			for(int i=0;i<spawnNumber[currentIteration]-alive;i++)
			{
				
				int poz=Random.Range(0,10);

				if(listOfAngles!=null)
				{
					Debug.Log (listOfAngles.Length+"$$"+poz);

					// Probes forward from the random slot, wrapping modulo 10 and waiting a frame
					// per step, until it reaches a free slot.
					while(listOfAngles[poz]!=null)
					{
						Debug.Log (listOfAngles.Length+"$$"+poz);
						poz=(poz+1)%10;

						if(listOfAngles==null)			//stavljeno je automatski, ukoliko isti bug bude dolazio proizci ce break
						{
							break;
						}
						yield return null;
					}	

					// Slot to position on a circle of radius 3.5 around the origin, e.g. slot 3
					// gives 108 degrees, x about -1.08, y about 3.33.
					float ugao=poz*36;
					
					float x=Mathf.Cos(ugao*Mathf.Deg2Rad)*3.5f;
					float y=Mathf.Sin(ugao*Mathf.Deg2Rad)*3.5f;


					GameObject ten1 = Instantiate(tenticle,new Vector3(x ,y ,0),Quaternion.identity) as GameObject;
					tentaclesList.Add(ten1);
					listOfAngles[poz]=ten1;
					
				}
				

				yield return new WaitForSeconds(0.2f);
			}		
			//^^^^^^^^^^^^^^^^^^^^^^^^^^DA BUDE TENTICLA

			yield return new WaitForSeconds(1f);
		
		// Only the first pass needs this fade-out; on later passes HideOctopussy has already
		// played it.
		if(currentIteration==0)
		{
			Effects.animation["dirigibleFade2"].speed=1f;
			Effects.animation["dirigibleFade2"].normalizedTime=0;
			Effects.animation.Play("dirigibleFade2");//-----normalzie time mora -x od -1 do 0 dok je -1x od 0 do 1
			
			FullHP.animation["dirigibleFade"].speed=1f;
			FullHP.animation["dirigibleFade"].normalizedTime=0;
			FullHP.animation.Play("dirigibleFade");//-----normalzie time mora -x od -1 do 0 dok je -1x od 0 do 1
			
			enemyHealth.GetChild(0).animation["dirigibleFade"].speed=1f;
			enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime=0;
			enemyHealth.GetChild(0).animation.Play("dirigibleFade");//-----normalzie time mora -x od -1 do 0 dok je -1x od 0 do 1
		}
		

		yield return new WaitForSeconds(0.2f);

		//%%%%%%%%%%%%%%%%%%%%%%%%%%POJAVLJIVANJE
		float wid=0;
		float heit=0;
		
		// Picks one of four points at 15% or 85% of screen width and height; each test is true for
		// rolls 51..99.
		if(Random.Range(0,100)>50)
		{
			if(Random.Range(0,100)>50)
			{
				wid=Screen.width*0.85f;
				heit=Screen.height*0.85f;
			}
			else
			{
				wid=Screen.width*0.15f;
				heit=Screen.height*0.15f;
			}
		}
		else
		{
			if(Random.Range(0,100)>50)
			{
				wid=Screen.width*0.15f;
				heit=Screen.height*0.85f;
			}
			else
			{
				wid=Screen.width*0.85f;
				heit=Screen.height*0.15f;
			}
		}
		
		
		// Depth 26 sets how far in front of the camera the boss is placed.
		myTransform.position=Camera.main.ScreenToWorldPoint(new Vector3(wid,heit,26));


		// The Z rotation works out to the position angle minus 90, wrapped to 0..360 (45 gives
		// 315, 180 gives 90), so the local up axis points away from the origin. A max step of 360
		// lets RotateTowards reach it at once.
		float angle = Mathf.Atan2(myTransform.position.y,myTransform.position.x) * Mathf.Rad2Deg;
		
		if(angle < 0) {
			angle = 360 + angle;
		}
		if(angle >= 90)
		{
			angle = angle - 90;
		}
		else
		{
			angle = 270 + angle;
		}
		myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation,Quaternion.Euler(0,0,angle),360f);

		//%%%%%%%%%%%%%%%%%%%%%%%%%%POCETAK POJAVLJIVANJA
		myTransform.collider.enabled = true;
		Effects.collider.enabled=true;

		// Speed -1 starting from normalizedTime 1 plays the same fade clips backwards, fading the
		// boss and its health bar back in.
		Effects.animation["dirigibleFade2"].speed=-1f;
		Effects.animation["dirigibleFade2"].normalizedTime=1;
		Effects.animation.Play("dirigibleFade2");//-----normalzie time mora -x od -1 do 0 dok je -1x od 0 do 1
		
		FullHP.animation["dirigibleFade"].speed=-1f;
		FullHP.animation["dirigibleFade"].normalizedTime=1;
		FullHP.animation.Play("dirigibleFade");//-----normalzie time mora -x od -1 do 0 dok je -1x od 0 do 1
		
		enemyHealth.GetChild(0).animation["dirigibleFade"].speed=-1f;
		enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime=1;
		enemyHealth.GetChild(0).animation.Play("dirigibleFade");//-----normalzie time mora -x od -1 do 0 dok je -1x od 0 do 1


		// The shield tentacle is parented under the boss, so at most one is added per pass.
		if(myTransform.FindChild("shiledTenticle").childCount==0)			//pravim shield
		{
			GameObject ten2 = Instantiate(tenticle,myTransform.FindChild("shiledTenticle").position ,Quaternion.identity) as GameObject;
			ten2.transform.parent=myTransform.FindChild("shiledTenticle");
		}
		

		
		yield return new WaitForSeconds(1f);
		// Cleared only after the fade-in, undoing the pause set in HideOctopussy.
		pausedAnimating = false;
		
		StartCoroutine("HitManager");



		}
	}

	IEnumerator HitManager()
	{
		if(lifePoints>0)
		{
		
			while(true)
			{
				yield return new WaitForSeconds(0.1f);
				// Picks a random tentacle; if that one is destroyed, it tries the next index once,
				// and otherwise skips this round.
				int tenticleToHit=Random.Range(0,tentaclesList.Count);
				if(tentaclesList[tenticleToHit]!=null)
				{
					tentaclesList[tenticleToHit].SendMessage("BossCommand");
				}
				else
				{
					tenticleToHit=(tenticleToHit+1)%tentaclesList.Count;
					if(tentaclesList[tenticleToHit]!=null)
					{
						tentaclesList[tenticleToHit].SendMessage("BossCommand");
					}
				}



				// Checks death before the random 1-3 s pause, so no further command is sent after
				// lifePoints hits zero.
				if(lifePoints <= 0) {yield break;}
				yield return new WaitForSeconds(Random.Range(1f,3f));
				
				
			}
		}
	}

	void removeTenticle()
	{
		if(lifePoints>0)
		{
			StartCoroutine("tenticleManager");
		}
		
		
	}
	
	/// <summary>
	/// whatToSpawn is decided before the cooldown wait. With a shield present, a new ring tentacle
	/// is added; without one, a new shield tentacle is made.
	/// </summary>
	IEnumerator tenticleManager()
	{
		if(lifePoints>0)
		{
			bool whatToSpawn;

			whatToSpawn=false;

			if(myTransform.FindChild("shiledTenticle").childCount!=0)
			{
				whatToSpawn=true;
			}
			yield return new WaitForSeconds(EnemyStats.octopodMinionCoolDown[index]);
			if(lifePoints<=0){yield break;}

			if(whatToSpawn==true)
			{
				int poz=Random.Range(0,10);
				Debug.Log (listOfAngles.Length+"$$"+poz);

				if(listOfAngles!=null)
				{


				while(listOfAngles[poz]!=null)
				{
					poz=(poz+1)%10;
					Debug.Log (listOfAngles.Length+"$$"+poz);

					if(listOfAngles==null)		//stavljeno je automatski, ukoliko isti bug bude dolazio proizci ce break
					{
						break;
					}
						yield return null;
				}	

				}

				float ugao=poz*36;

				float x=Mathf.Cos(ugao*Mathf.Deg2Rad)*3.5f;
				float y=Mathf.Sin(ugao*Mathf.Deg2Rad)*3.5f;
				
				GameObject ten1 = Instantiate(tenticle,new Vector3(x ,y ,0),Quaternion.identity) as GameObject;
				
				tentaclesList.Add(ten1);

				listOfAngles[poz]=ten1;
			}
			else
			{
				GameObject ten1 = Instantiate(tenticle,myTransform.FindChild("shiledTenticle").position ,Quaternion.identity) as GameObject;
				ten1.transform.parent=myTransform.FindChild("shiledTenticle");

			}

			// Removes destroyed entries; i-- re-checks the index that the next element shifts
			// into.
			for(int i=0;i<tentaclesList.Count;i++)
			{
				if(tentaclesList[i]==null)
				{
					tentaclesList.RemoveAt(i);
					i--;
				}
			}
		}
		
		
	}



	public override void StartCorutines()
	{
	}

	override public void AnimateHit(float val)
	{
		Material tempMaterial = HitMaterial(originalMat);
		if(val != -1){
			// Brightness falls as val grows: val 0.1 gives 3, val 0.25 gives 0. A val of -1
			// restores the original material.
			float range = 5 - 20*val;
			tempMaterial.SetColor("_Color", new Color(range,range,range,1));
			myTransform.FindChild ("aphazer").renderer.material = tempMaterial;
		}else{
			myTransform.FindChild ("aphazer").renderer.material = originalMat;
		}
	}

	IEnumerator ChargeSpawner()
	{
		yield return null;
	}


	/// <summary>
	/// Starts a new phase. It stops attacks, triggers the shield tentacle's "chainDmg", fades out,
	/// disables both colliders, and restarts Octopussy, which moves the boss and re-enables them.
	/// </summary>
	IEnumerator HideOctopussy()
	{
		if (lifePoints > 0) {
			octopussyHiding=true;

			pausedAnimating=true;		//pauzira se da prekine poziv na rutinu animacije "AnimateHit" jednostavnije je nego staviti break ili touch zato nista nece raditi
			StopCoroutine ("HitManager");

			// Moves to the next spawnNumber entry for the following pass.
			currentIteration++;

			if(myTransform.FindChild("shiledTenticle").childCount!=0)
			{
				//^^^^^^^^^^^^^^^^^^^^^^^^^^ADD DAMAGE TO ALL PLAYER BULLETS
				myTransform.FindChild("shiledTenticle").GetChild(0).SendMessage("chainDmg");
			}

			// Waits one frame before starting the fade-out.
			yield return null;

			Effects.animation["dirigibleFade2"].speed=1f;
			Effects.animation["dirigibleFade2"].normalizedTime=0;
			Effects.animation.Play("dirigibleFade2");//-----normalzie time mora -x od -1 do 0 dok je -1x od 0 do 1
			
			//<<<<<<<<< health
			FullHP.animation["dirigibleFade"].speed=1f;
			FullHP.animation["dirigibleFade"].normalizedTime=0;
			FullHP.animation.Play("dirigibleFade");//-----normalzie time mora -x od -1 do 0 dok je -1x od 0 do 1
			
			enemyHealth.GetChild(0).animation["dirigibleFade"].speed=1f;
			enemyHealth.GetChild(0).animation["dirigibleFade"].normalizedTime=0;
			enemyHealth.GetChild(0).animation.Play("dirigibleFade");//-----normalzie time mora -x od -1 do 0 dok je -1x od 0 do 1
			
			
			myTransform.collider.enabled = false;
			Effects.collider.enabled=false;
			
			StopCoroutine("Octopussy");
			StartCoroutine("Octopussy");
		}
	}

	public override void Move()
	{
		// Example: with startLife 100 and lifePoints 70, 0.7 < 0.75, so the limit drops to 0.5 and
		// the boss hides once.
		if (lifePoints / startLife < healthLimit) {
			healthLimit-=0.25f;
			StartCoroutine("HideOctopussy");
		}

		// once ensures the coroutines are stopped a single time after death.
		if(lifePoints<=0 && once)
		{

			once=false;
			StopCoroutine("Octopussy");
			
			StopCoroutine("HitManager");
			StopCoroutine("HideOctopussy");
			StopCoroutine("tenticleManager");
		}
	}

}
