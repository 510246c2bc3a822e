/*
 * Drives the menu, game, intermission, stats, congrats and subtitle-tool scenes through Engine
 * frames, key presses and menu choices, and checks what they show and what lands in the save file
 * and PlayerPrefs. Most tests start from a save written to dataPath by Save and then open the
 * menu, so the game reads that save as it starts. Restart resets the engine and the static fields
 * on the same folder, so only what is on disk carries over. Static flags that outlive a test, such
 * as the demo flag, the Kongregate flag and the key bindings, are put back in finally blocks or at
 * the end. The theories at the bottom pin the experience, unlock and story rules behind these
 * screens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Tutorial tooltips, intermission, the stat screen and experience, unlocks and achievements, story
// entries, options, the campaign save, the Kongregate hook, music, the subtitle tool, congrats and the menu
// backdrop; then the rules they rest on.
public class ScreensTests : Harness
{
    // ---- the jobs ----

    [Fact]
    public void TutorialTipsNameTheBoundKeysAndHoldCrouchingUntilTheHeroRolls()
    {
        OpenMenu();
        Choose("Campaign Button");
        // The test counts any non-negative result of RunUntil as the condition reached within the
        // frame limit. It waits for the game scene to settle in the elevator before anything is
        // pressed.
        Assert.True(RunUntil(() => Application.loadedLevelName == "game" && GodControl.levelStatus == "elevator arrive" && !GodControl.initializing, 300) >= 0);
        Engine.Run(5);
        Assert.Contains("elevator start", Tips());

        Press(KeyCode.Space);                                // Steal leaves the elevator
        Tooltip start = TutorialControl.currentTooltips.First(t => t.topic == "player start");
        Assert.Equal("Roll around with \nW, S,\nA, and D.", start.text);
        Assert.False(TutorialControl.canCrouch);
        Assert.False(JSONPlayerPrefs.HasKey("tutorial_player start"));   // saved as read only once it has faded

        Engine.SetKey(KeyCode.W, true);
        // Holding W until the move tip shows is enough to mark the start tip for deletion and
        // allow crouching, while eating stays locked.
        Assert.True(RunUntil(() => Tips().Contains("player move"), 300) >= 0);
        Assert.True(start.deleteMe);
        Assert.True(TutorialControl.canCrouch);
        Assert.False(TutorialControl.canEat);
        // Here the result must be more than 0: the read flag is written some frames after the move
        // tip appears, once the start tip has faded.
        Assert.True(RunUntil(() => JSONPlayerPrefs.HasKey("tutorial_player start"), 60) > 0);
    }

    [Fact]
    public void IntermissionMovesOnToTheNextBuildingAndAKeyHurriesItIntoTheGame()
    {
        // a campaign's second building just ended, as the game leaves it
        LevelControl.gameType = "campaign";
        // Two buildings done with currentBuildingNumber 1 puts "TWO" on the title first; after the
        // key, the screen moves on to "THREE".
        LevelControl.cCampaign = new Campaign(0.1f);
        LevelControl.cCampaign.buildingsCompleted = 2;
        GodControl.currentBuildingNumber = 1;
        GodControl.currentFloorNumber = 0;
        Engine.Start("intermission");
        Engine.Step();
        IntermissionControl screen = Find<IntermissionControl>();
        Assert.Equal("BUILDING\nTWO", screen.buildingTitle.m_text);

        // Space is pressed only once the building-complete caption is fully shown.
        Assert.True(RunUntil(() => screen.buildingComplete.m_alpha == 1f, 120) >= 0);
        Press(KeyCode.Space);
        Assert.True(RunUntil(() => screen.buildingTitle.m_text == "BUILDING\nTHREE", 60) >= 0);
        // The hand-off to the game must start within 60 frames of the key, and not on the very
        // frame it is pressed.
        Assert.InRange(RunUntil(() => TransitionControl.transitionAction == "game", 200), 1, 60);
        Assert.Equal(1, TransitionControl.buildingCaption);
        Assert.True(RunUntil(() => Application.loadedLevelName == "game", 60) >= 0);
    }

    [Fact]
    public void StatScreenAddsTheRunsExperienceShowsEachLevelUpAndReturnsToTheMenu()
    {
        // six floors (three buildings' worth), two bonuses, x1.5: (3 + 0.5) * 1.5 = 5.25 experience
        LevelControl.gameType = "campaign";
        LevelControl.cCampaign = new Campaign(0.1f);
        LevelControl.cCampaign.floorsCompleted = 6;
        LevelControl.cCampaign.bonuses = 0.5f;
        LevelControl.cCampaign.collectedBonuses.AddRange(new[] { "gluttony", "max food" });
        LevelControl.cCampaign.multiplier = 1.5f;
        Engine.Start("stats");
        Engine.Step();
        StatScreenControl stats = Find<StatScreenControl>();
        // One step is enough to add the experience: 5.25 passes the bars at 1 and 4 but not 10,
        // which gives level 2.
        Assert.Equal(2, UnlockControl.currentLevel);
        // Experience is stored as a string with four decimals.
        Assert.Contains("\"Experience Points\":\"5.2500\"", SaveFile());

        var unlocked = new List<string>();
        // Up to 900 frames, pressing Space on every tenth frame (9, 19, 29, ...), until some
        // transition is set. Each level-up text is recorded once, whenever its layer is visible.
        for (int f = 0; f < 900 && TransitionControl.transitionAction == ""; f++)
        {
            Engine.Step();
            if (stats.levelUpLayer.m_alpha > 0f && !unlocked.Contains(stats.levelUpContent.m_text)) unlocked.Add(stats.levelUpContent.m_text);
            if (f % 10 == 9) Press(KeyCode.Space);
        }
        // One unlock for each level reached, in order: level 1, then level 2.
        Assert.Equal(new[] { "YOU HAVE UNLOCKED\nthe wonderful Freebie.", "YOU HAVE UNLOCKED\nChallenge levels 1-4." }, unlocked);
        Assert.Equal("LEVEL 2 (of 21)", stats.levelDisplay.m_text);
        Assert.Equal("5.25", stats.scoreDisplay.m_text);
        Assert.Equal("menu", TransitionControl.transitionAction);
    }

    // the score follows every change it can show: no floor, three bonuses, x1.1 is 0.825, shown as 0.83
    [Fact]
    public void StatScreenShowsTheScoreToTheHundredth()
    {
        LevelControl.gameType = "campaign";
        LevelControl.cCampaign = new Campaign(0.1f);
        LevelControl.cCampaign.bonuses = 0.75f;
        LevelControl.cCampaign.collectedBonuses.AddRange(new[] { "gluttony", "max food", "no damage" });
        LevelControl.cCampaign.multiplier = 1.1f;
        Engine.Start("stats");
        Engine.Step();
        StatScreenControl stats = Find<StatScreenControl>();
        for (int f = 0; f < 900 && TransitionControl.transitionAction == ""; f++)
        {
            Engine.Step();
            if (f % 10 == 9) Press(KeyCode.Space);
        }
        // The 0.825 total must reach the display as 0.83, two decimals.
        Assert.Equal("0.83", stats.scoreDisplay.m_text);
    }

    // a bonus tick that runs over the bar leaves a hollow tick under its own name on the next bar, and the bonuses
    // after it keep theirs
    [Fact]
    public void ABonusTickThatRunsOverTheBarLendsItsNameToTheHollowTickAndTheRestKeepTheirs()
    {
        // Starting at 0.1, the one floor (half a building) plus the first two 0.25 ticks comes to
        // 1.1, past the bar at 1. That makes "max food" the tick that runs over.
        ProgressControl.experiencePoints = 0.1f;
        LevelControl.gameType = "campaign";
        LevelControl.cCampaign = new Campaign(0.1f);
        LevelControl.cCampaign.floorsCompleted = 1;
        LevelControl.cCampaign.bonuses = 1f;
        LevelControl.cCampaign.collectedBonuses.AddRange(new[] { "gluttony", "max food", "no damage", "bomb squad" });
        Engine.Start("stats");
        var ticks = new List<BrickControl>();
        for (int f = 0; f < 900 && TransitionControl.transitionAction == ""; f++)
        {
            Engine.Step();
            // Each BrickControl in bonus mode is recorded the first time it exists, so the list
            // keeps the order the ticks appear in.
            ticks.AddRange(Engine.Objects.Select(go => go.GetComponent<BrickControl>()).Where(b => b != null && b.mode == "bonus" && !ticks.Contains(b)));
            if (f % 10 == 9) Press(KeyCode.Space);
        }
        Assert.Equal(new[] { "gluttony", "max food", "max food", "no damage", "bomb squad" }, ticks.Select(t => t.bonusName));
        // The hollow tick is worth 0, so the bonus values still add up to 1 across the two bars.
        Assert.Equal(new[] { 0.25f, 0.25f, 0f, 0.25f, 0.25f }, ticks.Select(t => t.value));
    }

    [Fact]
    public void KonamiCodeInOperationsEarnsTheBomberBotWithAnAchievementWindowAndSteam()
    {
        // The recorded achievements are cleared so that only this run's unlocks can appear.
        SteamworksManaged.IStats.Achievements.Clear();
        OpenMenu(0f, "CLASSIC: Normal");
        Choose("Operations Button");
        Engine.Run(30);
        // LeftShift and Space are the default Crouch and Steal bindings, and P pauses.
        foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.LeftArrow,
            KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftShift, KeyCode.Space, KeyCode.P })
            Press(key);
        Engine.Run(30);

        AchievementWindowControl window = Find<AchievementWindowControl>();
        Assert.Equal("For being cheeky,\nyou have been awarded\na new Operation.", window.myDescriptionDisplay.m_text);
        Assert.Contains("OPERATION_11", SteamworksManaged.IStats.Achievements);
        Assert.Equal(1, JSONPlayerPrefs.GetInt("operation_unlocked_ODDITY: Mashy Smashy Bomber Bot"));
        Assert.Contains("ODDITY: Mashy Smashy Bomber Bot", SaveFile());
        // The new operation fills the twelfth row, index 11. That index is the one
        // UnlockAllOperations leaves locked further down.
        Assert.Equal("12. ODDITY: Mashy Smashy Bomber Bot", blindMenuControl.buttonTexts[11].m_text);
        Assert.Equal("operations", blindMenuControl.menuState);
    }

    [Fact]
    public void StoryWindowOpensAFoundEntryAndBackClosesTheEntryBeforeTheWindow()
    {
        // A save with one entry in story 2 makes the third column name its subject, while the
        // other five stay "???".
        OpenMenu(0f, null, 2);
        Choose("Story Button");
        Engine.Run(30);
        List<string> columns = Engine.Objects.Select(o => o.GetComponent<StoryColumnControl>()).Where(c => c != null).Select(c => c.storyName.m_text).ToList();
        Assert.Equal(new[] { "???", "???", "Bob\nRobertson", "???", "???", "???" }, columns);
        Assert.Equal(1, Entries().Count(e => e == "Story Entry Button"));

        Choose("Story Entry Button");
        // Seventy frames let the entry window fade fully in.
        Engine.Run(70);
        StoryEntryControl entry = Find<StoryEntryControl>();
        Assert.Equal("Bob Robertson", entry.titleDisplay.m_text);
        Assert.StartsWith("\n      [ ENTRY ONE ]\n\nCase Study Subject:  Bob Robertson", entry.storyDisplay.m_text);
        Assert.Equal(1f, entry.myWindow.m_alpha);

        Press(KeyCode.LeftShift);                            // the first key only shows the menu's arrow
        Press(KeyCode.LeftShift);
        Engine.Run(40);
        Assert.Null(Find<StoryEntryControl>());
        Assert.Equal("story", blindMenuControl.menuState);
        // A third press leaves the story window too, back to the main menu.
        Press(KeyCode.LeftShift);
        Engine.Run(40);
        Assert.Null(Find<StoryWindowControl>());
        Assert.Equal("main", blindMenuControl.menuState);
    }

    [Fact]
    public void OptionsLowerTheMusicAndRebindAKeyAndBothOutliveARestart()
    {
        OpenMenu();
        Choose("Options Button");
        Engine.Run(30);
        Choose("Audio Button");
        Engine.Run(5);
        Press(KeyCode.LeftArrow);                            // the first press shows the arrow, on the music slider
        Engine.SetKey(KeyCode.LeftArrow, true);              // a second's nudge: 160 of the 300-wide track
        Engine.Run(30);
        Engine.SetKey(KeyCode.LeftArrow, false);
        Engine.Step();
        // A second of nudging moves 160 of the 300-wide track: 1 - 160/300 = 0.4667, which shows
        // as 47%.
        Assert.Equal("47%", Find<OptionsMenuControl>().musicVolumeSlider.valueDisplay.m_text);
        Press(KeyCode.LeftShift);                            // back to the options' main page saves the volumes
        // The volume is saved with four decimals and no leading zero.
        Assert.Contains("\"Music Volume\":\".4667\"", SaveFile());

        Choose("Controls Button");
        Choose("Movement Button");
        Engine.Step();
        Choose("Primary Button");                            // Move Up's first key: the next key pressed
        Engine.Step();
        Press(KeyCode.I);
        Assert.Equal("I", Find<RebinderControl>().primaryDisplay.m_text);

        // After the restart, both the volume and the binding must come back from disk, not from
        // memory.
        Restart();
        Engine.Start("menu");
        Engine.Run(2);
        Assert.Equal(0.4667f, AudioOptionsControl.musicVolume, 4);
        Assert.Equal("I", cInput.GetText("MoveUp", 1));
        // Move Down keeps its default, so the rebind touched only one action.
        Assert.Equal("S", cInput.GetText("MoveDown", 1));
        cInput.ResetInputs();                                // the bindings outlive the test too: back to the defaults
    }

    [Fact]
    public void CampaignSavedInTheGameOutlivesARestartAndContinuesOnlyOnce()
    {
        OpenMenu();
        Choose("Campaign Button");
        Assert.True(RunUntil(() => Application.loadedLevelName == "game" && GodControl.levelStatus == "elevator arrive" && !GodControl.initializing, 300) >= 0);
        // three floors in, with two bonuses, when the player saves and quits
        LevelControl.cCampaign.floorsCompleted = 3;
        LevelControl.cCampaign.bonuses = 0.5f;
        LevelControl.cCampaign.collectedBonuses.AddRange(new[] { "gluttony", "no damage" });
        LevelControl.cBuilding.currentFloor = 2;
        // The save is written while the game is on, with the floor counts, bonuses and current
        // floor set just above.
        LevelControl.SaveCampaign();

        Restart();
        LevelControl.cCampaign = null;
        // With fresh false the save is kept, and with cCampaign nulled, everything checked below
        // can only have come from it.
        OpenMenu(0f, null, 0, false);
        Choose("Campaign Button");
        Engine.Run(30);
        Choose(Entries().First(e => e != "Back Button"));    // the first row: Continue
        Assert.Equal("game", TransitionControl.transitionAction);
        Assert.Equal(3, LevelControl.cCampaign.floorsCompleted);
        Assert.Equal(new[] { "gluttony", "no damage" }, LevelControl.cCampaign.collectedBonuses);
        Assert.Equal(2, LevelControl.cBuilding.currentFloor);
        Assert.True(PlayerControl.loading);
        // Continuing removes the saved-game key and every SG_ entry from PlayerPrefs.txt, so the
        // same save can be continued only once.
        Assert.False(PlayerPrefs.HasKey("SavedGameExists"));
        Assert.DoesNotContain("SG_", File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt")));
        PlayerControl.loading = false;                       // the next hero to spawn would take the loaded health
    }

    [Fact]
    public void KongregateSignInMakesTheDemoStatScreenSubmitTheScore()
    {
        Engine.Start("congrats");
        KongAPIControl kong = GameObject.Find("Kongregate API").GetComponent<KongAPIControl>();
        kong.OnKongregateAPILoaded("4021|Burglar|secret");   // the page calls back with "id|name|token"
        Assert.True(KongAPIControl.isKongregate);
        Assert.Equal("Burglar", KongAPIControl.username);
        Assert.Equal(4021, kong.userId);
        // A payload with only two fields throws instead of signing in.
        Assert.Throws<IndexOutOfRangeException>(() => kong.OnKongregateAPILoaded("4021|Burglar"));

        // Both flags are static and outlive the test, so the finally block puts them back even if
        // an assert fails.
        AlphaVersionControl.demoVersion = true;
        try
        {
            LevelControl.gameType = "campaign";
            LevelControl.cCampaign = new Campaign(0.1f);
            LevelControl.cCampaign.floorsCompleted = 4;
            string log = Logged(() => { Application.LoadLevel("stats"); Engine.Step(); });
            // Under the demo flag, four floors make the stat screen submit 20 to the page.
            Assert.Contains("Application.ExternalCall: kongregate.stats.submit(Campaign, 20)", log);
        }
        finally { AlphaVersionControl.demoVersion = false; KongAPIControl.isKongregate = false; }
    }

    [Fact]
    public void MenuMusicPlaysAtTheSavedVolumeAndFadesWithTheTransition()
    {
        // The saved music volume is 0.5, and the track must play at that volume once the music has
        // started and the fade-in is done.
        OpenMenu(0f, null, 0, true, 0.5f);
        Assert.True(RunUntil(() => !MusicControl.initializing && TransitionControl.transitionAlpha <= 0f, 120) >= 0);
        Engine.Step();
        AudioSource track = MusicControl.instance.GetComponentsInChildren<AudioSource>().Single();
        Assert.Equal("sneak", track.clip.name);
        Assert.Equal(0.5f, track.volume, 3);

        TransitionControl.transitionAction = "congrats";
        Engine.Run(10);
        // Ten frames into the transition the track is quieter but not yet silent.
        Assert.InRange(track.volume, 0.01f, 0.45f);
    }

    // the developers' cue tool: M adds a cue at the playhead, E exports them; a click (Mouse0) on a cue's mark picks
    // it (the mark rises) and Delete drops that cue
    [Fact]
    public void SubtitleToolAddsACueAtThePlayheadExportsTheCuesAndDeletesAPickedOne()
    {
        Engine.Start("subtitle utility");
        Press(KeyCode.Space);                                // play
        Engine.Run(58);                                      // two seconds in: the first cue shows
        Assert.Contains("cue at 1 s", Engine.GUITexts);
        Press(KeyCode.M);
        SubtitleUtility tool = Find<SubtitleUtility>();
        Subtitle added = tool.subtitles[1];
        // Positions are sample counts at 44100 a second, so two seconds in is 88200, plus up to a
        // tenth of a second for the frame M lands on.
        Assert.InRange(added.position, 44100 * 2, 44100 * 2 + 4410);
        Engine.Step();
        Assert.Contains(added.text, Engine.GUITexts);

        string log = Logged(() => Press(KeyCode.E));
        // The export lists "position,text" pairs joined by "|" in position order. The added cue
        // sits between the 1 s cue (44100) and the 6 s cue (264600 = 6 × 44100).
        Assert.Equal("44100,cue at 1 s|" + added.position + "," + added.text + "|264600,cue at 6 s", log.Trim());

        Subtitle last = tool.subtitles[2];
        // The mark at x = -4 is taken as the 6 s cue's, which is the one Delete is expected to
        // drop.
        Transform mark = Engine.Objects.Select(go => go.transform).Single(t => t.name == "Track Mark(Clone)" && Mathf.Abs(t.position.x + 4f) < 0.01f);
        Vector3 pointer = Camera.main.WorldToScreenPoint(mark.position);
        Engine.SetMouse(pointer.x, pointer.y);
        Press(KeyCode.Mouse0);
        Assert.Equal(0.5f, mark.position.y);
        Press(KeyCode.Delete);
        Assert.DoesNotContain(last, tool.subtitles);
        // Unity's equality makes a destroyed object compare equal to null, so this checks that the
        // mark was destroyed.
        Assert.True(mark == null);
        Engine.SetKey(KeyCode.LeftShift, true);
        // LeftArrow with LeftShift held jumps the playhead back to the start.
        Press(KeyCode.LeftArrow);                            // back to the start: no cue yet
        Assert.Empty(Engine.GUITexts);
    }

    [Fact]
    public void CongratsWaitsForItsFadeThenAKeyLeadsToTheMenusDriftingCampus()
    {
        Save();
        Engine.Start("congrats");
        Press(KeyCode.Space);                                // still fading in: ignored
        Assert.Equal("", TransitionControl.transitionAction);
        Assert.True(RunUntil(() => TransitionControl.transitionAlpha <= 0f, 120) >= 0);
        Press(KeyCode.Space);
        Assert.Equal("menu", TransitionControl.transitionAction);
        Assert.True(RunUntil(() => Application.loadedLevelName == "menu", 120) >= 0);

        Engine.Step();
        // The menu backdrop builds a 17 × 17 grid of campus pieces.
        Assert.Equal(17 * 17, GameObject.Find("Campus Container").transform.childCount);
        Vector3 start = Camera.main.transform.position;
        Engine.Run(90);
        // The camera must drift more than a unit in three seconds while the main menu is up.
        Assert.True((start - Camera.main.transform.position).magnitude > 1f);
        float height = Camera.main.transform.position.y;
        Choose("Options Button");                            // out of the main menu the camera rises
        Engine.Run(90);
        Assert.True(Camera.main.transform.position.y > height + 10f);
    }

    // ---- the rules ----

    // experience needed to leave a level: 1, 4, 10, then ten more a level; 21 is the top (6 in the demo)
    [Theory]
    [InlineData(0.9f, false, 0)]
    [InlineData(1f, false, 1)]
    [InlineData(4f, false, 2)]
    [InlineData(10f, false, 3)]
    [InlineData(189f, false, 20)]
    [InlineData(190f, false, 21)]
    [InlineData(5000f, true, 6)]
    public void ExperienceRaisesTheUnlockLevel(float xp, bool demo, int level)
    {
        // The save and the congrats scene give AddExperience a running scene and a save to write
        // to.
        Save();
        Engine.Start("congrats");
        AlphaVersionControl.demoVersion = demo;
        try { ProgressControl.AddExperience(xp, 0f, 1f); }
        finally { AlphaVersionControl.demoVersion = false; }
        // Worked thresholds: level n from 3 on needs 10 + 10 × (n - 3), so level 20 needs 180 and
        // level 21 needs 190. That means 189 stops at 20. In the demo, 5000 stops at 6.
        Assert.Equal(level, UnlockControl.currentLevel);
        // The stored experience is the full amount even when the demo caps the level.
        Assert.Equal(xp, JSONPlayerPrefs.GetFloat("Experience Points"), 3);
    }

    // each level adds to what came before: items, traps and the hardest campaign on offer
    [Theory]
    [InlineData(0, "freebie", false, 3, 0f)]
    [InlineData(1, "freebie", true, 3, 0f)]
    [InlineData(3, "quickcharge", true, 3, 0.3f)]
    [InlineData(17, "teleport+", false, 9, 0.9f)]
    public void UnlockLevelsOfferItemsTrapsAndCampaignDifficulty(int level, string item, bool itemUnlocked, int traps, float difficulty)
    {
        OpenMenu();
        UnlockControl.currentLevel = level;
        Assert.Equal(itemUnlocked, UnlockControl.IsItemUnlocked(item));
        // The trap list always starts with "guard", and it grows from 3 traps at level 3 to 9 at
        // level 17.
        Assert.Equal(traps, UnlockControl.GetUnlockedTraps().Count);
        Assert.Equal("guard", UnlockControl.GetUnlockedTraps()[0]);
        Assert.Equal(difficulty, UnlockControl.GetCampaignDifficulty(), 3);
    }

    [Fact]
    public void AnOperationIsAnnouncedOnceAndCheatedUnlocksNeverDowngradeEarnedOnes()
    {
        OpenMenu();
        UnlockControl.UnlockOperation("ELITE: Wallless");
        UnlockControl.UnlockOperation("ELITE: Wallless");
        // Unlocking an operation twice announces it only once.
        Assert.Equal(new[] { "ELITE: Wallless" }, AchievementManagerControl.achievementsUnlocked);
        Assert.Contains("Could not find operation: No Such Op", Logged(() => UnlockControl.UnlockOperation("No Such Op")));

        UnlockControl.UnlockAllOperations();
        int wallless = ChallengeControl.allOperations.FindIndex(o => o.title == "ELITE: Wallless");
        for (int i = 0; i < ChallengeControl.allOperations.Count; i++)
        {
            // After UnlockAllOperations, every operation except index 11 is unlocked. Each of
            // those is marked cheated except Wallless, which was earned first.
            Assert.Equal(i != 11, UnlockControl.IsOperationUnlocked(i));
            Assert.Equal(i != 11 && i != wallless, UnlockControl.IsOperationCheated(i));
        }
    }

    // a found story entry goes to one of the first six stories still missing entries; the seventh comes last
    [Theory]
    [InlineData(new[] { 3, 3, 3, 3, 2, 3, 0 }, false, 4, 2)]
    [InlineData(new[] { 3, 3, 3, 3, 3, 3, 1 }, false, 6, 1)]
    [InlineData(new[] { 1, 1, 1, 1, 1, 0, 0 }, true, 5, 0)]
    public void FoundStoriesFillTheFirstSixBeforeRevelations(int[] found, bool demo, int story, int entry)
    {
        Save();
        // The seeded counts are saved, and the total matches their sum, before the window loads
        // its progress from the save.
        for (int i = 0; i < 7; i++) JSONPlayerPrefs.SetInt("Story " + i, found[i]);
        JSONPlayerPrefs.SetInt("Story Unlocks", found.Sum());
        StoryWindowControl stories = new GameObject("stories").AddComponent<StoryWindowControl>();
        stories.LoadStoryProgress();
        AlphaVersionControl.demoVersion = demo;
        try { stories.AddStory(); }
        finally { AlphaVersionControl.demoVersion = false; }
        // Worked rows: with only story 4 short (2 of 3), it gets entry 2. With the first six full,
        // story 6 gets entry 1. In the demo, with 0 and 1 entries, story 5 gets its entry 0.
        Assert.Equal(story, StoryWindowControl.lastStory);
        Assert.Equal(entry, StoryWindowControl.lastEntry);
        // Both the story's count and the total go up by one in the save.
        Assert.Equal(found[story] + 1, JSONPlayerPrefs.GetInt("Story " + story));
        Assert.Equal(found.Sum() + 1, JSONPlayerPrefs.GetInt("Story Unlocks"));
    }

    [Fact]
    public void ErasingProgressWipesExperienceStoriesTutorialsOperationsAndTheCampaignSave()
    {
        // 50 experience is exactly level 7's bar: 10 + 10 × 4.
        Save(50f, "CLASSIC: Normal", 3);
        JSONPlayerPrefs.SetInt("tutorial_player start", 1);
        JSONPlayerPrefs.Save();
        PlayerPrefs.SetInt("SavedGameExists", 1);
        // With fresh false, the tutorial flag and the saved-game key written above are not
        // overwritten.
        OpenMenu(0f, null, -1, false);
        Assert.True(TutorialControl.HasReadTutorial("player start"));
        Choose("Options Button");
        Engine.Run(5);
        Choose("Progress Button");
        Choose("Erase Progress");
        // Choosing erase only asks for confirmation, so the level is still 7 until Yes.
        Assert.Equal(7, UnlockControl.currentLevel);         // not yet: only asked
        Choose("Yes Button");

        Assert.Equal(0, UnlockControl.currentLevel);
        Assert.Equal(0f, ProgressControl.experiencePoints);
        Assert.Equal(0, UnlockControl.storiesFound);
        Assert.False(TutorialControl.HasReadTutorial("player start"));
        Assert.False(PlayerPrefs.HasKey("SavedGameExists"));
        string save = SaveFile();
        // None of these keys may be left anywhere in the saved file.
        foreach (string key in new[] { "CLASSIC: Normal", "Stories Found", "Story 2", "shownStartupBird", "tutorial_" }) Assert.DoesNotContain(key, save);
        Assert.Equal("menu", TransitionControl.transitionAction);
    }

    [Fact]
    public void DefaultControlsRestoreTheKeysAndSensitivityAndNumberKeysCannotBeBound()
    {
        OpenMenu();
        // Sensitivity is set before the options open, so the defaults have something to reset.
        JSONPlayerPrefs.SetFloat("Mouse Sensitivity", 0.5f);
        Choose("Options Button");
        Engine.Run(5);
        Choose("Controls Button");
        Choose("Actions Button");
        Engine.Step();
        Choose("Primary Button");                            // Steal
        Engine.Step();
        Press(KeyCode.Alpha1);                               // forbidden: the scan goes on
        Press(KeyCode.Return);
        // Return becomes Steal's primary key, since the forbidden number key was passed over.
        Assert.Equal("Return", cInput.GetText("Steal", 1));

        Choose("Actions Button");                            // close the group
        Choose("Defaults Button");
        Assert.Equal("Space", cInput.GetText("Steal", 1));
        Assert.True(JSONPlayerPrefs.HasKey("Mouse Sensitivity"));
        // The defaults write a sensitivity of 0 instead of removing the key.
        Assert.Equal(0f, JSONPlayerPrefs.GetFloat("Mouse Sensitivity"));
        CustomVideoSlider sensitivity = Find<OptionsMenuControl>().mouseSensitivitySlider;   // its slider shows it too
        Assert.Equal("0", sensitivity.valueDisplay.m_text);
        Assert.Equal(0f, sensitivity.handle.m_offset.x);
        // cInput's own PlayerPrefs entry is restored as well, not only what cInput reports.
        Assert.Equal("Space", PlayerPrefs.GetString("cInput_Steal_1"));
    }

    // at the top level a key moves past a full bar at once, while its last brick or tick still fills: the buildings
    // and bonuses shown still come to what was earned
    [Theory]
    [InlineData(20)]                                         // the last building brick fills the bar
    [InlineData(19)]                                         // the second bonus tick fills it
    public void BricksSkippedMidFillStillCountTheirValue(int floors)
    {
        // Experience at 190 and level 21 put the bars at the top level, where a key skips each bar
        // even while it is still filling.
        ProgressControl.experiencePoints = 190f;
        UnlockControl.currentLevel = 21;
        LevelControl.gameType = "campaign";
        LevelControl.cCampaign = new Campaign(0.1f);
        LevelControl.cCampaign.floorsCompleted = floors;
        LevelControl.cCampaign.bonuses = 3f;
        LevelControl.cCampaign.collectedBonuses.AddRange(Enumerable.Repeat("gluttony", 12));
        LevelControl.cCampaign.multiplier = 3.5f;
        Engine.Start("stats");
        // Space on every frame, for up to 2000 frames, cuts every fill short.
        for (int f = 0; f < 2000 && TransitionControl.transitionAction == ""; f++) Press(KeyCode.Space);
        // Buildings shown are half the floors (20 floors give 10), and bonuses shown are the 3 set
        // above.
        Assert.Equal(new[] { floors * 0.5f, 3f }, new[] { StatScreenControl.displayBuildings, StatScreenControl.displayBonuses });
    }

    // ---- helpers ----

    // a save as a player this far along would have it, then the menu, ready for keys
    void OpenMenu(float xp = 0f, string operation = null, int story = -1, bool fresh = true, float music = 1f)
    {
        // When fresh is false, whatever save is already in dataPath is used as it stands.
        if (fresh) Save(xp, operation, story, music);
        Engine.Reset(dataPath);
        Engine.Start("menu");
        // Ninety frames give the menu time to load and settle before the first key.
        Engine.Run(90);
    }

    static void Save(float xp = 0f, string operation = null, int story = -1, float music = 1f)
    {
        // The save is written to disk before Engine.Reset, so the game reads it when it starts.
        new GameObject("save").AddComponent<JSONPlayerPrefs>();
        JSONPlayerPrefs.SetInt("shownStartupBird", 1);
        JSONPlayerPrefs.SetFloat("Experience Points", xp);
        JSONPlayerPrefs.SetFloat("Music Volume", music);
        if (operation != null) JSONPlayerPrefs.SetInt("operation_unlocked_" + operation, 1);
        // A story number of -1 writes no story at all. Any other number gives that story one entry
        // and counts it in both totals.
        if (story >= 0)
        {
            JSONPlayerPrefs.SetInt("Story " + story, 1);
            JSONPlayerPrefs.SetInt("Story Unlocks", 1);
            JSONPlayerPrefs.SetInt("Stories Found", 1);
        }
        JSONPlayerPrefs.Save();
    }

    // the program ends and starts again on the same data folder
    void Restart()
    {
        Engine.Reset(dataPath);
        // The statics are reset along with the engine, so nothing carries over except what is on
        // disk.
        FreshStatics();
    }

    string SaveFile() { return File.ReadAllText(Path.Combine(dataPath, "save data.txt")); }

    static List<string> Tips() { return TutorialControl.currentTooltips.Select(t => t.topic).ToList(); }

    // what the game writes to the log while it does this
    static string Logged(Action action)
    {
        // Only Console output is captured, and the old writer is put back in finally even if the
        // action throws.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
