using System;
using UnityEngine;
using Xunit;

// The ending floors of building 7 and the boss fight on its middle floor, reached as a player does: a
// campaign saved there, continued from the menu.
public class EndingTests : PlayHarness
{
    // on the last floor the lone sentry sees the hero step out; ten seconds of being watched win the campaign
    // and fade to the "ending", whose walk, paused and let go on with Esc, then skipped from its pause screen, ends on
    // the stat screen.
    [Fact]
    public void TenSecondsUnderTheLastSentrysEyeWinTheCampaignAndTheEndingLeadsToTheStats()
    {
        ContinueBuilding7(2);
        Spawn();
        GuardControl guard = Find<GuardControl>();
        Assert.True(RunUntil(() => guard.hasSpottedPlayer, 60) >= 0);
        int watched = RunUntil(() => TransitionControl.transitionAction == "ending", 400);
        Assert.InRange(watched, 270, 330);
        Assert.True(LevelControl.cCampaign.victory);
        Assert.True(RunUntil(() => Application.loadedLevelName == "ending", 400) >= 0);

        Engine.Run(30);
        Press(KeyCode.Escape);
        Assert.True(EndingCutsceneControl.paused);
        Assert.Equal(0f, Time.timeScale);
        Press(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Press(KeyCode.Escape);
        EndingCutsceneControl ending = Find<EndingCutsceneControl>();
        ending.skipButton.m_buttonClickDelegate(ending.skipButton);
        Assert.True(RunUntil(() => Application.loadedLevelName == "stats", 4000) >= 0);
    }
}
