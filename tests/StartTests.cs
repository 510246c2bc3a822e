using System.IO;
using UnityEngine;
using Xunit;

// The splash screen and the transitions, from the program's start
public class StartTests : Harness
{
    [Fact]
    public void SplashNamesTheStudioRushesOnAKeyAndNeverRepeatsTheIntro()
    {
        Engine.Start("splash screen");
        Engine.Step();
        SplashScreenControl splash = Find<SplashScreenControl>();
        int intro = JSONPlayerPrefs.GetInt("last_intro_type");
        int prefix = JSONPlayerPrefs.GetInt("Last Prefix");
        Assert.Equal(splash.prefixes[prefix] + "  " + splash.suffixes[JSONPlayerPrefs.GetInt("Last Suffix")] + "  game", splash.studioDisplay.m_text);

        Engine.SetKey(KeyCode.Space, true);
        Engine.Step();
        Engine.SetKey(KeyCode.Space, false);
        int frames = RunUntil(() => Application.loadedLevelName == "game", 200);
        Assert.InRange(frames, 1, 60);
        Assert.True(SplashScreenControl.performingPreload);
        // the preload floor saves the file on its way to the menu
        Assert.True(RunUntil(() => Application.loadedLevelName == "menu", 400) >= 0);
        Assert.Contains("last_intro_type", File.ReadAllText(Path.Combine(dataPath, "save data.txt")));

        // a second start reads the saved choices and picks another intro type and prefix
        Engine.Reset(dataPath);
        SceneComposer.Install();
        Engine.Start("splash screen");
        Engine.Step();
        Assert.NotEqual(intro, JSONPlayerPrefs.GetInt("last_intro_type"));
        Assert.NotEqual(prefix, JSONPlayerPrefs.GetInt("Last Prefix"));
    }

    [Fact]
    public void TransitionFadesOutLoadsTheSceneSavesAndQuits()
    {
        Engine.Start("congrats");
        Assert.Equal(1f, TransitionControl.transitionAlpha);
        Assert.True(RunUntil(() => TransitionControl.transitionAlpha <= 0f, 120) >= 0);
        Assert.NotNull(TransitionControl.currentProtip);

        // a fade-out showing a tip (as on the way to a floor) wraps it at seven words, one space apart; the ending
        // level 3 the campaign's last floor leaves behind does not slow a fade-out elsewhere
        JSONPlayerPrefs.SetInt("probe", 7);
        TransitionControl.currentProtip = TransitionControl.allProtips.Find(p => p.name == "Superbomb");
        TransitionControl.loadingText = "loading";
        GodControl.endingLevel = 3;
        TransitionControl.transitionAction = "menu";
        Engine.Run(10);
        Assert.InRange(TransitionControl.transitionAlpha, 0.1f, 0.9f);
        Assert.Contains("Sensor Bombs enter Super Mode when struck ", Engine.GUITexts);
        Assert.Contains("by a Laser... ", Engine.GUITexts);
        Assert.True(RunUntil(() => Application.loadedLevelName != "congrats", 60) >= 0);
        Assert.Contains("probe", File.ReadAllText(Path.Combine(dataPath, "save data.txt")));

        // the first menu hands over to the narrator; from there, quit
        Assert.True(RunUntil(() => Application.loadedLevelName == "little bird" && TransitionControl.transitionAlpha <= 0f, 120) >= 0);
        TransitionControl.transitionAction = "quit";
        Assert.True(RunUntil(() => Engine.QuitRequested, 120) >= 0);
    }
}
