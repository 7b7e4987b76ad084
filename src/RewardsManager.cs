/*
 * Holds reward data in static fields that persist across scenes: upgrade tables parsed from an XML
 * resource, and parallel level and reward arrays built when EnemyStats raises its loaded event.
 * Awake starts both paths. The static lookups read the arrays, so they throw a null reference if
 * called before that event fires.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using System;

public class RewardsManager : MonoBehaviour {

   public const int numberOfRewards = 4;
   public static int[] levelsWithRewards;
   public static string[] setOfRewards;
   /// <summary>
   /// Keyed by the integer in each XML entry's first child; the values are the remaining children
   /// joined with ';'.
   /// </summary>
   public static Dictionary<int, string> laserUpgrades;
   public static Dictionary<int, string> cloneUpgrades;
   public static Dictionary<int, string> blastUpgrades;

   // Use this for initialization
   void Awake ()
   {

      gameObject.name = "RewardsManager";
      // we never want this object to die
      DontDestroyOnLoad(gameObject);



      // SetUpRewards runs only when EnemyStats raises this event; until then the reward arrays
      // stay null.
      EnemyStats.EnemyStatsLoadedHandler += new System.EventHandler(SetUpRewards);
      StartCoroutine("LoadLevelRewards");
   }

   IEnumerator LoadLevelRewards()
   {
      Debug.Log("PowerLocal");
      TextAsset aset = (TextAsset)Resources.Load(@"xmls/PowerUpgrades");
      XElement xmlNov = XElement.Parse(aset.ToString());
      // Yields one frame after parsing, so the dictionaries stay null until the coroutine resumes
      // on the next frame.
      yield return null;
      IEnumerable<XElement> xmls = xmlNov.Elements();
      laserUpgrades = new Dictionary<int, string>();
      cloneUpgrades = new Dictionary<int, string>();
      blastUpgrades = new Dictionary<int, string>();

      for(int i=0;i<xmls.Count();i++)
      {
         IEnumerable<XElement> xmlHelp=xmls.ElementAt(i).Elements();
         // A missing type attribute gives null and throws here; any type other than Laser or Clone
         // is treated as a blast upgrade.
         switch(xmls.ElementAt(i).Attribute("type").Value)
         {
            case "Laser":
               {
                  // For children 3, a, b, c, d this stores key 3 with value "a;b;c;d"; a repeated
                  // key makes Add throw and ends the coroutine.
                  string newOne = xmlHelp.ElementAt(1).Value + ";" + xmlHelp.ElementAt(2).Value + ";" + xmlHelp.ElementAt(3).Value + ";" + xmlHelp.ElementAt(4).Value;
                  laserUpgrades.Add(int.Parse(xmlHelp.ElementAt(0).Value), newOne);
                  break;
               }
            case "Clone":
               {
                  string newOne = xmlHelp.ElementAt(1).Value + ";" + xmlHelp.ElementAt(2).Value + ";" + xmlHelp.ElementAt(3).Value + ";" + xmlHelp.ElementAt(4).Value;
                  cloneUpgrades.Add(int.Parse(xmlHelp.ElementAt(0).Value), newOne);
                  break;
               }
            default :
               {
                  string newOne = xmlHelp.ElementAt(1).Value + ";" + xmlHelp.ElementAt(2).Value + ";" + xmlHelp.ElementAt(3).Value;
                  blastUpgrades.Add(int.Parse(xmlHelp.ElementAt(0).Value), newOne);
                  break;
               }
         }
      }
   }

   public static bool LevelContainsReward(int level)
   {
      foreach (int i in levelsWithRewards)
      {
         if (i == level)
         {
            return true;
         }
      }
      return false;
   }

   [Obsolete("Ne koristi se vise")]
   public static string rewardImageName(int level)
   {
      int index = -1;

      // Takes the first matching index; the loop stops at numberOfRewards even if more levels were
      // loaded.
      for (int i = 0; i < numberOfRewards; i++)
      {
         if (levelsWithRewards[i] == level)
         {
            index = i;
            break;
         }
      }

      if (index != -1)
      {
         string[] rewardStats = setOfRewards[index].Split(';');
         // The image name is the seventeenth semicolon-separated field of the reward string.
         return rewardStats[16];
      }
      else
      {
         return String.Empty;
      }

   }

   [Obsolete("Ne koristi se vise")]
   public static void addReward(int level)
   {
      int index = -1;

      for (int i = 0; i < numberOfRewards; i++)
      {
         if (levelsWithRewards[i] == level)
         {
            index = i;
            break;
         }
      }

      if (index != -1)
      {
         // Fields 0-11 add to player stats, field 12 replaces equipped, and fields 13-15 reduce
         // cooldowns; parsing uses the current culture.
         string[] rewardStats = setOfRewards[index].Split(';');
         PlayerScript.playerDamage += Int32.Parse(rewardStats[0]);
         PlayerScript.fireRate += float.Parse(rewardStats[1]);
         PlayerScript.gunNumber += Int32.Parse(rewardStats[2]);
         PlayerScript.MaxHP += float.Parse(rewardStats[3]);
         PlayerScript.iceDmg += float.Parse(rewardStats[4]);
         PlayerScript.iceDur += float.Parse(rewardStats[5]);
         PlayerScript.criticalChance += float.Parse(rewardStats[6]);
         PlayerScript.stunChance += float.Parse(rewardStats[7]);
         PlayerScript.cloneDuration += float.Parse(rewardStats[8]);
         PlayerScript.cloneDmg += float.Parse(rewardStats[9]);
         PlayerScript.chargedBlast += float.Parse(rewardStats[10]);
         PlayerScript.expiriance += Int32.Parse(rewardStats[11]);
         PlayerScript.equipped = Int32.Parse(rewardStats[12]);
         PlayerScript.laserCoolDown -= float.Parse(rewardStats[13]);
         PlayerScript.cloneCoolDown -= float.Parse(rewardStats[14]);
         PlayerScript.megaCoolDown -= float.Parse(rewardStats[15]);
         PlayerScript.savePlayer();
      }
   }

   void SetUpRewards(System.Object sender, System.EventArgs e)
   {
      // Arrays hold dirigible rewards followed by hammerfish rewards: with 2 and 3 appearances,
      // indices 0-1 hold dirigible entries and 2-4 hold hammerfish entries.
      levelsWithRewards = new int[EnemyStats.dirigibleNumberOfAppearances+EnemyStats.hammerFishNumberOfAppearances];
      setOfRewards = new string[EnemyStats.dirigibleNumberOfAppearances + EnemyStats.hammerFishNumberOfAppearances];
      int j;
      for (j = 0; j < EnemyStats.dirigibleNumberOfAppearances; j++)
      {
         setOfRewards[j] = EnemyStats.dirigibleReward[j].ToString();
         levelsWithRewards[j] = EnemyStats.dirigibleAppearsOnLevel[j];
      }
      int h = 0;
      // j continues from the first loop while h restarts at zero to index the hammerfish arrays.
      for (;j<EnemyStats.hammerFishNumberOfAppearances+EnemyStats.dirigibleNumberOfAppearances;j++)
      {
         setOfRewards[j] = EnemyStats.hammerFishReward[h].ToString();
         levelsWithRewards[j] = EnemyStats.hammerFishAppearsOnLevel[h];
         h++;
      }
   }
}
