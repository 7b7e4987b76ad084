/*
 * Holds tuning values as static fields for four regular enemy types and three enemy types that
 * appear more than once, and LoadStats overwrites them from an XML text asset in Resources. Each
 * regular type takes thirteen single values. Each of the other types takes semicolon-separated
 * lists that fill parallel arrays, one slot per appearance. Every value is read by position, so
 * the XML's element order decides which field receives it, not its element names. Fields keep
 * their initializer values until LoadStats runs, and EnemyStatsLoadedHandler fires only once all
 * sections have parsed.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using System.Linq;
using UnityEngine;

public static class EnemyStats
{
    /// <summary>
    /// Initializer values are defaults that LoadStats replaces. Field order here differs from the
    /// XML order, where the three life values come before the speed values.
    /// </summary>
    public static float swarmerStartSpeed = 1.9f;
    public static float swarmerSpeedDividerPerStage = 50f;
    public static float swarmerMaxSpeed = 10f;
    public static float swarmerStartLife = 40;
    public static float swarmerLifeDivider = 5;
    public static float swarmerLifeMultiplierPerStage = 26f;
    public static float swarmerStartDamage = 3.5f;
    public static float swarmerDamageDividerPerStage = 5f;
    /// <summary>
    /// Start and end levels have no initializer, so they stay 0 until LoadStats reads children 8
    /// and 9 of the section.
    /// </summary>
    public static int swarmerStartLevel;
    public static int swarmerEndLevel;
    /// <summary>
    /// Min and max counts come from children 10 and 11, and LoadStats does not check that the
    /// minimum is below the maximum.
    /// </summary>
    public static int swarmerMinNumber = 3;
    public static int swarmerMaxNumber = 5;
    public static int swarmerNumberDivider = 8;
    
    public static float copterStartSpeed = 0.9f;
    public static float copterSpeedDividerPerStage = 25f;
    public static float copterMaxSpeed = 10f;
    public static float copterStartDamage = 2f;
    public static float copterDamageDividerPerStage = 10f;
    public static float copterStartLife = 60;
    public static float copterLifeDivider = 5;
    public static float copterLifeMultiplierPerStage = 27f;
    public static int copterStartLevel;
    public static int copterEndLevel;
    public static int copterMinNumber = 3;
    public static int copterMaxNumber = 5;
    public static int copterNumberDivider = 8;
    
    public static float chargerStartSpeed = 1.3f;
    public static float chargerSpeedDividerPerStage = 40f;
    public static float chargerMaxSpeed = 10f;
    public static float chargerStartDamage = 9f;
    public static float chargerDamageDividerPerStage = 40f;
    public static float chargerStartLife = 1;
    public static float chargerLifeDivider = 1;
    public static float chargerLifeMultiplierPerStage = 1f;
    public static int chargerStartLevel;
    public static int chargerEndLevel;
    public static int chargerMinNumber = 3;
    public static int chargerMaxNumber = 5;
    public static int chargerNumberDivider = 8;
    
    public static float proBomberStartSpeed = 1.3f;
    public static float proBomberSpeedDividerPerStage = 40f;
    public static float proBomberMaxSpeed = 10f;
    public static float proBomberStartDamage = 1f;
    public static float proBomberDamageDividerPerStage = 20f;
    public static float proBomberStartLife = 150;
    public static float proBomberLifeDivider = 5;
    public static float proBomberLifeMultiplierPerStage = 27f;
    public static int proBomberStartLevel;
    public static int proBomberEndLevel;
    public static int proBomberMinNumber = 3;
    public static int proBomberMaxNumber = 5;
    public static int proBomberNumberDivider = 8;
    
    /// <summary>
    /// Called at the end of LoadStats with null for both sender and event args, so handlers must
    /// not rely on either argument. Because this is a plain delegate field and not an event,
    /// assigning to it replaces existing subscribers instead of adding one.
    /// </summary>
    public static EventHandler EnemyStatsLoadedHandler;
    /// <summary>
    /// Boss arrays stay null until LoadStats runs. After that, every array for one boss has the
    /// same length, and index i in each array describes the same appearance.
    /// </summary>
    public static int[] dirigibleNumberOfHim;
    public static int[] dirigibleAppearsOnLevel;
    public static int[] dirigibleStartLife;
    public static float[] dirigibleDamage;
    public static float[] dirigibleNumberToSpawn;
    public static float[] dirigibleCoolDownAfterAction;
    public static float[] dirigibleMinionDamage;
    public static float[] dirigibleMinionSpeed;
    public static int[] dirigibleMinionLife;
    public static int[] dirigibleReward;
    /// <summary>
    /// Defaults to 1 before LoadStats runs, while the matching arrays are still null. LoadStats
    /// sets it to the number of entries in the section's first list.
    /// </summary>
    public static int dirigibleNumberOfAppearances = 1;
    public static int[] hammerFishNumberOfHim;
    public static int[] hammerFishAppearsOnLevel;
    public static int[] hammerFishStartLife;
    public static float[] hammerFishDamage;
    public static float[] hammerFishNumberToSpawn;
    public static float[] hammerFishSpeed;
    public static float[] hammerFishMinionDamage;
    public static float[] hammerFishMinionSpeed;
    public static int[] hammerFishMinionLife;
    public static int[] hammerFishReward;
    public static int hammerFishNumberOfAppearances = 1;
    public static int[] octopodNumberOfHim;
    public static int[] octopodAppearsOnLevel;
    public static int[] octopodStartLife;
    public static float[] octopodDamage;
    /// <summary>
    /// Kept as raw strings because LoadStats copies this list without parsing it, so whatever reads
    /// it decides the entry format.
    /// </summary>
    public static string[] octopodNumberToSpawn;
    public static float[] octopodMinionDamage;
    public static float[] octopodMinionCoolDown;
    public static int[] octopodMinionLife;
    public static int[] octopodReward;
    public static int octopodNumberOfAppearances = 1;
    

    
    /// <summary>
    /// Reads every section in one pass. The root's children 0 to 6 are swarmer, copter, charger,
    /// proBomber, dirigible, hammerFish and octopod, in that order. Fields are assigned as they are
    /// parsed, so an exception in a later section leaves earlier sections already updated and skips
    /// the loaded event. A missing child element makes ElementAt throw ArgumentOutOfRangeException.
    /// </summary>
    public static void LoadStats()
    {
        // With no asset at this path, Resources.Load gives null and the next line throws. An asset
        // here that is not a TextAsset fails the cast.
        var rawData = (TextAsset) Resources.Load("xmls/EnemysStats");
        // TextAsset.ToString returns the asset's text, which must be well-formed XML or Parse
        // throws.
        XElement rootElements = XElement.Parse(rawData.ToString());
        // Only direct children of the root are used, in document order, and their tag names are
        // never checked.
        var systemList = rootElements.Elements();
        // ElementAt walks the sequence from the start on each call, so every lookup below
        // re-enumerates this section's children.
        var elements = systemList.ElementAt(0).Elements();
        // Floats use the invariant culture, so a decimal point parses the same on any device
        // locale. For example, 1.9 reads as 1.9 even where the locale writes decimals with a
        // comma.
        swarmerStartLife = float.Parse(elements.ElementAt(0).Value, CultureInfo.InvariantCulture);
        swarmerLifeDivider = float.Parse(elements.ElementAt(1).Value, CultureInfo.InvariantCulture);
        swarmerLifeMultiplierPerStage = float.Parse(elements.ElementAt(2).Value, CultureInfo.InvariantCulture);
        swarmerStartSpeed = float.Parse(elements.ElementAt(3).Value, CultureInfo.InvariantCulture);
        swarmerSpeedDividerPerStage = float.Parse(elements.ElementAt(4).Value, CultureInfo.InvariantCulture);
        swarmerMaxSpeed = float.Parse(elements.ElementAt(5).Value, CultureInfo.InvariantCulture);
        swarmerStartDamage = float.Parse(elements.ElementAt(6).Value, CultureInfo.InvariantCulture);
        swarmerDamageDividerPerStage = float.Parse(elements.ElementAt(7).Value, CultureInfo.InvariantCulture);
        // Children 8 to 12 must be whole numbers. A value such as 3.0 throws FormatException here,
        // while the float fields above accept it.
        swarmerStartLevel = int.Parse(elements.ElementAt(8).Value);
        swarmerEndLevel = int.Parse(elements.ElementAt(9).Value);
        swarmerMinNumber = int.Parse(elements.ElementAt(10).Value);
        swarmerMaxNumber = int.Parse(elements.ElementAt(11).Value);
        swarmerNumberDivider = int.Parse(elements.ElementAt(12).Value);

        // The copter, charger and proBomber sections repeat the swarmer layout child for child, so
        // all four need the same thirteen-element order.
        elements = systemList.ElementAt(1).Elements();
        copterStartLife = float.Parse(elements.ElementAt(0).Value, CultureInfo.InvariantCulture);
        copterLifeDivider = float.Parse(elements.ElementAt(1).Value, CultureInfo.InvariantCulture);
        copterLifeMultiplierPerStage = float.Parse(elements.ElementAt(2).Value, CultureInfo.InvariantCulture);
        copterStartSpeed = float.Parse(elements.ElementAt(3).Value, CultureInfo.InvariantCulture);
        copterSpeedDividerPerStage = float.Parse(elements.ElementAt(4).Value, CultureInfo.InvariantCulture);
        copterMaxSpeed = float.Parse(elements.ElementAt(5).Value, CultureInfo.InvariantCulture);
        copterStartDamage = float.Parse(elements.ElementAt(6).Value, CultureInfo.InvariantCulture);
        copterDamageDividerPerStage = float.Parse(elements.ElementAt(7).Value, CultureInfo.InvariantCulture);
        copterStartLevel = int.Parse(elements.ElementAt(8).Value);
        copterEndLevel = int.Parse(elements.ElementAt(9).Value);
        copterMinNumber = int.Parse(elements.ElementAt(10).Value);
        copterMaxNumber = int.Parse(elements.ElementAt(11).Value);
        copterNumberDivider = int.Parse(elements.ElementAt(12).Value);

        elements = systemList.ElementAt(2).Elements();
        chargerStartLife = float.Parse(elements.ElementAt(0).Value, CultureInfo.InvariantCulture);
        chargerLifeDivider = float.Parse(elements.ElementAt(1).Value, CultureInfo.InvariantCulture);
        chargerLifeMultiplierPerStage = float.Parse(elements.ElementAt(2).Value, CultureInfo.InvariantCulture);
        chargerStartSpeed = float.Parse(elements.ElementAt(3).Value, CultureInfo.InvariantCulture);
        chargerSpeedDividerPerStage = float.Parse(elements.ElementAt(4).Value, CultureInfo.InvariantCulture);
        chargerMaxSpeed = float.Parse(elements.ElementAt(5).Value, CultureInfo.InvariantCulture);
        chargerStartDamage = float.Parse(elements.ElementAt(6).Value, CultureInfo.InvariantCulture);
        chargerDamageDividerPerStage = float.Parse(elements.ElementAt(7).Value, CultureInfo.InvariantCulture);
        chargerStartLevel = int.Parse(elements.ElementAt(8).Value);
        chargerEndLevel = int.Parse(elements.ElementAt(9).Value);
        chargerMinNumber = int.Parse(elements.ElementAt(10).Value);
        chargerMaxNumber = int.Parse(elements.ElementAt(11).Value);
        chargerNumberDivider = int.Parse(elements.ElementAt(12).Value);

        elements = systemList.ElementAt(3).Elements();
        proBomberStartLife = float.Parse(elements.ElementAt(0).Value, CultureInfo.InvariantCulture);
        proBomberLifeDivider = float.Parse(elements.ElementAt(1).Value, CultureInfo.InvariantCulture);
        proBomberLifeMultiplierPerStage = float.Parse(elements.ElementAt(2).Value, CultureInfo.InvariantCulture);
        proBomberStartSpeed = float.Parse(elements.ElementAt(3).Value, CultureInfo.InvariantCulture);
        proBomberSpeedDividerPerStage = float.Parse(elements.ElementAt(4).Value, CultureInfo.InvariantCulture);
        proBomberMaxSpeed = float.Parse(elements.ElementAt(5).Value, CultureInfo.InvariantCulture);
        proBomberStartDamage = float.Parse(elements.ElementAt(6).Value, CultureInfo.InvariantCulture);
        proBomberDamageDividerPerStage = float.Parse(elements.ElementAt(7).Value, CultureInfo.InvariantCulture);
        proBomberStartLevel = int.Parse(elements.ElementAt(8).Value);
        proBomberEndLevel = int.Parse(elements.ElementAt(9).Value);
        proBomberMinNumber = int.Parse(elements.ElementAt(10).Value);
        proBomberMaxNumber = int.Parse(elements.ElementAt(11).Value);
        proBomberNumberDivider = int.Parse(elements.ElementAt(12).Value);

        // Boss sections hold one semicolon-separated list per child. The first list sets the
        // appearance count: for example, "3;7;12" gives 3, and every later list is then read for
        // exactly 3 entries. Extra entries are ignored, and a shorter list throws
        // IndexOutOfRangeException.
        elements = systemList.ElementAt(4).Elements();
        // A trailing semicolon produces one more, empty entry, which is counted as an appearance
        // and then fails int.Parse below.
        dirigibleNumberOfAppearances = elements.ElementAt(0).Value.Split(';').Length;
        dirigibleAppearsOnLevel = new int[dirigibleNumberOfAppearances];
        // The same first list is split again here to read the level numbers themselves.
        string[] values = elements.ElementAt(0).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            // A non-numeric entry throws FormatException and stops the load before the event
            // fires.
            dirigibleAppearsOnLevel[i] = int.Parse(values[i]);
        }
        dirigibleNumberOfHim = new int[dirigibleNumberOfAppearances];
        // values is reused for each list, and only its first dirigibleNumberOfAppearances entries
        // are read.
        values = elements.ElementAt(1).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            dirigibleNumberOfHim[i] = int.Parse(values[i]);
        }
        dirigibleStartLife = new int[dirigibleNumberOfAppearances];
        values = elements.ElementAt(2).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            dirigibleStartLife[i] = int.Parse(values[i]);
        }
        dirigibleDamage = new float[dirigibleNumberOfAppearances];
        values = elements.ElementAt(3).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            dirigibleDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        dirigibleNumberToSpawn = new float[dirigibleNumberOfAppearances];
        values = elements.ElementAt(4).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            dirigibleNumberToSpawn[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        dirigibleCoolDownAfterAction = new float[dirigibleNumberOfAppearances];
        values = elements.ElementAt(5).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            dirigibleCoolDownAfterAction[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        dirigibleMinionDamage = new float[dirigibleNumberOfAppearances];
        values = elements.ElementAt(6).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            dirigibleMinionDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        dirigibleMinionSpeed = new float[dirigibleNumberOfAppearances];
        values = elements.ElementAt(7).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            dirigibleMinionSpeed[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        dirigibleMinionLife = new int[dirigibleNumberOfAppearances];
        values = elements.ElementAt(8).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            dirigibleMinionLife[i] = int.Parse(values[i]);
        }
        dirigibleReward = new int[dirigibleNumberOfAppearances];
        values = elements.ElementAt(9).Value.Split(';');
        for (int i = 0; i < dirigibleNumberOfAppearances; i++)
        {
            dirigibleReward[i] = int.Parse(values[i]);
        }
            
        elements = systemList.ElementAt(5).Elements();
        // Hammerfish uses ten lists like the dirigible, but child 5 is read as its own speed where
        // the dirigible reads a cooldown. Its appearance count again comes from child 0 alone.
        hammerFishNumberOfAppearances = elements.ElementAt(0).Value.Split(';').Length;
        hammerFishAppearsOnLevel = new int[hammerFishNumberOfAppearances];
        values = elements.ElementAt(0).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishAppearsOnLevel[i] = int.Parse(values[i]);
        }
        hammerFishNumberOfHim = new int[hammerFishNumberOfAppearances];
        values = elements.ElementAt(1).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishNumberOfHim[i] = int.Parse(values[i]);
        }
        hammerFishStartLife = new int[hammerFishNumberOfAppearances];
        values = elements.ElementAt(2).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishStartLife[i] = int.Parse(values[i]);
        }
        hammerFishDamage = new float[hammerFishNumberOfAppearances];
        values = elements.ElementAt(3).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        hammerFishNumberToSpawn = new float[hammerFishNumberOfAppearances];
        values = elements.ElementAt(4).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishNumberToSpawn[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        hammerFishSpeed = new float[hammerFishNumberOfAppearances];
        values = elements.ElementAt(5).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishSpeed[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        hammerFishMinionDamage = new float[hammerFishNumberOfAppearances];
        values = elements.ElementAt(6).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishMinionDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        hammerFishMinionSpeed = new float[hammerFishNumberOfAppearances];
        values = elements.ElementAt(7).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishMinionSpeed[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        hammerFishMinionLife = new int[hammerFishNumberOfAppearances];
        values = elements.ElementAt(8).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishMinionLife[i] = int.Parse(values[i]);
        }
        hammerFishReward = new int[hammerFishNumberOfAppearances];
        values = elements.ElementAt(9).Value.Split(';');
        for (int i = 0; i < hammerFishNumberOfAppearances; i++)
        {
            hammerFishReward[i] = int.Parse(values[i]);
        }
        
        elements = systemList.ElementAt(6).Elements();
        // Octopod has only nine lists, children 0 to 8. Child 6 is a minion cooldown and there is
        // no minion speed list, so its reward sits at child 8 instead of 9.
        octopodNumberOfAppearances = elements.ElementAt(0).Value.Split(';').Length;
        octopodAppearsOnLevel = new int[octopodNumberOfAppearances];
        values = elements.ElementAt(0).Value.Split(';');
        for (int i = 0; i < octopodNumberOfAppearances; i++)
        {
            octopodAppearsOnLevel[i] = int.Parse(values[i]);
        }
        octopodNumberOfHim = new int[octopodNumberOfAppearances];
        values = elements.ElementAt(1).Value.Split(';');
        for (int i = 0; i < octopodNumberOfAppearances; i++)
        {
            octopodNumberOfHim[i] = int.Parse(values[i]);
        }
        octopodStartLife = new int[octopodNumberOfAppearances];
        values = elements.ElementAt(2).Value.Split(';');
        for (int i = 0; i < octopodNumberOfAppearances; i++)
        {
            octopodStartLife[i] = int.Parse(values[i]);
        }
        octopodDamage = new float[octopodNumberOfAppearances];
        values = elements.ElementAt(3).Value.Split(';');
        for (int i = 0; i < octopodNumberOfAppearances; i++)
        {
            octopodDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        // Entries are stored unparsed, so this list gets no format check at load time.
        octopodNumberToSpawn = new string[octopodNumberOfAppearances];
        values = elements.ElementAt(4).Value.Split(';');
        for (int i = 0; i < octopodNumberOfAppearances; i++)
        {
            octopodNumberToSpawn[i] = values[i];
        }
        octopodMinionDamage = new float[octopodNumberOfAppearances];
        values = elements.ElementAt(5).Value.Split(';');
        for (int i = 0; i < octopodNumberOfAppearances; i++)
        {
            octopodMinionDamage[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        octopodMinionCoolDown = new float[octopodNumberOfAppearances];
        values = elements.ElementAt(6).Value.Split(';');
        for (int i = 0; i < octopodNumberOfAppearances; i++)
        {
            octopodMinionCoolDown[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        octopodMinionLife = new int[octopodNumberOfAppearances];
        values = elements.ElementAt(7).Value.Split(';');
        for (int i = 0; i < octopodNumberOfAppearances; i++)
        {
            // Logs each minion life value to the Unity console as it is parsed; the next line
            // parses it again for storage.
            Debug.Log(int.Parse(values[i]));
            octopodMinionLife[i] = int.Parse(values[i]);
        }
        octopodReward = new int[octopodNumberOfAppearances];
        values = elements.ElementAt(8).Value.Split(';');
        for (int i = 0; i < octopodNumberOfAppearances; i++)
        {
            octopodReward[i] = int.Parse(values[i]);
        }
        // Reached only after all seven sections have parsed. The null check skips the call when
        // nothing is subscribed.
        if(EnemyStatsLoadedHandler != null)
            EnemyStatsLoadedHandler(null, null);
        
    }
}
