/*
 * Holds the current campaign, building and level as static state and builds each one from
 * difficulty values. A campaign is built in a chain: MakeCampaign, then MakeCampaignBuilding, then
 * MakeBuilding, then MakeBuildingLevel, then MakeLevelDifficulty, and each step fills the static
 * field the next step reads. An operation enters through MakeOperation instead and takes its sizes
 * and settings from ChallengeControl.selectedOperation. SaveCampaign writes campaign and player
 * state to PlayerPrefs under "SG_" keys. LoadSaveData restores that state and then removes it
 * through DeleteSaveData. The static methods reach the virtual builders through myScript, which
 * Start assigns.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class LevelControl : MonoBehaviour
{
    /// <summary>
    /// The level being played; it is replaced with a new LevelData by MakeLevel,
    /// MakeLevelDifficulty and MakeTutorialLevel.
    /// </summary>
    public static LevelData cLevel;

    public static Building cBuilding;

    public static Campaign cCampaign;

    public static string gameType;

    public static bool infiniteCampaign;

    public static LevelControl myScript;

    // The run's floor counter: 1 while the first floor is set up (GodControl.AwakeCoroutine counts it up).
    public static int currentLevel = 1;

    public static Dictionary<int, int> levelSeeds = new Dictionary<int, int>();

    public static int cStory;

    public static bool curLevelCompleted;

    public static bool skip;

    // The second endless mode is told by its game type.
    public static bool endless2 { get { return gameType == "endless2"; } }

    public virtual void Start()
    {
        // Stores this instance so static methods such as LoadSaveData and MakeOperation can call
        // the virtual builders.
        myScript = ((LevelControl)(GetComponent(typeof(LevelControl))));
        // In the demo, every campaign is infinite, so MakeCampaignBuilding never gives the seventh
        // building its third floor.
        if (AlphaVersionControl.demoVersion)
        {
            infiniteCampaign = true;
        }
    }

    public static void SaveCampaign()
    {
        // One counter serves each write loop and the delete loop after it, so deleting starts at
        // the first index the write loop did not fill.
        int i = 0;
        PlayerPrefs.SetInt("SavedGameExists", 1);
        PlayerPrefs.SetFloat("SG_startingDifficulty", cCampaign.startingDifficulty);
        PlayerPrefs.SetFloat("SG_descriptiveDifficulty", cCampaign.descriptiveDifficulty);
        PlayerPrefs.SetFloat("SG_currentDifficulty", cCampaign.currentDifficulty);
        PlayerPrefs.SetInt("SG_buildingsCompleted", cCampaign.buildingsCompleted);
        PlayerPrefs.SetInt("SG_floorsCompleted", cCampaign.floorsCompleted);
        PlayerPrefs.SetFloat("SG_score", cCampaign.score);
        PlayerPrefs.SetFloat("SG_multiplier", cCampaign.multiplier);
        PlayerPrefs.SetFloat("SG_bonuses", cCampaign.bonuses);
        {
            for (i = 0; (i < cCampaign.collectedBonuses.Count); ++i)
            {
                PlayerPrefs.SetString(("SG_bonus" + i), cCampaign.collectedBonuses[i]);
            }
            // Removes higher-index keys left by an earlier, longer save. For example, if 5 bonuses
            // were saved before and 3 now, indices 0 to 2 are written, 3 and 4 are deleted, and
            // the loop stops at the first index that has no key.
            for (; PlayerPrefs.HasKey(("SG_bonus" + i)); ++i)
            {
                PlayerPrefs.DeleteKey(("SG_bonus" + i));
            }
        }
        PlayerPrefs.SetInt("SG_roundsSinceHealth", cCampaign.roundsSinceHealth);
        PlayerPrefs.SetInt("SG_roundsSinceUpgrade", cCampaign.roundsSinceUpgrade);
        PlayerPrefs.SetInt("SG_totalUpgrades", cCampaign.totalUpgrades);
        PlayerPrefs.SetInt("SG_maxFoodNoDamageCounter", cCampaign.maxFoodNoDamageCounter);
        // Only the floor index is saved, not the building's size or difficulty range; loading
        // builds a fresh building from the campaign values.
        PlayerPrefs.SetInt("SG_currentFloor", cBuilding.currentFloor);
        PlayerPrefs.SetInt("SG_scanners", PlayerControl.scanners);
        PlayerPrefs.SetFloat("SG_health", PlayerControl.health);
        PlayerPrefs.SetInt("SG_inventorySlots", PlayerControl.inventorySlots);
        {
            for (i = 0; (i < PlayerControl.inventory.Count); ++i)
            {
                PlayerPrefs.SetString(("SG_inventoryType" + i), PlayerControl.inventory[i].type);
                PlayerPrefs.SetFloat(("SG_inventoryCharge" + i), PlayerControl.inventory[i].charge);
            }
            // Type and charge keys are deleted in pairs, but only the type key is checked to
            // decide whether an index is still present.
            for (; PlayerPrefs.HasKey(("SG_inventoryType" + i)); ++i)
            {
                PlayerPrefs.DeleteKey(("SG_inventoryType" + i));
                PlayerPrefs.DeleteKey(("SG_inventoryCharge" + i));
            }
        }
        if (infiniteCampaign)
        {
            PlayerPrefs.SetInt("SG_infiniteCampaign", 1);
        }
        // Flushes the keys to disk now rather than waiting until the application quits.
        UnityEngine.PlayerPrefs.Save();
    }

    public static void LoadSaveData()
    {
        // Builds a fresh zero-difficulty campaign with its building and level first, so cCampaign
        // exists even when there is no save. The saved values then overwrite its fields.
        myScript.MakeCampaign(((float)(0)));
        if (PlayerPrefs.HasKey("SavedGameExists"))
        {
            int i = 0;
            cCampaign.startingDifficulty = PlayerPrefs.GetFloat("SG_startingDifficulty");
            cCampaign.descriptiveDifficulty = PlayerPrefs.GetFloat("SG_descriptiveDifficulty");
            cCampaign.currentDifficulty = PlayerPrefs.GetFloat("SG_currentDifficulty");
            cCampaign.buildingsCompleted = PlayerPrefs.GetInt("SG_buildingsCompleted");
            cCampaign.floorsCompleted = PlayerPrefs.GetInt("SG_floorsCompleted");
            cCampaign.score = PlayerPrefs.GetFloat("SG_score");
            cCampaign.multiplier = PlayerPrefs.GetFloat("SG_multiplier");
            cCampaign.bonuses = PlayerPrefs.GetFloat("SG_bonuses");
            {
                // Appends bonuses to the fresh campaign's list, index by index, until the first
                // missing key.
                for (i = 0; PlayerPrefs.HasKey(("SG_bonus" + i)); ++i)
                {
                    cCampaign.collectedBonuses.Add(PlayerPrefs.GetString(("SG_bonus" + i)));
                }
            }
            cCampaign.roundsSinceHealth = PlayerPrefs.GetInt("SG_roundsSinceHealth");
            cCampaign.roundsSinceUpgrade = PlayerPrefs.GetInt("SG_roundsSinceUpgrade");
            cCampaign.totalUpgrades = PlayerPrefs.GetInt("SG_totalUpgrades");
            cCampaign.maxFoodNoDamageCounter = PlayerPrefs.GetInt("SG_maxFoodNoDamageCounter");
            PlayerControl.scanners = PlayerPrefs.GetInt("SG_scanners");
            // Saved health and gadgets go into PlayerControl's loading fields, and the loading
            // flag is set, instead of being written to health and inventory directly.
            PlayerControl.loading = true;
            PlayerControl.loadedHealth = PlayerPrefs.GetFloat("SG_health");
            PlayerControl.loadedGadgets = new List<string>();
            PlayerControl.loadedGadgetCharges = new List<float>();
            PlayerControl.inventorySlots = PlayerPrefs.GetInt("SG_inventorySlots");
            {
                // Reads one entry per saved gadget, at most one per slot.
                for (i = 0; (i < PlayerControl.inventorySlots) && PlayerPrefs.HasKey(("SG_inventoryType" + i)); ++i)
                {
                    PlayerControl.loadedGadgets.Add(PlayerPrefs.GetString(("SG_inventoryType" + i)));
                    PlayerControl.loadedGadgetCharges.Add(PlayerPrefs.GetFloat(("SG_inventoryCharge" + i)));
                }
            }
            // Rebuilds the building from the restored difficulty and buildingsCompleted. Width and
            // height are drawn at random again, and the saved floor is assigned afterwards because
            // the new Building replaces the old one.
            myScript.MakeCampaignBuilding();
            LevelControl.cBuilding.currentFloor = PlayerPrefs.GetInt("SG_currentFloor");
            if (PlayerPrefs.HasKey("SG_infiniteCampaign"))
            {
                infiniteCampaign = true;
            }
            // The save is erased as soon as it has been read, so it can be restored only once.
            DeleteSaveData();
        }
    }

    /// <summary>
    /// Removes every key SaveCampaign writes. The indexed bonus and inventory keys are deleted from
    /// 0 upward until the first missing index.
    /// </summary>
    public static void DeleteSaveData()
    {
        int i = 0;
        PlayerPrefs.DeleteKey("SavedGameExists");
        PlayerPrefs.DeleteKey("SG_startingDifficulty");
        PlayerPrefs.DeleteKey("SG_descriptiveDifficulty");
        PlayerPrefs.DeleteKey("SG_currentDifficulty");
        PlayerPrefs.DeleteKey("SG_buildingsCompleted");
        PlayerPrefs.DeleteKey("SG_floorsCompleted");
        PlayerPrefs.DeleteKey("SG_score");
        PlayerPrefs.DeleteKey("SG_multiplier");
        PlayerPrefs.DeleteKey("SG_bonuses");
        {
            for (i = 0; PlayerPrefs.HasKey(("SG_bonus" + i)); ++i)
            {
                PlayerPrefs.DeleteKey(("SG_bonus" + i));
            }
        }
        PlayerPrefs.DeleteKey("SG_roundsSinceHealth");
        PlayerPrefs.DeleteKey("SG_roundsSinceUpgrade");
        PlayerPrefs.DeleteKey("SG_totalUpgrades");
        PlayerPrefs.DeleteKey("SG_maxFoodNoDamageCounter");
        PlayerPrefs.DeleteKey("SG_currentFloor");
        PlayerPrefs.DeleteKey("SG_scanners");
        PlayerPrefs.DeleteKey("SG_health");
        PlayerPrefs.DeleteKey("SG_inventorySlots");
        {
            for (i = 0; PlayerPrefs.HasKey(("SG_inventoryType" + i)); ++i)
            {
                PlayerPrefs.DeleteKey(("SG_inventoryType" + i));
                PlayerPrefs.DeleteKey(("SG_inventoryCharge" + i));
            }
        }
        PlayerPrefs.DeleteKey("SG_infiniteCampaign");
        UnityEngine.PlayerPrefs.Save();
    }

    /// <summary>
    /// Starts a new campaign at the given difficulty and builds its first building and level
    /// straight away.
    /// </summary>
    public virtual void MakeCampaign(float difficulty)
    {
        cCampaign = new Campaign(difficulty);
        MakeCampaignBuilding();
    }

    public virtual void MakeCampaignBuilding()
    {
        GodControl.storyLevel = false;
        // The building spans a band of ±0.15 around the campaign difficulty, clamped to 0..1. For
        // example, 0.9 gives 0.75 to 1.
        float startingDifficulty = (LevelControl.cCampaign.currentDifficulty - 0.15f);
        float finalDifficulty = (LevelControl.cCampaign.currentDifficulty + 0.15f);
        if (!(startingDifficulty >= 0))
        {
            startingDifficulty = 0;
        }
        if (!(finalDifficulty <= 1))
        {
            finalDifficulty = 1;
        }
        // The side grows by 4 per completed building from 12 and is capped at 32, then scaled by a
        // random ±15% and truncated. For example, 2 buildings completed gives 20, so about 17 to
        // 23. Width and height are drawn separately.
        int width = ((int)((Mathf.Min((12 + (LevelControl.cCampaign.buildingsCompleted * 4)), 32) * UnityEngine.Random.Range(0.85f, 1.15f))));
        int height = ((int)((Mathf.Min((12 + (LevelControl.cCampaign.buildingsCompleted * 4)), 32) * UnityEngine.Random.Range(0.85f, 1.15f))));
        int floorCount = 2;
        // The seventh building, reached with 6 completed, gets a third floor unless the campaign
        // is infinite.
        if ((LevelControl.cCampaign.buildingsCompleted == 6)
                    && !(infiniteCampaign))
        {
            floorCount = 3;
        }
        MakeBuilding(width, height, startingDifficulty, finalDifficulty, floorCount);
    }

    public static void MakeOperation()
    {
        GodControl.storyLevel = false;
        // Resets the operation to its first level and calls SetLevel before MakeOperationBuilding
        // reads selectedOperation.cLevel.
        ChallengeControl.selectedOperation.cLevelIndex = 0;
        ChallengeControl.selectedOperation.SetLevel();
        // Operations use a zero-difficulty campaign only to carry score state, with the multiplier
        // taken from the operation.
        LevelControl.cCampaign = new Campaign(0);
        LevelControl.cCampaign.multiplier = ChallengeControl.selectedOperation.multiplier;
        myScript.MakeOperationBuilding();
    }

    public virtual void MakeOperationBuilding()
    {
        GodControl.storyLevel = false;
        int width = ChallengeControl.selectedOperation.cLevel.levelWidth;
        int height = ChallengeControl.selectedOperation.cLevel.levelHeight;
        // The 0,0 difficulty range is not used for operations, because MakeBuildingLevel takes
        // difficulty from the operation's level instead.
        MakeBuilding(width, height, 0, 0, 2);
    }

    public virtual void MakeTutorialBuilding()
    {
        GodControl.storyLevel = false;
        // Builds only the four-floor tutorial building; MakeTutorialLevel must be called
        // afterwards to create the level for the current floor.
        cBuilding = new Building(12, 12, 0, 0, 4);
    }

    public virtual void MakeTutorialLevel()
    {
        GodControl.storyLevel = false;
        cLevel = new LevelData(12, 12);
        cLevel.autoDifficulty = false;
        // Each of floors 0 to 3 has fixed settings. Any other floor keeps whatever LevelData sets
        // by default.
        if ((cBuilding.currentFloor == 0))
        {
            cLevel.spawnEnemies = 0;
            cLevel.numberOfWalls = 0;
            cLevel.burglaryGoal = 0.5f;
            cLevel.targetGadgets = 0;
            cLevel.objectSpawnChance = 0.15f;
            cLevel.objective = "key";
            cLevel.healthPacks = 0;
            cLevel.upgradeBoxes = 0;
        }
        else if ((cBuilding.currentFloor == 1))
        {
            cLevel.spawnEnemies = 1;
            cLevel.numberOfWalls = 4;
            cLevel.burglaryGoal = 0.5f;
            cLevel.targetGadgets = 1;
            cLevel.objectSpawnChance = 0.15f;
            cLevel.objective = "key";
            cLevel.healthPacks = 0;
            cLevel.upgradeBoxes = 0;
        }
        else if ((cBuilding.currentFloor == 2))
        {
            cLevel.spawnEnemies = 2;
            cLevel.numberOfWalls = 4;
            cLevel.burglaryGoal = 0.5f;
            cLevel.targetGadgets = 1;
            cLevel.objectSpawnChance = 0.15f;
            cLevel.objective = "tag";
            cLevel.healthPacks = 0;
            cLevel.upgradeBoxes = 0;
        }
        else if ((cBuilding.currentFloor == 3))
        {
            cLevel.spawnEnemies = 0;
            cLevel.numberOfWalls = 0;
            cLevel.burglaryGoal = 0.5f;
            cLevel.targetGadgets = 0;
            cLevel.objectSpawnChance = 0.15f;
            cLevel.objective = "key";
            cLevel.healthPacks = 1;
            cLevel.upgradeBoxes = 1;
        }
    }

    /// <summary>
    /// Every call replaces cBuilding and immediately builds its level, so callers must finish
    /// setting campaign values first.
    /// </summary>
    public virtual void MakeBuilding(int w, int h, float startDiff, float finalDiff, int floorCount)
    {
        GodControl.storyLevel = false;
        cBuilding = new Building(w, h, startDiff, finalDiff, floorCount);
        MakeBuildingLevel();
    }

    public virtual void MakeBuildingLevel()
    {
        GodControl.storyLevel = false;
        if ((LevelControl.gameType != "operation"))
        {
            // Interpolates difficulty by floor position. With 2 floors, floor 0 gets the start
            // value and floor 1 the final one; with 3 floors, floor 1 gets the midpoint.
            float percent = (cBuilding.currentFloor / (cBuilding.floors - 1f));
            float difficulty = (cBuilding.startDifficulty + ((cBuilding.finalDifficulty - cBuilding.startDifficulty) * percent));
            MakeLevelDifficulty(cBuilding.levelWidth, cBuilding.levelHeight, difficulty);
        }
        else
        {
            MakeLevelDifficulty(cBuilding.levelWidth, cBuilding.levelHeight, ChallengeControl.selectedOperation.cLevel.difficulty);
        }
    }

    public virtual void MakeLevel(int w, int h)
    {
        GodControl.storyLevel = false;
        cLevel = new LevelData(w, h);
        cLevel.autoDifficulty = false;
    }

    /// <summary>
    /// Worked example for a 20×20 level at difficulty 0.5: enemyDensity is 1.05, so 4.2 rounds up
    /// to 5 enemies, and 5 × 0.7 = 3.5 rounds up to 4. Walls are then 4 plus an integer from −1 to
    /// 2, giving 3 to 6.
    /// </summary>
    public virtual void MakeLevelDifficulty(int w, int h, float difficulty)
    {
        cLevel = new LevelData(w, h);
        cLevel.autoDifficulty = true;
        cLevel.difficulty = difficulty;
        float enemyDensity = ((cLevel.difficulty * 1.9f) + 0.1f);
        cLevel.spawnEnemies = ((int)(Mathf.Ceil(((w * h) / 100f) * enemyDensity)));
        cLevel.spawnEnemies = ((int)(Mathf.Ceil(cLevel.spawnEnemies * 0.7f)));
        cLevel.numberOfWalls = ((int)(Mathf.Round(((float)((cLevel.spawnEnemies * 1) + UnityEngine.Random.Range(-1, 3))))));
        // The random wall offset can push a 0-enemy count to −1, so it is clamped to zero.
        if ((cLevel.numberOfWalls < 0))
        {
            cLevel.numberOfWalls = 0;
        }
        cLevel.burglaryGoal = Mathf.Lerp(0.6f, 0.8f, cLevel.difficulty);
        // A scale factor that reaches 1 at an area of 1600 (40×40) and is capped there. For 20×20
        // it is 0.25^0.75 ≈ 0.35, which gives about 3.4 gadget spots and a 0.35 spawn chance.
        float size = Mathf.Pow(((w * h) / 1600f), 0.75f);
        if (!(size <= 1))
        {
            size = 1;
        }
        float maxSpots = Mathf.Lerp(((float)(2)), ((float)(6)), size);
        // Until the "pick up gadget" tutorial has been read, at most one target gadget is allowed.
        if (!(TutorialControl.HasReadTutorial("pick up gadget")))
        {
            maxSpots = ((float)(1));
        }
        if ((LevelControl.gameType != "operation"))
        {
            cLevel.objectSpawnChance = Mathf.Lerp(0.4f, 0.25f, size);
            // Starts at 1 to 4 by difficulty and adds a random −1 to 2. The upper clamp to
            // maxSpots comes first and the lower clamp to 1 second, so at least one gadget
            // remains.
            cLevel.targetGadgets = Mathf.Lerp(((float)(1)), ((float)(4)), cLevel.difficulty);
            cLevel.targetGadgets = (cLevel.targetGadgets + UnityEngine.Random.Range(-1f, 2f));
            if (!(cLevel.targetGadgets <= maxSpots))
            {
                cLevel.targetGadgets = maxSpots;
            }
            if (!(cLevel.targetGadgets >= 1))
            {
                cLevel.targetGadgets = ((float)(1));
            }
        }
        else
        {
            // A burglary goal of −1 in the operation data keeps the difficulty-based goal computed
            // above.
            if ((ChallengeControl.selectedOperation.cLevel.burglaryGoal != -1))
            {
                cLevel.burglaryGoal = ChallengeControl.selectedOperation.cLevel.burglaryGoal;
            }
            cLevel.objectSpawnChance = ChallengeControl.selectedOperation.cLevel.density;
            // The operation's gadget count is the length of its item string.
            cLevel.targetGadgets = ChallengeControl.selectedOperation.cLevel.itemString.Length;
            cLevel.objective = ChallengeControl.selectedOperation.cLevel.objective;
        }
        // Cleared here because the story choice below decides it again for every level built
        // through this method.
        GodControl.storyLevel = false;
        if (!(AlphaVersionControl.alphaVersion))
        {
            // story level at the end of each campaign building
            if ((LevelControl.gameType == "campaign"))
            {
                // A story level happens when no stories have been found yet. Otherwise it can
                // happen only on the last floor, always in the building reached after 1
                // completion, and with a 50% chance elsewhere. Either way it also needs
                // storiesFound below UnlockControl.currentLevel.
                if (((UnlockControl.storiesFound == 0)
                    || (((LevelControl.cCampaign.buildingsCompleted == 1)
                    || ((UnityEngine.Random.value < 0.5f)))
                    && (cBuilding.currentFloor == (cBuilding.floors - 1)))))
                {
                    if ((UnlockControl.storiesFound < UnlockControl.currentLevel))
                    {
                        GodControl.storyLevel = true;
                    }
                }
            }
            //story level every two Operation levels.
            if ((LevelControl.gameType == "operation"))
            {
                // Index 1 always qualifies. Other odd indices (3, 5, …) qualify with a 50% chance,
                // and even indices never do.
                if (((ChallengeControl.selectedOperation.cLevelIndex == 1)
                            || ((((ChallengeControl.selectedOperation.cLevelIndex - 1) % 2) == 0)
                            && (UnityEngine.Random.value < 0.5f))))
                {
                    if ((UnlockControl.storiesFound < UnlockControl.currentLevel))
                    {
                        GodControl.storyLevel = true;
                    }
                }
            }
        }
        //if in campaign and in tutorial, make safe level
        if (((LevelControl.gameType == "campaign")
                    && !(TutorialControl.HasReadTutorial("player move"))))
        {
            cLevel.targetGadgets = 0;
            cLevel.spawnEnemies = 0;
            cLevel.healthPacks = 0;
            cLevel.upgradeBoxes = 0;
            cLevel.objective = "none";
            TutorialControl.RestartTutorial();
        }
    }
}
