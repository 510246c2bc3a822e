using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Enemies and traps, the boss and the ending floors, met on floors started from the menu.
public class EnemyTests : PlayHarness
{
    static Vector2I TileOf(Vector3 p) { return new Vector2I((int)Mathf.Floor(p.x), (int)Mathf.Floor(p.z)); }

    // the sentry of "Young Lava" spots the hero and chases him: its path runs over open floor, a tile a step,
    // from where it stands to the hero's tile, and it walks it up to him. The floor is random and the sentry sees
    // only ahead, so it may spot him at arm's length: then he runs for the open tile farthest from it (by the
    // game's own path) to make it chase him. It shoots him as it goes: his health falls (he is given enough to
    // outlast the chase). A path whose first step lies off the floor is clamped onto it, not kept.
    [Fact]
    public void SentryThatSpotsTheHeroChasesHimAlongAPathAndWalksIt()
    {
        Challenge(0);
        Assert.True(Arrive());
        Spawn();
        GodControl.heroScript.maxHealth = PlayerControl.health = 5f;
        GuardControl guard = Find<GuardControl>();
        for (int n = 0; n < 100 && !guard.hasSpottedPlayer; n++)
            if (!WalkTo(guard.transform.position.x, guard.transform.position.z, 1f, 1)) Engine.Step();
        Assert.True(guard.hasSpottedPlayer);
        Func<bool> chasing = () => !guard.pathSearching && guard.cPath.Count > 1 && guard.cPath[guard.cPath.Count - 1] == TileOf(Hero.position);
        for (int run = 0; run < 3 && !chasing(); run++)
        {
            Vector2I at = TileOf(guard.transform.position);
            List<Vector2I> route = new List<Vector2I>();
            float farthest = 0f;
            for (int x = 0; x < GodControl.levelWidth; x++)
                for (int y = 0; y < GodControl.levelHeight; y++)
                {
                    float d = new Vector2(x - at.x, y - at.y).magnitude;
                    if (d <= farthest || GodControl.map[x, y] != "air") continue;
                    List<Vector2I> way = Pathfinding.FindPath(TileOf(Hero.position), new Vector2I(x, y), -1);
                    if (way.Count > 0) { farthest = d; route = way; }
                }
            foreach (Vector2I tile in route)
                if (!chasing()) WalkTo(tile.x + 0.5f, tile.y + 0.5f, 0.4f, 30);
        }
        Assert.True(chasing());

        List<Vector2I> path = new List<Vector2I>(guard.cPath);
        Vector2I from = TileOf(guard.transform.position);
        Assert.True(Math.Abs(path[0].x - from.x) + Math.Abs(path[0].y - from.y) <= 1);
        for (int i = 0; i < path.Count; i++)
        {
            Assert.Equal("air", GodControl.map[path[i].x, path[i].y]);
            if (i > 0) Assert.Equal(1, Math.Abs(path[i].x - path[i - 1].x) + Math.Abs(path[i].y - path[i - 1].y));
        }
        Assert.True(RunUntil(() => (guard.transform.position - Hero.position).magnitude < 1.5f, 300) >= 0);
        Assert.True(RunUntil(() => PlayerControl.health < 5f, 150) >= 0);
        guard.cPath = new List<Vector2I> { new Vector2I(from.x, GodControl.levelHeight) };
        Engine.Step();
        Assert.True(guard.cPath.TrueForAll(t => t.y < GodControl.levelHeight), "a first step off the floor is kept");
    }

    // in "Pawn Endgame" the hero goes for the nearest sensor bomb; within four tiles a bomb finds a path to him,
    // makes for him and bursts on him: half a bar of health each (the floor's sentry may shoot him too, a tenth a
    // shot), all this challenge gives, and the floor is lost.
    [Fact]
    public void SensorBombThatSensesTheHeroMakesForHimAndBurstsOnHim()
    {
        Challenge(12);
        Assert.True(Arrive());
        Spawn();
        List<ThiefControl> bombs = new List<ThiefControl>();
        foreach (GameObject go in Engine.Objects)
            if (go.GetComponent<ThiefControl>() != null) bombs.Add(go.GetComponent<ThiefControl>());
        Assert.Equal(5, bombs.Count);
        bool sensed = false;
        for (int n = 0; n < 100 && bombs.TrueForAll(b => b.gameObject.activeSelf); n++)
        {
            Vector2I tile = TileOf(Hero.position);
            sensed |= bombs.Exists(b => (b.transform.position - Hero.position).magnitude < 4f && b.cPath.Count > 1
                && (b.cPath[b.cPath.Count - 1] - tile).magnitude <= 1.5f);
            bombs.Sort((a, b) => (a.transform.position - Hero.position).magnitude.CompareTo((b.transform.position - Hero.position).magnitude));
            WalkTo(Mathf.Floor(bombs[0].transform.position.x) + 0.5f, Mathf.Floor(bombs[0].transform.position.z) + 0.5f, 0.3f, 3);
        }
        Assert.True(sensed);
        int burst = bombs.FindAll(b => !b.gameObject.activeSelf).Count;
        Assert.True(burst > 0);
        Assert.True(PlayerControl.health <= 0.5f - 0.5f * burst);
        Assert.Equal("defeat", GodControl.levelStatus);
    }

    // A sensor bomb of "Pawn Endgame" keeps to its paths: with a block set down on the tile it has just left (its last
    // waypoint) it goes on finding and following paths over the floor, not drifting off it; and a search for a point
    // off the floor leaves it the path it had; a path whose first step lies off the floor is clamped onto it, not
    // kept. (The bomb farthest from the hero, who stands still at the elevator, given
    // the health to outlast the floor's sentry.)
    [Fact]
    public void SensorBombKeepsToItsPathsWhenABlockLandsWhereItWasOrItSeeksAPointOffTheFloor()
    {
        Challenge(12);
        Assert.True(Arrive());
        Spawn();
        GodControl.heroScript.maxHealth = PlayerControl.health = 100f;
        ThiefControl bomb = Engine.Objects.Select(go => go.GetComponent<ThiefControl>()).Where(t => t != null)
            .OrderByDescending(t => (t.transform.position - Hero.position).magnitude).First();
        Vector2I was = TileOf(bomb.transform.position);
        Assert.True(RunUntil(() => TileOf(bomb.transform.position) != was, 300) >= 0);
        GodControl.map[was.x, was.y] = "high wall";
        for (int f = 0; f < 450 && bomb.gameObject.activeSelf; f++)
        {
            Engine.Step();
            Vector2I at = TileOf(bomb.transform.position);
            Assert.True(at.x >= 0 && at.y >= 0 && at.x < GodControl.levelWidth && at.y < GodControl.levelHeight, "the bomb left the floor at " + at.x + "," + at.y);
        }
        Assert.True(RunUntil(() => !bomb.pathSearching && bomb.cPath.Count > 1, 300) >= 0);
        List<Vector2I> had = bomb.cPath;
        for (IEnumerator run = Pathfinding.instance.FastPathInstance(TileOf(bomb.transform.position), new Vector2I(-10, -10), bomb); run.MoveNext(); ) { }
        Assert.Same(had, bomb.cPath);
        bomb.cPath = new List<Vector2I> { new Vector2I(-1, TileOf(bomb.transform.position).y) };
        Engine.Step();
        Assert.True(bomb.cPath.TrueForAll(t => t.x >= 0), "a first step off the floor is kept");
    }

    // A sliding wall of the challenge of easy walls turns when its timer runs out, not only at an obstacle: the wall
    // with the most room on both sides, its timer set to 0.3 s, is sliding back the other way half a second later.
    [Fact]
    public void SlidingWallTurnsWhenItsTimerRunsOutWithRoomAhead()
    {
        Challenge(2);
        Assert.True(Arrive());
        Spawn();
        Func<SlidingWallControl, float> room = w => Mathf.Min(w.wall1.localScale.x, w.wall2.localScale.x);
        SlidingWallControl wall = Engine.Objects.Select(go => go.GetComponent<SlidingWallControl>()).Where(w => w != null).OrderByDescending(room).First();
        Assert.True(room(wall) > 1.5f);
        Vector3 was = wall.transform.position;
        Engine.Step();
        Vector3 heading = wall.transform.position - was;
        wall.changeDirectionTimer = 0.3f;
        Engine.Run(15);
        was = wall.transform.position;
        Engine.Step();
        Assert.True(Vector3.Dot(wall.transform.position - was, heading) < 0f);
    }

    // A sentry's sight (its casts) stops at a wall: over three open tiles it sees the hero standing still; a wall piece
    // of the floor's own set down between them hides him.
    [Fact]
    public void SentrySeesTheHeroOverOpenFloorButNotThroughAWall()
    {
        Challenge(0);
        Assert.True(Arrive());
        Spawn();
        GuardControl guard = Find<GuardControl>();
        Vector2 row = Tiles((x, y) => x + 3 < GodControl.levelWidth && Enumerable.Range(x, 4).All(t => GodControl.map[t, y] == "air"))[0];
        guard.gameObject.SetActive(false);
        Hero.position = new Vector3(row.x + 0.5f, 0f, row.y + 0.5f);
        guard.transform.position = new Vector3(row.x + 3.5f, guard.transform.position.y, row.y + 0.5f);
        Assert.True(guard.CheckLineOfSight(Hero));
        UnityEngine.Object.Instantiate(GodControl.myScript.permawallPrefab, new Vector3(row.x + 1.5f, 0.5f, row.y + 0.5f), Quaternion.identity);
        Assert.False(guard.CheckLineOfSight(Hero));
    }

    // The path rules: a floor split by a wall with one gap. FindPath (patrols) and FastPath (chases) go round through
    // the gap, a tile a step; with the gap shut FindPath finds nothing and FastPath leaves the path as it was; a
    // chase to a wall tile ends beside it; a patrol from a boxed-in tile has nowhere to go.
    [Fact]
    public void PathsGoRoundWallsThroughTheGapAndNoneLeadIntoAWalledOffPart()
    {
        GodControl.levelWidth = 6;
        GodControl.levelHeight = 5;
        GodControl.map = new string[6, 5];
        for (int x = 0; x < 6; x++)
            for (int y = 0; y < 5; y++)
                GodControl.map[x, y] = x == 2 && y > 0 ? "high wall" : "air";
        Pathfinding.staticOrbPrefab = Engine.MakePrefab("Path Orb");
        Pathfinding finder = new GameObject("God").AddComponent<Pathfinding>();
        Vector2I from = new Vector2I(0, 4), to = new Vector2I(4, 4);

        List<Vector2I> patrol = Pathfinding.FindPath(from, to, -1);
        List<Vector2I> chase = new List<Vector2I> { from };
        for (IEnumerator run = finder.FastPathInternal(from, to, chase); run.MoveNext(); ) { }
        Assert.True(patrol[0] == from);
        chase.Insert(0, from);
        foreach (List<Vector2I> way in new[] { patrol, chase })
        {
            Assert.Equal(13, way.Count);
            Assert.True(way[12] == to && way[6] == new Vector2I(2, 0));
            for (int i = 1; i < way.Count; i++)
            {
                Assert.Equal("air", GodControl.map[way[i].x, way[i].y]);
                Assert.Equal(1, Math.Abs(way[i].x - way[i - 1].x) + Math.Abs(way[i].y - way[i - 1].y));
            }
        }

        chase = new List<Vector2I> { from };
        for (IEnumerator run = finder.FastPathInternal(from, new Vector2I(2, 3), chase); run.MoveNext(); ) { }
        Assert.True(chase[chase.Count - 1] == new Vector2I(3, 3));

        GodControl.map[2, 0] = "high wall";
        Assert.Empty(Pathfinding.FindPath(from, to, -1));
        chase = new List<Vector2I> { from };
        for (IEnumerator run = finder.FastPathInternal(from, to, chase); run.MoveNext(); ) { }
        Assert.Empty(chase);
        GodControl.map[1, 4] = GodControl.map[0, 3] = "high wall";
        Assert.Empty(Pathfinding.FindPath(from, new Vector2I(-10, -10), 5));
    }
}
