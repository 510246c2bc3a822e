using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the stand-in engine in a fresh temp data folder, with the game's start code installed, as the host does.
public abstract class Harness : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Harness()
    {
        Directory.CreateDirectory(dataPath);
        FreshStatics();
        Engine.Reset(dataPath);
        SceneComposer.Install();
    }

    // every test starts as a new run of the program: the boot flags that a run sets once are clear again
    protected static void FreshStatics()
    {
        MusicControl.hasSpawned = false;
        MusicControl.initializing = false;
        TransitionControl.firstLoadDone = false;
        SplashScreenControl.performingPreload = false;
        GodControl.initializing = false;
        JSONPlayerPrefs.saveData = null;
        GodControl.endingLevel = 0;
        // the run's first floor: its loading splash still to run, no floor seeds yet
        LevelControl.currentLevel = 1;
        LevelControl.levelSeeds.Clear();
        LoadingSplashControl.status = LoadingSplashControl.LoadingStatus.pending;
        Splasher.firstSplash = true;
        TransitionControl.currentProtip = null;
        // the menu's page, the custom level's defaults still to be set, no progress, and the tables still to be
        // built from the save
        blindMenuControl.menuState = "main";
        blindMenuControl.customTitleValue = null;
        blindMenuControl.widthValue = 16;
        blindMenuControl.heightValue = 16;
        blindMenuControl.objectiveValue = 1;
        blindMenuControl.healthValue = 100;
        blindMenuControl.healthPacksValue = 0;
        blindMenuControl.alternateChallenges = false;
        blindMenuControl.cTitle = 0;
        MenuControl.menuState = "main";
        MenuControl.singleMode = "auto";
        MenuControl.widthValue = 12;
        MenuControl.floorsValue = 3;
        MenuControllerControl.showArrow = false;
        LittleBirdControl.@event = null;
        UnlockControl.allUnlockLevels = null;
        UnlockControl.currentLevel = 0;
        UnlockControl.storiesFound = 0;
        ProgressControl.experiencePoints = 0f;
        ChallengeControl.allChallenges = null;
        ChallengeControl.allOperations = null;
        ChallengeControl.selectedChallenge = null;
        ChallengeControl.selectedOperation = null;
        LevelControl.infiniteCampaign = false;
        LevelControl.gameType = null;
        LevelControl.cCampaign = null;
        ControllerControl.doneSetup = false;
        AudioOptionsControl.musicVolume = 1f;
        KongAPIControl.isKongregate = false;
        AchievementManagerControl.spawnedMyself = false;
        InventorySlotControl.encounteredItems = null;
    }

    // the live component of this type, as a script finds it in the scene
    protected static T Find<T>() where T : Component
    {
        foreach (GameObject go in Engine.Objects)
        {
            T c = go.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    // a key pressed for one frame and let go on the next
    protected static void Press(KeyCode key)
    {
        Engine.SetKey(key, true);
        Engine.Step();
        Engine.SetKey(key, false);
        Engine.Step();
    }

    // the menu entries the keyboard can reach now
    protected static List<string> Entries() { return MenuControllerControl.currentButtons.Select(b => b.name).ToList(); }

    // presses an entry (the n-th of that name) as the keyboard's Return does: its delegate
    protected static void Choose(string entry, int n = 0)
    {
        blindGUIButton b = (blindGUIButton)MenuControllerControl.currentButtons.Where(e => e.name == entry).ElementAt(n);
        b.m_buttonClickDelegate(b);
    }

    // runs frames until the condition holds; the frame count it took, or -1 past the limit
    protected static int RunUntil(Func<bool> done, int limit)
    {
        for (int f = 0; f < limit; f++)
        {
            if (done()) return f;
            Engine.Step();
        }
        return done() ? limit : -1;
    }

    public void Dispose()
    {
        Engine.Reset(dataPath);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
