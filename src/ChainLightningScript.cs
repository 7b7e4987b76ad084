/*
 * Sends a trail-rendered spark from its parent's position to up to five Enemy-tagged objects in
 * turn, calling chainDmg on each one it reaches. FireChain picks the targets and arms the chain,
 * and Update then steps through them until the list is used up.
 */
using UnityEngine;

public class ChainLightningScript : MonoBehaviour {

	TrailRenderer chainLighting;

	GameObject[] enemyToDie;

	bool chainActive;

	int currentEnemy, enemysToBeChained;

	// Use this for initialization
	 void Start ()
	{
		chainLighting = transform.GetComponent<TrailRenderer>();
	}
	void FireChain () {

		Debug.Log(chainActive+ "dsdsds" + enemysToBeChained + "##" + currentEnemy);

		// A new chain starts only once the previous one has finished. Setting trail time to 0
		// before moving to the parent keeps the jump from drawing a streak.
		if(!chainActive)
		{

			chainLighting.time = 0;
			transform.position = transform.parent.position;
			chainLighting.transform.position = transform.position;
			enemyToDie = new GameObject[5];
			GameObject[] enem = GameObject.FindGameObjectsWithTag("Enemy");
			enemysToBeChained = 0;

			// Takes the first five objects in the array FindGameObjectsWithTag returns, not the
			// nearest five.
			for(int i = 0 ; i < 5 ; i++)
			{
				if(enem.Length > i && enem[i] != null)
				{
					enemysToBeChained++;
					enemyToDie[i] = enem[i];
				}
			}

			if(enemysToBeChained > 0)
			{
				chainActive = true;
				chainLighting.time = 0.5f;
			}


		}
	}

	// Update is called once per frame
	void Update () {
		if(chainActive)
		{
			// The spark moves 0.7 units per frame and counts a target as reached within 0.5 units.
			// Targets destroyed on the way are skipped without damage, and the chain resets when
			// currentEnemy reaches the count.
			if(enemysToBeChained > currentEnemy)
			{
				if(enemyToDie[currentEnemy] != null)
				{
					transform.position = Vector3.MoveTowards(transform.position,enemyToDie[currentEnemy].transform.position,0.7f);
					if(Vector3.Distance(transform.position,enemyToDie[currentEnemy].transform.position) < 0.5f)
					{
						if(enemysToBeChained >= currentEnemy+1)
						{
							if(enemyToDie[currentEnemy] != null)
							{
							enemyToDie[currentEnemy].SendMessage("chainDmg",SendMessageOptions.DontRequireReceiver);
							}
							currentEnemy++;
						}
						else
						{
							currentEnemy = 0;
							enemysToBeChained = 0;
							chainActive = false;
						}

					}
				}
				else
				{
					if(enemysToBeChained >= currentEnemy+1)
					{
						currentEnemy++;
					}
					else
					{
						currentEnemy = 0;
						enemysToBeChained = 0;
						chainActive = false;

					}
				}
			}else
			{
				currentEnemy = 0;
				enemysToBeChained = 0;
				chainActive = false;
			}
		}


	}
}
