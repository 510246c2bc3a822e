using System;
using UnityEngine;
using Xunit;

// J20: the boss fight on the middle ending floor, reached as in EndingTests: a campaign saved there (by a player who
// has read the first tips and holds one gadget slot), continued from the menu.
public class BossTests : PlayHarness
{
    // after the intro the boss drives after the hero, its vacuum reaching for him; the stun box it drops, taken
    // and set down (Mouse0) under the nozzle, is swallowed: the vacuum fight ends and the mower stage calls up lasers.
    [Fact]
    public void TheVacuumSwallowsAStunTrapAndTheMowerStageBegins()
    {
        ContinueBuilding7(1, 1);
        Spawn();
        Transform boss = Find<BossControl>().transform;
        Vector3 start = boss.position;

        // keeping away from the boss (to the corner farthest from it) until the box is down
        for (int t = 0; t < 100 && Tiles((x, y) => GodControl.map[x, y] == "gadget").Count == 0; t++)
        {
            Vector3 b = boss.position;
            if ((b - Hero.position).magnitude < 7f)
                WalkTo(b.x < GodControl.levelWidth / 2f ? GodControl.levelWidth - 1.5f : 1.5f, b.z < GodControl.levelHeight / 2f ? GodControl.levelHeight - 1.5f : 1.5f, 0.5f, 15);
            else Engine.Run(15);
        }
        Assert.NotEqual(start, boss.position);
        Assert.False(PlayerControl.dead);
        Vector2 box = Tiles((x, y) => GodControl.map[x, y] == "gadget")[0];
        WalkTo(box.x + 0.5f, box.y + 0.5f);
        Press(KeyCode.Space);
        Assert.Equal("stun", PlayerControl.inventory[0].type);
        Assert.True(RunUntil(() => PlayerControl.inventory[0].charge >= 100f, 100) >= 0);

        for (int i = 0; i < 60 && !BossControl.usingVacuum; i++) WalkTo(boss.position.x, boss.position.z, 2f, 5);
        Assert.Equal(0, BossControl.currentStage);
        Press(KeyCode.Mouse0);
        Assert.True(RunUntil(() => BossControl.currentStage == 1, 60) >= 0);
        Assert.Empty(GodControl.traps);
        Assert.True(RunUntil(() => BossControl.currentLasers > 0, 30) >= 0);
        Assert.False(PlayerControl.dead);
    }
}
