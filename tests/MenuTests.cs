using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The little bird, the main menu and its keyboard, campaign, challenges, operations, the custom level with its
// pickers, map tool and import/export, and the old debug menu; then the rules they rest on.
public class MenuTests : Harness
{
    // a custom level as the export writes it: 16 fields split by backticks, the map last
    const string Vault = "12`6`0`0.30`-1`150`3`0.50`1`0`0`2`The Vault`sl`sSr`||||||||||||\n|=---------|\n|----||----|\n|----||----|\n|----------|\n||||||||||||";

    // ---- the jobs ----

    [Fact]
    public void FirstRunMeetsTheLittleBirdOnceAndKeysLeadBackToTheMenu()
    {
        Engine.Start("menu");
        Assert.True(RunUntil(() => Application.loadedLevelName == "little bird", 10) > 0);
        Engine.Step();
        Assert.StartsWith("\"Oh, hello there.", Find<LittleBirdControl>().birdText.m_text);

        for (int i = 0; i < 12 && Application.loadedLevelName == "little bird"; i++) { Press(KeyCode.Space); Run(50); }
        Assert.Equal("menu", Application.loadedLevelName);
        Run(5);
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Equal(1, JSONPlayerPrefs.GetInt("shownStartupBird"));
    }

    [Fact]
    public void MainMenuShowsWhatTheSaveUnlockedAndQuitEndsTheProgram()
    {
        OpenMenu(190f, "CLASSIC: Normal");
        Assert.Equal(new[] { "Campaign Button", "Operations Button", "Challenges Button", "Custom Button", "Options Button", "Credits Button", "Quit Button" }, Entries());
        Assert.Equal("Not the Robots", blindMenuControl.myScript.titleBar.m_text);

        Press(KeyCode.UpArrow);              // the list wraps from the top to Quit
        Press(KeyCode.Return);
        Assert.Equal("quit", TransitionControl.transitionAction);
        Assert.True(RunUntil(() => Engine.QuitRequested, 200) > 0);
    }

    [Fact]
    public void SecretCodeRenamesTheGameOnTheMainPageAndWakesTheBirdInTheCredits()
    {
        OpenMenu(10f);
        Konami();
        Assert.Equal("Roboburglary", blindMenuControl.myScript.titleBar.m_text);

        Choose("Credits Button");
        Run(60);
        Konami();
        Assert.True(RunUntil(() => Application.loadedLevelName == "little bird", 200) > 0);
        Engine.Step();
        Assert.Equal("secrets", LittleBirdControl.@event);
        Assert.Equal("\"...\"\n|", Find<LittleBirdControl>().birdText.m_text);
    }

    [Fact]
    public void CampaignOffersTheSavedBuildingAndStartingOverWipesIt()
    {
        PlayerPrefs.SetInt("SavedGameExists", 1);
        PlayerPrefs.SetInt("SG_buildingsCompleted", 2);
        PlayerPrefs.SetInt("SG_currentFloor", 1);
        OpenMenu(10f);
        Press(KeyCode.Return);
        Run(30);
        Assert.Contains("Continue from\nBuilding 3, Floor 2...", Texts());

        Press(KeyCode.DownArrow);            // from CONTINUE down to GO, under "Start over..."
        Press(KeyCode.Return);
        Assert.False(PlayerPrefs.HasKey("SavedGameExists"));
        Assert.False(PlayerPrefs.HasKey("SG_buildingsCompleted"));
        Assert.Equal(0, LevelControl.cCampaign.buildingsCompleted);
        Assert.True(PlayedFloor("campaign"));
    }

    [Fact]
    public void ArrowKeysAndReturnStartTheFirstChallenge()
    {
        OpenMenu(10f);
        Assert.Equal(new[] { "Campaign Button", "Challenges Button", "Options Button", "Credits Button", "Quit Button" }, Entries());
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Run(30);
        Press(KeyCode.Return);               // the first row opens its popup
        Run(30);
        Assert.Equal("Young Lava", ChallengeControl.selectedChallenge.title);
        Press(KeyCode.Return);               // and its play button
        Assert.True(PlayedFloor("challenge"));
        Assert.Equal(ChallengeControl.selectedChallenge.levelWidth, GodControl.map.GetLength(0));
    }

    [Fact]
    public void ArrowKeysAndReturnStartAnUnlockedOperation()
    {
        OpenMenu(0f, "CLASSIC: Normal");
        Assert.Equal(new[] { "Campaign Button", "Operations Button", "Options Button", "Quit Button" }, Entries());
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Run(30);
        Assert.Equal("1. CLASSIC: Normal", Rows()[0]);
        Assert.Equal("2.  ???", Rows()[1]);
        Press(KeyCode.Return);
        Run(30);
        Press(KeyCode.Return);
        Assert.Equal(1.2f, LevelControl.cCampaign.multiplier);
        Assert.True(PlayedFloor("operation"));
        Assert.Equal(0, ChallengeControl.selectedOperation.cLevelIndex);
    }

    // the title box clicked and typed into ("<" is Backspace); left empty, the level gets a made-up title
    [Theory]
    [InlineData("", null)]
    [InlineData("Vault 22<", "Vault 2")]
    public void CustomLevelStartsUnderTheTypedTitleOrAMadeUpOne(string typed, string title)
    {
        OpenMenu(190f);
        Choose("Custom Button");
        Run(30);
        blindGUITextField.focused = blindMenuControl.myScript.titleBox;   // a click on it, as the host gives it
        foreach (char c in typed)
        {
            // capitals with the right Shift: the left one is the menu's Crouch (back)
            if (char.IsUpper(c)) Engine.SetKey(KeyCode.RightShift, true);
            Press(c == '<' ? KeyCode.Backspace : c == ' ' ? KeyCode.Space : char.IsDigit(c) ? KeyCode.Alpha0 + (c - '0') : KeyCode.A + (char.ToLower(c) - 'a'));
            Engine.SetKey(KeyCode.RightShift, false);
        }
        Assert.Equal(title ?? "", blindMenuControl.myScript.titleBox.m_text);
        Go();
        if (title != null) Assert.Equal(title, ChallengeControl.selectedChallenge.title);
        else
        {
            string[] words = ChallengeControl.selectedChallenge.title.Split(' ');
            Assert.Contains(words[0], new[] { "The", "A", "Undeniably", "My" });    // "A Sorta" takes two words
            Assert.Contains(words[words.Length - 1], new[] { "Level", "Floor", "Creation", "Attempt", "Thing", "Masterpiece" });
        }
        Assert.Equal("sequence", ChallengeControl.selectedChallenge.objective);
        Assert.True(PlayedFloor("single"));
        Assert.Equal(16, GodControl.map.GetLength(0));
    }

    [Fact]
    public void PickersCountEnemiesAndItemsIntoTheLevelStrings()
    {
        OpenMenu(190f);
        Choose("Custom Button");
        Run(30);
        Press(KeyCode.Return);               // "SELECT ENEMIES" is the first entry
        Run(40);
        Press(KeyCode.RightArrow);           // from the Sentries' minus to their plus
        Press(KeyCode.Return);
        Press(KeyCode.DownArrow);            // the Lasers' plus
        Press(KeyCode.Return);
        Press(KeyCode.Escape);               // back closes the picker
        Run(60);
        Assert.Equal("sssll", blindMenuControl.customEnemyValue);
        Assert.Equal("SELECT ENEMIES (5)", blindMenuControl.myScript.enemySelectText.m_text);

        Choose("Items Entry Button");
        Run(40);
        Press(KeyCode.RightArrow);           // the first item's plus, pressed past its cap of 5
        for (int i = 0; i < 7; i++) Press(KeyCode.Return);
        Press(KeyCode.Escape);
        Run(60);
        Assert.Equal("iiiiirr", blindMenuControl.customItemValue);
    }

    [Fact]
    public void MapToolPaintsWithTheMouseScrollsAndHandsTheMapBackOnClose()
    {
        OpenMenu(190f);
        Choose("Custom Button");
        Run(30);
        Import(Vault);
        Choose("Draw Map Button");
        Run(40);
        MapDrawToolControl tool = Find<MapDrawToolControl>();
        tool.typeSelectorButtons[1].Press();  // wall
        // the 12x6 grid spans x 237..1043, y 288..691 of the 1280x720 screen: tile (5, 4), dragged on to (6, 4)
        Engine.SetMouse(606f, 590f);
        Engine.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        Engine.SetMouse(674f, 590f);
        Engine.Step();
        Engine.SetKey(KeyCode.Mouse0, false);
        tool.scrollButtons[3].Press();       // right: the last column comes round to the first
        Press(KeyCode.Escape);               // the first key after the mouse only shows the arrow
        Press(KeyCode.Escape);
        Run(60);
        Assert.Null(Find<MapDrawToolControl>());
        Assert.Equal("||||||||||||\n||=---------\n||----||----\n||----||----\n||----||----\n||||||||||||", blindMenuControl.customMapValue);
    }

    [Fact]
    public void ImportedLevelStartsAndABadStringShowsTheError()
    {
        OpenMenu(190f);
        Choose("Custom Button");
        Run(30);
        ImportExportToolControl tool = OpenIO();
        Paste("16`16`1`x`-1`100`2`0.75`0`0`0`0`Nope`s`r`");
        tool.importButton.Press();
        Run(2);
        Assert.Contains("Error - bad data!  Please copy/paste again", Engine.GUITexts);
        Assert.Equal(16, blindMenuControl.widthValue);
        Press(KeyCode.Escape);
        Run(60);

        // a code reads and writes the same where the decimal mark is a comma
        CultureInfo machine = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Import(Vault);
            Assert.Equal("The Vault", blindMenuControl.myScript.titleBox.m_text);
            Assert.Contains("150%", Texts());
            Assert.Contains("Custom", Texts());  // a drawn map stands for the walls
            OpenIO().exportButton.Press();
            Run(2);
            Assert.Contains(Vault, Engine.GUITexts);
        }
        finally { CultureInfo.CurrentCulture = machine; }
        Press(KeyCode.Escape);
        Run(40);
        Go();
        Assert.True(PlayedFloor("single"));
        Assert.Equal("The Vault", ChallengeControl.selectedChallenge.title);
        Assert.Equal(new[] { 12, 6 }, new[] { GodControl.map.GetLength(0), GodControl.map.GetLength(1) });
    }

    // the old debug menu, its own scene: each mode's buttons (Tab first for the manual sliders) build its first floor at
    // the width the sliders hold, or go on with the campaign the game saved; a lost automatic single floor is shuffled
    // into another, a won tutorial floor leads to the next with its hint, a two-floor building's last floor back to the menu
    [Theory]
    [InlineData("Tutorial", null, "tutorial")]
    [InlineData("Single Level", "START", "single")]
    [InlineData("Single Level", "Tab", "single")]
    [InlineData("Single Building", "START", "building")]
    [InlineData("Campaign", "NEW GAME", "campaign")]
    [InlineData("Campaign", "CONTINUE", "campaign")]
    public void DebugMenuStartsEachModeAndWonFloorsLeadOn(string choice, string start, string mode)
    {
        MenuControl.widthValue = 14;
        MenuControl.floorsValue = 2;
        if (start == "CONTINUE")                     // saved on building 3, floor 2
        {
            PlayerPrefs.SetInt("SavedGameExists", 1);
            PlayerPrefs.SetInt("SG_buildingsCompleted", 2);
            PlayerPrefs.SetInt("SG_currentFloor", 1);
            PlayerPrefs.SetFloat("SG_health", 1f);
        }
        Engine.Start("debug menu");
        Run(60);
        Click(choice);
        if (start == "Tab")
        {
            Press(KeyCode.Tab);
            start = "START";
        }
        if (start != null) Click(start);
        if (start == "CONTINUE") Assert.Contains("Building 3, Floor 2", Engine.GUITexts);
        Assert.True(PlayedFloor(mode));
        if (start == "CONTINUE") Assert.Equal(new[] { 2, 1 }, new[] { LevelControl.cCampaign.buildingsCompleted, LevelControl.cBuilding.currentFloor });
        if (mode != "campaign") Assert.Equal(mode == "tutorial" ? 12 : 14, GodControl.map.GetLength(0));
        if (mode == "single") Assert.Equal(MenuControl.singleMode == "auto", LevelControl.cLevel.autoDifficulty);
        if (mode == "single" && MenuControl.singleMode == "auto")
        {
            GodControl.levelStatus = "defeat";       // a lost automatic floor is remade from the challenge's letters
            Assert.True(RunUntil(() => GodControl.initializing, 300) > 90);
            Assert.True(PlayedFloor(mode));
            Assert.Equal(14, GodControl.map.GetLength(0));
            Assert.Equal(LevelControl.cLevel.spawnEnemies, ChallengeControl.selectedChallenge.enemies.Count(e => e != null));
        }
        if (mode != "tutorial" && mode != "building") return;

        GodControl.levelStatus = "victory";          // as Steal at the start flag wins
        Assert.True(RunUntil(() => GodControl.initializing, 300) > 90);
        Assert.True(PlayedFloor(mode));
        Assert.Equal(1, LevelControl.cBuilding.currentFloor);
        if (mode == "tutorial")
        {
            Assert.Contains(Engine.GUITexts, t => t.StartsWith("This room has a patrolling guard"));
            return;
        }
        GodControl.levelStatus = "victory";
        Assert.True(RunUntil(() => Application.loadedLevelName == "menu", 300) > 90);
    }

    // ---- the rules ----

    // unlock levels come from the experience in the save: challenge sets at levels 2, 6, 10, 15 and 20, custom only at
    // 21; a locked row opens a popup with nothing to play
    [Theory]
    [InlineData(0f, 0)]
    [InlineData(10f, 4)]
    [InlineData(189f, 20)]
    public void ExperienceUnlocksChallengeSets(float xp, int challenges)
    {
        OpenMenu(xp);
        Assert.Equal(challenges > 0, Entries().Contains("Challenges Button"));
        Assert.DoesNotContain("Custom Button", Entries());
        if (challenges == 0) return;
        Choose("Challenges Button");
        Run(30);
        List<string> rows = Rows();
        Assert.Equal(20, rows.Count);
        Assert.Equal(challenges, rows.Count(r => !r.EndsWith("???")));
        if (challenges == 20) return;
        Choose("Challenge List Button", challenges);
        Run(5);
        Assert.DoesNotContain("Play Challenge Button", Entries());
    }

    // the secret code on the challenge list turns it to the B-sides: a B-side plays with its own enemies and density
    // and its base's goal
    [Fact]
    public void SecretCodeTurnsTheChallengesToBSidesThatKeepTheirBasesGoal()
    {
        OpenMenu(190f);
        Choose("Challenges Button");
        Run(30);
        Konami();
        Assert.Contains("Challenges:  The B-Sides", Texts());
        Choose("Challenge List Button", 8);
        Run(5);
        Choose("Play Challenge Button");
        Assert.True(PlayedFloor("challenge"));
        Assert.Same(ChallengeControl.allChallenges[8].altVersion, ChallengeControl.selectedChallenge);
        Assert.Equal(0.9f, Find<GodControl>().burglaryGoal);
    }

    // with no difficulty unlocked the campaign starts at once; later the slider goes as far as the unlocks allow, and
    // the chosen difficulty sets the start and the score multiplier
    [Theory]
    [InlineData(0f, 0.1f, 1f)]
    [InlineData(10f, 0.475f, 1.6f)]
    [InlineData(190f, 1f, 3f)]
    public void CampaignDifficultyIsCappedByTheUnlocks(float xp, float start, float multiplier)
    {
        OpenMenu(xp);
        Press(KeyCode.Return);
        if (xp > 0f)
        {
            Run(40);
            Press(KeyCode.UpArrow);          // from GO to the difficulty slider
            Engine.SetKey(KeyCode.RightArrow, true);
            Run(90);
            Engine.SetKey(KeyCode.RightArrow, false);
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
        }
        Assert.Equal("game", TransitionControl.transitionAction);
        Assert.Equal(start, LevelControl.cCampaign.startingDifficulty, 3);
        Assert.Equal(multiplier, LevelControl.cCampaign.multiplier, 3);
    }

    // all fifteen operations unlocked (the cheat skips the bomber bot, so it is earned here) add a prize row that leads
    // to the congratulations
    [Fact]
    public void AllFifteenOperationsAddAPrizeRowThatLeadsToTheCongratulations()
    {
        OpenMenu(0f, "CLASSIC: Normal");
        UnlockControl.UnlockAllOperations();
        UnlockControl.UnlockOperation("ODDITY: Mashy Smashy Bomber Bot");
        Choose("Operations Button");
        Run(30);
        Assert.Equal("A Prize", Rows()[15]);
        Choose("Challenge List Button", 15);
        Assert.Equal("congrats", TransitionControl.transitionAction);
    }

    // an import is all or nothing: 16 fields, whole numbers, decimals and 0/1 flags where the export writes them
    [Theory]
    [InlineData("12`6`0`0.30`-1`150`3`0.50`1`0`0`2`T`s`r")]            // 15 fields
    [InlineData("12.5`6`0`0.30`-1`150`3`0.50`1`0`0`2`T`s`r`")]         // width not whole
    [InlineData("12`6`0`lots`-1`150`3`0.50`1`0`0`2`T`s`r`")]           // furniture not a number
    [InlineData("12`6`0`0.30`-1`150`3`0.50`1`yes`0`2`T`s`r`")]         // a flag not 0 or 1
    [InlineData("12`6`0`0.30`-1`150`3`0.50`1`0`0``T`s`r`")]            // health packs empty
    public void ImportRejectsABadFieldAndChangesNothing(string data)
    {
        OpenMenu(190f);
        Choose("Custom Button");
        Run(30);
        Assert.False(OpenIO().Import(data));
        Assert.Equal(new[] { 16, 16, 1, 100, 0 }, new[] { blindMenuControl.widthValue, blindMenuControl.heightValue,
            blindMenuControl.objectiveValue, blindMenuControl.healthValue, blindMenuControl.healthPacksValue });
        Assert.Equal("", blindMenuControl.myScript.titleBox.m_text);
    }

    // a map needs somewhere to stand (open '-' or start '='), all of it reachable; no map at all is fine (an error
    // already shown stays as it was)
    [Theory]
    [InlineData("", true, MapError.NoOpenTiles)]
    [InlineData("||||", false, MapError.NoOpenTiles)]
    [InlineData("|=--", true, MapError.NoOpenTiles)]
    [InlineData("|-|-", false, MapError.DisconnectedTiles)]
    public void MapVerificationNeedsAReachableOpenTile(string rows, bool ok, MapError error)
    {
        MapDrawToolControl.latestError = MapError.NoOpenTiles;
        // the rows cover a 4-wide strip; the rest of the 16x16 map is wall
        string map = rows == "" ? "" : string.Join("\n", Enumerable.Range(0, 16).Select(y => (y < 4 ? rows : "||||") + new string('|', 12)));
        blindMenuControl.widthValue = 16;
        blindMenuControl.heightValue = 16;
        blindMenuControl.customMapValue = map == "" ? "" : MapDrawToolControl.RepairMapString(map);   // as GO does
        Assert.Equal(ok, MapDrawToolControl.VerifyMap());
        Assert.Equal(error, MapDrawToolControl.latestError);
    }

    // GO with a map that fails the check opens the map tool instead of the level, and the tool keeps it until it is mended
    [Fact]
    public void CustomLevelWithUnreachableTilesOpensTheMapToolInstead()
    {
        OpenMenu(190f);
        Choose("Custom Button");
        Run(30);
        Import(Vault.Replace("|----------|", "|---------|-"));   // a lone open tile walled off in a corner
        Go();
        Run(2);
        Assert.Equal("", TransitionControl.transitionAction);
        Assert.NotNull(Find<MapDrawToolControl>());
        Assert.Contains("MAP ERROR:\nUnreachable\ntiles found!", Engine.GUITexts);
        Press(KeyCode.Escape);               // and will not close on a bad map
        Run(60);
        Assert.NotNull(Find<MapDrawToolControl>());
    }

    // ---- helpers ----

    // a save as a player this far along would have it (the keys the game reads), then the menu, ready for keys
    void OpenMenu(float xp, params string[] operations)
    {
        FreshStatics();
        new GameObject("save").AddComponent<JSONPlayerPrefs>();
        JSONPlayerPrefs.SetInt("shownStartupBird", 1);
        JSONPlayerPrefs.SetFloat("Experience Points", xp);
        foreach (string op in operations) JSONPlayerPrefs.SetInt("operation_unlocked_" + op, 1);
        JSONPlayerPrefs.Save();
        Engine.Reset(dataPath);
        Engine.Start("menu");
        Run(90);
        Press(KeyCode.LeftArrow);            // the first key only shows the menu's arrow
    }

    static void Run(int frames) { Engine.Run(frames); }

    // a mouse click on the immediate-mode GUI button with this caption
    static void Click(string caption)
    {
        Engine.ClickGUI(caption);
        Engine.Step();
    }

    static void Konami()
    {
        foreach (KeyCode k in new[] { KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.LeftArrow,
            KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftShift, KeyCode.Space, KeyCode.Escape })
            Press(k);
        Engine.Step();
    }

    // the custom level's GO
    static void Go() { Choose("Custom Button Sub Item(Clone)"); }

    static List<string> Texts() { return blindGUIText.Visible().Select(t => t.m_text).ToList(); }

    // the rows of the challenge or operation list
    static List<string> Rows() { return blindMenuControl.buttonTexts.Where(t => t != null).Select(t => t.m_text).ToList(); }

    // the custom level's import/export window, faded in far enough to show its text box
    static ImportExportToolControl OpenIO()
    {
        Choose("I/O Button");
        Run(40);
        return Find<ImportExportToolControl>();
    }

    // Ctrl+V into the text box
    static void Paste(string text)
    {
        Engine.Clipboard = text;
        Engine.SetKey(KeyCode.LeftControl, true);
        Press(KeyCode.V);
        Engine.SetKey(KeyCode.LeftControl, false);
        Engine.Step();
    }

    // a custom level string pasted and imported, the window closed again
    static void Import(string data)
    {
        ImportExportToolControl tool = OpenIO();
        Paste(data);
        tool.importButton.Press();
        Press(KeyCode.Escape);
        Run(60);
    }

    // the game scene loaded in that mode, its floor built
    static bool PlayedFloor(string mode)
    {
        if (RunUntil(() => Application.loadedLevelName == "game", 200) < 0) return false;
        Engine.Step();
        RunUntil(() => !GodControl.initializing, 400);
        return LevelControl.gameType == mode && !GodControl.initializing && GodControl.map != null;
    }
}
