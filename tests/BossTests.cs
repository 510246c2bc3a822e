using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The boss fight on the middle ending floor, reached as in EndingTests: a campaign saved there (by a player who
// has read the first tips and holds one gadget slot), continued from the menu.
public class BossTests : PlayHarness
{
    // after the intro the boss drives after the hero, its vacuum reaching for him; the stun box it drops, taken
    // and set down (Mouse0) under the nozzle, is swallowed: the vacuum fight ends and the mower stage calls up lasers.
    // Then a box of blocks: set down (Mouse0) where the hero stands as the mower charges at him, he stepping aside,
    // it breaks the mower (the oven stage); a stun set down beside the oven goes off under the first sentry or
    // thief that comes for the hero there (the oven blows open); and a stun set down inside the open oven ends the
    // fight.
    [Fact]
    public void TheVacuumSwallowsAStunTheMowerBreaksOnABlockTheOvenBlowsOpenAndShutsOnAStun()
    {
        ContinueBuilding7(1, 1);
        Spawn();
        // ten thousand bars, to outlast the floor's sentries, the boss's lasers and spotlights, which he does not dodge,
        // and a blast of the oven (666) should he be caught in its way
        GodControl.heroScript.maxHealth = PlayerControl.health = 10000f;
        Transform boss = Find<BossControl>().transform;
        Vector3 start = boss.position;

        TakeBox(() => new[] { boss.position }, 7f);
        Assert.NotEqual(start, boss.position);
        Assert.False(PlayerControl.dead);
        Assert.Equal("stun", PlayerControl.inventory[0].type);
        for (int i = 0; i < 60 && !BossControl.usingVacuum; i++) WalkTo(boss.position.x, boss.position.z, 2f, 5);
        Assert.Equal(0, BossControl.currentStage);
        Press(KeyCode.Mouse0);
        Assert.True(RunUntil(() => BossControl.currentStage == 1, 60) >= 0);
        Assert.Empty(GodControl.traps);
        Assert.True(RunUntil(() => BossControl.currentLasers > 0, 30) >= 0);
        Assert.False(PlayerControl.dead);

        // the mower charges at ten tiles a second: the hero keeps six tiles off it and steps aside from each charge;
        // with the blocks, he sets one down in its way first; the mower's powerdown (given a ten-second clip) plays once
        // when it breaks and runs on, not restarted each frame
        AudioSource powerdown = BossControl.myScript.mowerPowerdownSound;
        powerdown.clip = AudioClip.Create("powerdown", 441000, 1, 44100, false, false);
        Discard();
        TakeBox(() => new[] { boss.position }, 6f, () => StepAside(boss, 15, null));
        Assert.Equal("blocks", PlayerControl.inventory[0].type);
        for (int k = 0; k < 100 && BossControl.currentStage == 1; k++)
        {
            if ((boss.position - Hero.position).magnitude < 6f) Flee(boss.position);
            else StepAside(boss, 15, () => Press(KeyCode.Mouse0));
        }
        Assert.Equal(2, BossControl.currentStage);
        Assert.True(powerdown.isPlaying && powerdown.time > 0f);

        // the oven: it blasts out of its turning door, two tiles long; the hero keeps away from it and from whoever
        // comes, and stands off it (the stun between himself and whoever comes nearest) once the stun is down
        Discard();
        Func<Vector3[]> threats = () => GodControl.enemies.Where(e => (e.tag == "Guard" || e.tag == "Thief") && e.gameObject.activeSelf)
            .Select(e => e.position).Concat(new[] { boss.position }).ToArray();
        TakeBox(threats, 4f);
        Assert.Equal("stun", PlayerControl.inventory[0].type);
        Vector3 side = Hero.position - boss.position;
        side = Mathf.Abs(side.x) > Mathf.Abs(side.z) ? new Vector3(Mathf.Sign(side.x), 0, 0) : new Vector3(0, 0, Mathf.Sign(side.z));
        Vector3 trap = boss.position + side * 1.3f;
        GoTo(trap.x, trap.z, 0.2f);
        Press(KeyCode.Mouse0);
        for (int k = 0; k < 200 && BossControl.currentStage == 2 && !PlayerControl.dead; k++)
        {
            Transform near = Nearest();
            Vector3 stand = trap + (near != null ? (trap - near.position).normalized : side) * 1.5f;
            stand = boss.position + (stand - boss.position).normalized * Mathf.Max(3.2f, (stand - boss.position).magnitude);
            Vector3 was = Hero.position;
            // he goes round the oven, well off it, to get to its other side (its blasts turn with the door); a block set
            // down in the mower stage may stand in the straight way: then round it
            Vector3 round = Vector3.Cross(Vector3.up, was - boss.position).normalized;
            if (Vector3.Dot(round, stand - boss.position) < 0f) round = -round;
            if (Vector3.Dot(stand - boss.position, was - boss.position) < 0f)
            {
                Vector3 by = boss.position + (round + (was - boss.position).normalized).normalized * 4.5f;
                WalkTo(by.x, by.z, 0.5f, 60);
                by = boss.position + round * 4.5f;
                WalkTo(by.x, by.z, 0.5f, 60);
            }
            else if (!WalkTo(stand.x, stand.z, 0.3f, 5) && (Hero.position - was).magnitude < 0.05f) GoTo(stand.x, stand.z, 0.3f);
        }
        Assert.Equal(3, BossControl.currentStage);
        Assert.NotNull(Find<OvenExplosionControl>());
        Assert.False(PlayerControl.dead);

        // the open oven: a stun set down inside it (its trigger) shuts the door on it; the final explosion blows its
        // bulbs (stage 5) and the boss is gone; the hero, left with a fifth of his health or less, wins at the flag.
        // (No stun box comes now: the spent one, which can't be discarded in the oven stages, is charged by eating.)
        for (int n = 0; n < 40 && PlayerControl.inventory[0].charge < 100f; n++)
        {
            Vector2 tile = NearestFurniture();
            GoTo(tile.x + 0.5f, tile.y + 0.5f);
            Press(KeyCode.Space);
            Engine.Run(3);
        }
        // (the door turns: he tries again where it faces now)
        for (int n = 0; n < 10 && !BossControl.playerInsideOven; n++)
        {
            Vector3 inside = boss.position - BossControl.myScript.ovenPivotContainer.right;
            GoTo(inside.x, inside.z, 0.2f);
        }
        Assert.True(BossControl.playerInsideOven);
        Press(KeyCode.Mouse0);
        Assert.Equal(4, BossControl.currentStage);
        Assert.True(RunUntil(() => Find<FinalExplosionControl>() != null, 200) >= 0);
        float before = PlayerControl.health;
        Assert.True(RunUntil(() => BossControl.currentStage == 5, 300) >= 0);
        Assert.True(RunUntil(() => boss == null, 90) >= 0);
        Assert.InRange(PlayerControl.health / before, 0.005f, 0.21f);
        Vector3 flag = GodControl.myScript.startFlag.transform.position;
        // (the floor may hold him a while after the blast, or a sentry stand in the way: then he tries again a moment later)
        for (int n = 0; n < 40 && !GoTo(flag.x, flag.z, 0.3f); n++) Engine.Run(30);
        Press(KeyCode.Space);
        Assert.Equal("victory", GodControl.levelStatus);
    }

    // flees the threats while one is near (or waits as told), until the boss drops a box; takes it (by a way round
    // them), charged
    static void TakeBox(Func<Vector3[]> threats, float near, Action wait = null)
    {
        for (int t = 0; t < 200 && Tiles((x, y) => GodControl.map[x, y] == "gadget").Count == 0; t++)
        {
            if (threats().Any(p => (p - Hero.position).magnitude < near)) Flee(threats());
            else if (wait != null) wait();
            else Engine.Run(15);
        }
        Vector2 box = Tiles((x, y) => GodControl.map[x, y] == "gadget")[0];
        GoTo(box.x + 0.5f, box.y + 0.5f, 0.4f, threats());
        Press(KeyCode.Space);
        Assert.True(RunUntil(() => PlayerControl.inventory[0].charge >= 100f, 300) >= 0);
    }

    // waits up to `frames` for the mower's charge (the boss leaping ahead several times its driving pace); when it
    // comes, does `first` and steps two tiles aside from its line, to an open side
    static void StepAside(Transform boss, int frames, Action first)
    {
        Vector3 was = boss.position;
        if (RunUntil(() => { bool charging = (boss.position - was).magnitude > 0.2f; was = boss.position; return charging; }, frames) < 0) return;
        if (first != null) first();
        Vector3 d = (Hero.position - boss.position).normalized, to = Hero.position + new Vector3(d.z, 0, -d.x) * 2f;
        int x = (int)Mathf.Floor(to.x), z = (int)Mathf.Floor(to.z);
        if (x < 0 || z < 0 || x >= GodControl.levelWidth || z >= GodControl.levelHeight || GodControl.map[x, z] != "air") to = Hero.position * 2f - to;
        WalkTo(to.x, to.z, 0.3f, 30);
    }

    // the one gadget slot emptied: DropGadget (F) held for a second
    static void Discard()
    {
        Engine.SetKey(KeyCode.F, true);
        RunUntil(() => PlayerControl.inventory.Count == 0, 120);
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
