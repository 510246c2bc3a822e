using System;
using System.Text;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LevelBuildTests : Harness
{
    readonly ITestOutputHelper output;
    public LevelBuildTests(ITestOutputHelper output) { this.output = output; }

    [Theory]
    [InlineData("campaign")]
    [InlineData("operation")]
    [InlineData("challenge")]
    [InlineData("custom")]
    public void Explore(string mode)
    {
        AppDomain.CurrentDomain.FirstChanceException += (o, e) => { if (e.Exception is NullReferenceException) { var f = new System.Diagnostics.StackTrace(1, true).GetFrame(0); Console.WriteLine("NRE " + f.GetMethod().DeclaringType + "." + f.GetMethod().Name + ":" + f.GetFileLineNumber()); } };
        Engine.Start("menu");
        Engine.Step();
        output.WriteLine("after step: " + Application.loadedLevelName);
        Application.LoadLevel("menu");
        Engine.Step();
        output.WriteLine("after step: " + Application.loadedLevelName + " myScript " + (LevelControl.myScript != null));
        if (mode == "campaign") { LevelControl.gameType = "campaign"; LevelControl.myScript.MakeCampaign(0.5f); }
        else if (mode == "operation") { ChallengeControl.selectedOperation = ChallengeControl.allOperations[0]; LevelControl.gameType = "operation"; LevelControl.MakeOperation(); }
        else if (mode == "challenge") { ChallengeControl.selectedChallenge = ChallengeControl.allChallenges[0]; LevelControl.gameType = "challenge"; LevelControl.myScript.MakeLevel(ChallengeControl.selectedChallenge.levelWidth, ChallengeControl.selectedChallenge.levelHeight); }
        else
        {
            blindMenuControl.widthValue = 12; blindMenuControl.heightValue = 10;
            blindMenuControl.customMapValue = MapDrawToolControl.RepairMapString("++++--------\n+++=--------\n------||||--\n------|-----\n------|-----\n------|-----\n------------\n------------\n------------\n------------");
            Assert.True(MapDrawToolControl.VerifyMap());
            ChallengeControl.MakeCustomChallenge();
            ChallengeControl.selectedChallenge.levelWidth = 12; ChallengeControl.selectedChallenge.levelHeight = 10;
            ChallengeControl.selectedChallenge.map = blindMenuControl.customMapValue;
            ChallengeControl.selectedChallenge.enemyString = "ssl"; ChallengeControl.selectedChallenge.itemString = "rr";
            LevelControl.gameType = "single";
            LevelControl.myScript.MakeLevel(12, 10);
        }
        Application.LoadLevel("game");
        int f = 0;
        Engine.Step();
        for (; f < 400 && GodControl.initializing; f++) Engine.Step();
        output.WriteLine("frames " + f + " scene " + Application.loadedLevelName + " init " + GodControl.initializing);
        var map = GodControl.map;
        if (map == null) return;
        for (int y = map.GetLength(1) - 1; y >= 0; y--)
        {
            var sb = new StringBuilder();
            for (int x = 0; x < map.GetLength(0); x++) { string t = map[x, y] ?? "?"; sb.Append(t == "outside" ? ' ' : t == "air" ? '.' : t == "permawall" ? '#' : t[0]); }
            output.WriteLine(sb.ToString());
        }
    }
}
public class LevelProbe : Harness
{
    [Fact]
    public void Probe()
    {
        Engine.Start("menu");
        var o = typeof(VideoOptionsControl).GetField("options", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null) as System.Collections.Generic.List<VideoOption>;
        Console.WriteLine("options " + (o == null ? "null" : string.Join(",", o.ConvertAll(x => x.name))));
        var f = typeof(VideoOptionsControl).GetField("presets", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        Console.WriteLine("presets " + (f.GetValue(null) == null ? "null" : "ok") + " wallpaper " + (WallpaperControl.wallpaperColors == null ? "null" : "ok") + " seeds " + (LevelControl.levelSeeds == null ? "null" : "ok"));
    }
}
