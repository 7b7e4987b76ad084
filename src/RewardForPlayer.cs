/*
 * Adds the configured clone damage bonus to the player and saves it immediately.
 */
using UnityEngine;

public class RewardForPlayer : MonoBehaviour {

   public float AddCloneDmg;

   public void lvlUnlocked()
   {
      PlayerScript.cloneDmg += AddCloneDmg;

      PlayerPrefs.SetFloat("cloneDmg", PlayerScript.cloneDmg);
      PlayerPrefs.Save();
   }
}
