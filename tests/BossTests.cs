using System;
using UnityEngine;
using Xunit;

// J20: the boss fight on the middle ending floor, reached as in EndingTests: a campaign saved there (by a player who
// has read the first tips and holds one gadget slot), continued from the menu.
public class BossTests : PlayHarness
{
    // after the intro the boss drives after the hero, its vacuum reaching for him; the stun box it drops, taken
    // and set down (Mouse0) under the nozzle, is swallowed: the vacuum fight ends and the mower stage calls up lasers.
    // Then a box of blocks: set down (Mouse0) where the hero stands as the mower charges at him, he stepping aside,
    // it breaks the mower (the oven stage); and a stun set down beside the oven goes off under the first sentry or
    // thief that comes for the hero there (the oven blows open). All along he steps out of the spotlights it calls up.
    [Fact]
    public void TheVacuumSwallowsAStunTheMowerBreaksOnABlockAndTheOvenBlowsOpen()
    {
        ContinueBuilding7(1, 1);
        Spawn();
        Transform boss = Find<BossControl>().transform;
        Vector3 start = boss.position;

        TakeBox(() => boss.position, 7f);
        Assert.NotEqual(start, boss.position);
        Assert.False(PlayerControl.dead);
        Assert.Equal("stun", PlayerControl.inventory[0].type);
        for (int i = 0; i < 60 && !BossControl.usingVacuum; i++) { Dodge(); WalkTo(boss.position.x, boss.position.z, 2f, 5); }
        Assert.Equal(0, BossControl.currentStage);
        Press(KeyCode.Mouse0);
        Assert.True(RunUntil(() => BossControl.currentStage == 1, 60) >= 0);
        Assert.Empty(GodControl.traps);
        Assert.True(RunUntil(() => BossControl.currentLasers > 0, 30) >= 0);
        Assert.False(PlayerControl.dead);

        Discard();
        TakeBox(() => boss.position, 0f);
        Assert.Equal("blocks", PlayerControl.inventory[0].type);
        for (int k = 0; k < 10 && BossControl.currentStage == 1; k++)
        {
            // the charge: the boss leaps ahead several times its driving pace
            Vector3 was = boss.position;
            RunUntil(() => { bool charging = (boss.position - was).magnitude > 0.2f; if (!charging) Dodge(); was = boss.position; return charging; }, 600);
            if ((boss.position - Hero.position).magnitude > 5f)
            {
                Press(KeyCode.Mouse0);
                Vector3 d = (Hero.position - boss.position).normalized;
                WalkTo(Hero.position.x + d.z * 1.5f, Hero.position.z - d.x * 1.5f, 0.3f, 30);
            }
            Wait(60);
        }
        Assert.Equal(2, BossControl.currentStage);

        Discard();
        TakeBox(() => Nearest() != null ? Nearest().position : Vector3.one * 1000f, 5f);
        Assert.Equal("stun", PlayerControl.inventory[0].type);
        Vector3 side = Hero.position - boss.position;
        side = Mathf.Abs(side.x) > Mathf.Abs(side.z) ? new Vector3(Mathf.Sign(side.x), 0, 0) : new Vector3(0, 0, Mathf.Sign(side.z));
        Vector3 trap = boss.position + side * 1.3f;
        WalkTo(trap.x, trap.z, 0.2f);
        Press(KeyCode.Mouse0);
        // the hero keeps the stun between himself and whoever comes nearest
        for (int k = 0; k < 200 && BossControl.currentStage == 2 && !PlayerControl.dead; k++)
        {
            Transform near = Nearest();
            Vector3 away = near != null ? (trap - near.position).normalized * 1.5f : Vector3.zero;
            if (near == null) Wait(5);
            else { Dodge(); WalkTo(trap.x + away.x, trap.z + away.z, 0.3f, 5); }
        }
        Assert.Equal(3, BossControl.currentStage);
        Assert.NotNull(Find<OvenExplosionControl>());
        Assert.False(PlayerControl.dead);
    }

    // keeps to the corner away from the threat while it is near, until the boss drops a box; takes it, charged
    static void TakeBox(Func<Vector3> threat, float near)
    {
        for (int t = 0; t < 200 && Tiles((x, y) => GodControl.map[x, y] == "gadget").Count == 0; t++)
        {
            Dodge();
            Vector3 b = threat();
            if ((b - Hero.position).magnitude < near)
                WalkTo(b.x < GodControl.levelWidth / 2f ? GodControl.levelWidth - 1.5f : 1.5f, b.z < GodControl.levelHeight / 2f ? GodControl.levelHeight - 1.5f : 1.5f, 0.5f, 15);
            else Wait(15);
        }
        Vector2 box = Tiles((x, y) => GodControl.map[x, y] == "gadget")[0];
        WalkTo(box.x + 0.5f, box.y + 0.5f);
        Press(KeyCode.Space);
        Assert.True(RunUntil(() => { Dodge(); return PlayerControl.inventory[0].charge >= 100f; }, 300) >= 0);
    }

    // frames pass, the hero dodging the spotlights
    static void Wait(int frames)
    {
        for (int f = 0; f < frames; f++)
        {
            Dodge();
            Engine.Step();
        }
    }

    // a spotlight that found the hero changes its colour as it charges, to strike where it found him: he steps out of
    // its reach, the way (of eight) that stays on the floor and ends furthest from it and from sentries and thieves
    static void Dodge()
    {
        foreach (SpotlightControl s in SpotlightControl.allSpotlights.ToArray())
        {
            if (s == null || !s.gameObject.activeSelf || s.myRenderer.material.GetColor("_TintColor").r == 0.5f) continue;
            float reach = 2.1f * s.transform.localScale.x + 1.5f;
            if ((s.transform.position - Hero.position).magnitude >= reach) continue;
            Vector3 best = Hero.position;
            float bestRoom = -1f;
            for (int a = 0; a < 8; a++)
            {
                Vector3 to = Hero.position + Quaternion.Euler(0f, a * 45f, 0f) * Vector3.forward * reach;
                if (to.x < 1f || to.z < 1f || to.x > GodControl.levelWidth - 1f || to.z > GodControl.levelHeight - 1f) continue;
                float room = (to - s.transform.position).magnitude;
                foreach (Transform e in GodControl.enemies)
                    if ((e.tag == "Guard" || e.tag == "Thief") && e.gameObject.activeSelf) room = Mathf.Min(room, (to - e.position).magnitude);
                if (room > bestRoom) { bestRoom = room; best = to; }
            }
            WalkTo(best.x, best.z, 0.5f, 30);
        }
    }

    // the one gadget slot emptied: DropGadget (F) held for a second
    static void Discard()
    {
        Engine.SetKey(KeyCode.F, true);
        Engine.Run(40);
        Engine.SetKey(KeyCode.F, false);
        Engine.Step();
        Assert.Empty(PlayerControl.inventory);
    }

    // the sentry or thief nearest the hero
    static Transform Nearest()
    {
        Transform best = null;
        foreach (Transform e in GodControl.enemies)
            if ((e.tag == "Guard" || e.tag == "Thief") && e.gameObject.activeSelf && (best == null || (e.position - Hero.position).magnitude < (best.position - Hero.position).magnitude))
                best = e;
        return best;
    }
}
