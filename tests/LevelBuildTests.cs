using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The preload floor and the level build, with the rules the build rests on: the wall pieces, mirroring,
// the room fill and the building seed. Maps are written as the menu's drawing tool exports them: one row per
// line from y = 0 up, '-' floor, '|' wall, '+' outside, '=' start.
public class LevelBuildTests : Harness
{
    const string DrawnFloor =
        "++++--------\n" +
        "+++=--------\n" +
        "------||||--\n" +
        "------|-----\n" +
        "------|-----\n" +
        "------|-----\n" +
        "------------\n" +
        "------------\n" +
        "------------\n" +
        "------------";

    [Fact]
    public void SplashPreloadsTheFallbackEndingFloorThenLoadsTheMenu()
    {
        LevelControl.cLevel = null;     // as at the program's start: no level made yet
        Engine.Start("splash screen");
        Engine.Step();
        Engine.SetKey(KeyCode.Space, true);
        Engine.Step();
        Engine.SetKey(KeyCode.Space, false);
        Assert.True(RunUntil(() => Application.loadedLevelName == "game", 100) >= 0);
        Assert.True(RunUntil(() => Application.loadedLevelName == "menu", 300) >= 0);

        // with no level made, the build falls back to the campaign's last building, whose first floor is the
        // ending floor: 17x17, a wall down the middle with a gate in it, the start left of it
        Assert.False(GodControl.initializing);
        Assert.Equal("campaign", LevelControl.gameType);
        Assert.Equal(6, LevelControl.cCampaign.buildingsCompleted);
        Assert.Equal(1, GodControl.endingLevel);
        string[,] map = GodControl.map;
        Assert.Equal(new[] { 17, 17 }, new[] { map.GetLength(0), map.GetLength(1) });
        for (int y = 0; y < 17; y++) Assert.Equal(y >= 7 && y <= 9 ? "gate" : "permawall", map[8, y]);
        Assert.Equal("player", map[3, 8]);
    }

    [Theory]
    [InlineData("campaign")]
    [InlineData("operation")]
    [InlineData("challenge")]
    [InlineData("custom")]
    public void EachModeBuildsItsFloor(string mode)
    {
        Menu();
        string drawn = null;
        if (mode == "campaign")
        {
            LevelControl.gameType = "campaign";
            LevelControl.myScript.MakeCampaign(0.5f);
        }
        else if (mode == "operation")
        {
            ChallengeControl.selectedOperation = ChallengeControl.allOperations[0];
            LevelControl.gameType = "operation";
            LevelControl.MakeOperation();
        }
        else if (mode == "challenge")
        {
            ChallengeControl.selectedChallenge = ChallengeControl.allChallenges[0];
            drawn = ChallengeControl.selectedChallenge.map;
            LevelControl.gameType = "challenge";
            LevelControl.myScript.MakeLevel(ChallengeControl.selectedChallenge.levelWidth, ChallengeControl.selectedChallenge.levelHeight);
        }
        else MakeCustom(drawn = DrawnFloor, 12, 10, -1);
        Assert.True(Build() >= 0);

        string[,] map = GodControl.map;
        Assert.Equal(new[] { LevelControl.cLevel.levelWidth, LevelControl.cLevel.levelHeight }, new[] { map.GetLength(0), map.GetLength(1) });
        // one start, with the hero on it; furniture, and no piece kept on open floor; every wall tile holds a wall piece
        // and no piece stands elsewhere
        Vector2 start = Assert.Single(Tiles(map, "player"));
        Vector3 hero = GodControl.staticHero.transform.position;
        Assert.Equal(start, new Vector2(Mathf.Floor(hero.x), Mathf.Floor(hero.z)));
        Assert.Contains(map.Cast<string>(), t => t == "low wall" || t == "high wall" || t == "double wall");
        Assert.DoesNotContain(Tiles(map, "air"), t => GodControl.tileObjects[(int)t.x, (int)t.y, 0] != null);
        Assert.Equal(Tiles(map, "permawall"), WallPieces().Keys.OrderBy(t => t.x).ThenBy(t => t.y));
        // a drawn map is laid as drawn
        if (drawn != null)
        {
            string[] rows = drawn.Split('\n');
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < rows[y].Length; x++)
                {
                    Assert.Equal(rows[y][x] == '+', map[x, y] == "outside");
                    Assert.Equal(rows[y][x] == '|', map[x, y] == "permawall");
                    if (rows[y][x] == '=') Assert.Equal("player", map[x, y]);
                }
        }
    }

    [Fact]
    public void EachWallTileGetsThePieceItsNeighboursCallFor()
    {
        Menu();
        MakeCustom(
            "------------\n" +
            "-|--|--||---\n" +
            "----|--|----\n" +
            "----|-------\n" +
            "------------\n" +
            "------|--||-\n" +
            "-|||-|||-||-\n" +
            "--|---|-----\n" +
            "-----------=\n" +
            "------------", 12, 10, -1);
        Assert.True(Build() >= 0);

        GodControl god = Find<GodControl>();
        Dictionary<Vector2, GameObject> pieces = WallPieces();
        string lone = god.permawallPrefab.name, line = god.permawallLinePrefab.name;
        Assert.StartsWith(lone, pieces[new Vector2(1, 1)].name);                      // alone
        Assert.StartsWith(line, pieces[new Vector2(4, 1)].name);                      // end of a line
        Assert.StartsWith(line, pieces[new Vector2(4, 2)].name);                      // middle of a line
        Assert.StartsWith(god.permawallCornerPrefab.name, pieces[new Vector2(7, 1)].name);
        Assert.StartsWith(god.permawallTPrefab.name, pieces[new Vector2(2, 6)].name);
        Assert.StartsWith(god.permawallCrossPrefab.name, pieces[new Vector2(6, 6)].name);
        Assert.StartsWith(lone, pieces[new Vector2(9, 5)].name);                      // a 2x2 block is solid
        // a line runs along its neighbours
        Assert.Equal(0f, pieces[new Vector2(4, 2)].transform.eulerAngles.y, 1);
        Assert.Equal(90f, pieces[new Vector2(1, 6)].transform.eulerAngles.y, 1);
    }

    // the wall routines: a plain layout on a seeded building floor, and on a custom floor without a map a mirrored
    // one (always), across the floor's longer side; wall tiles leave the open tiles, so no furniture covers them
    [Theory]
    [InlineData("building", 16, 20)]
    [InlineData("custom", 19, 12)]
    [InlineData("custom", 12, 20)]
    public void WallLayoutsKeepTheirTilesAndMirrorAcrossTheLongerSide(string mode, int width, int height)
    {
        Menu();
        if (mode == "building")
        {
            LevelControl.gameType = "building";
            LevelControl.myScript.MakeBuilding(width, height, 0.5f, 0.5f, 2);
            LevelControl.cBuilding.chunkSeed = 3;
        }
        else MakeCustom("", width, height, 6);
        Assert.True(Build() >= 0);

        string[,] map = GodControl.map;
        List<Vector2> walls = Tiles(map, "permawall");
        Assert.True(walls.Count > 4);
        Assert.Equal(walls, WallPieces().Keys.OrderBy(t => t.x).ThenBy(t => t.y));
        if (mode == "custom")
            foreach (Vector2 w in walls)
            {
                if (width > height) Assert.Equal("permawall", map[width - 1 - (int)w.x, (int)w.y]);
                else Assert.Equal("permawall", map[(int)w.x, height - 1 - (int)w.y]);
            }
    }

    [Fact]
    public void RoomFillCoversItsWholeRoomButStopsAtWallsAndDoors()
    {
        Menu();
        MakeCustom("", 12, 10, -1);
        Assert.True(Build() >= 0);

        // room a is a U with a pocket, reached from the pocket only by going down one arm and up the other;
        // room b lies behind a door (D), which the fill that reaches it last numbers but does not cross
        string[] rows = {
            "aaaaaaa|bbbb",
            "a|||||a|bbbb",
            "a|||||aDbbbb",
            "a|||||a|bbbb",
            "a||aaaa|bbbb",
            "|||||||bbbbb",
            "|||||||bbbbb",
            "|||||||bbbbb",
            "|||||||bbbbb",
            "|||||||bbbbb" };
        GodControl.map = new string[12, 10];
        for (int y = 0; y < 10; y++)
            for (int x = 0; x < 12; x++)
                GodControl.map[x, y] = rows[y][x] == '|' ? "permawall" : rows[y][x] == 'D' ? "door" : "roomless";

        GodControl god = Find<GodControl>();
        List<Vector2> filled = god.FloodFill(new Vector2(3, 4), 0);
        Assert.Equal(Room(rows, 'a'), filled.OrderBy(t => t.x).ThenBy(t => t.y));
        Assert.All(filled, t => Assert.Equal("air", GodControl.map[(int)t.x, (int)t.y]));
        Assert.Equal("door", GodControl.map[7, 2]);
        Assert.All(Room(rows, 'b'), t => Assert.Equal("roomless", GodControl.map[(int)t.x, (int)t.y]));
        Assert.Equal(Room(rows, 'b'), god.FloodFill(new Vector2(11, 9), 1).OrderBy(t => t.x).ThenBy(t => t.y));
        Assert.Equal(1, ((int[,])typeof(GodControl).GetField("roomMap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(god))[7, 2]);
    }

    // the building's seed picks the floor's outline; the walls inside differ from floor to floor
    [Fact]
    public void FloorsOfOneBuildingShareTheSeededOutlineAndAnotherSeedCutsAnother()
    {
        Menu();
        LevelControl.gameType = "building";
        LevelControl.myScript.MakeBuilding(16, 20, 0.3f, 0.6f, 2);
        LevelControl.cBuilding.chunkSeed = 3;
        Assert.True(Build() >= 0);
        string first = Outline();
        Assert.Contains(' ', first);

        // the next floor, as the game makes it after a won floor
        LevelControl.cBuilding.currentFloor += 1;
        LevelControl.myScript.MakeBuildingLevel();
        Assert.True(Build() >= 0);
        Assert.Equal(first, Outline());

        LevelControl.cBuilding.chunkSeed = 8;
        Assert.True(Build() >= 0);
        Assert.NotEqual(first, Outline());
    }

    // ---- helpers ----

    // the main menu of a player who has met the little bird: the level maker and the challenge tables are up
    static void Menu()
    {
        Engine.Start("menu");
        JSONPlayerPrefs.SetInt("shownStartupBird", 1);
        Engine.Step();
    }

    // the custom level as the menu's go button makes it
    static void MakeCustom(string drawn, int width, int height, int walls)
    {
        blindMenuControl.widthValue = width;
        blindMenuControl.heightValue = height;
        blindMenuControl.customMapValue = drawn == "" ? "" : MapDrawToolControl.RepairMapString(drawn);
        Assert.True(MapDrawToolControl.VerifyMap());
        ChallengeControl.MakeCustomChallenge();
        Challenge custom = ChallengeControl.selectedChallenge;
        custom.levelWidth = width;
        custom.levelHeight = height;
        custom.objective = "none";
        custom.wallMultiplier = walls;
        custom.enemyString = "ssl";
        custom.itemString = "rr";
        custom.map = blindMenuControl.customMapValue;
        LevelControl.gameType = "single";
        LevelControl.myScript.MakeLevel(width, height);
    }

    // loads "game" and runs frames until GodControl has built the floor; the frames it took, or -1
    static int Build()
    {
        Application.LoadLevel("game");
        Engine.Step();
        return RunUntil(() => !GodControl.initializing, 300);
    }

    static List<Vector2> Tiles(string[,] map, string tag)
    {
        var tiles = new List<Vector2>();
        for (int x = 0; x < map.GetLength(0); x++)
            for (int y = 0; y < map.GetLength(1); y++)
                if (map[x, y] == tag) tiles.Add(new Vector2(x, y));
        return tiles;
    }

    static List<Vector2> Room(string[] rows, char room)
    {
        var tiles = new List<Vector2>();
        for (int x = 0; x < rows[0].Length; x++)
            for (int y = 0; y < rows.Length; y++)
                if (rows[y][x] == room) tiles.Add(new Vector2(x, y));
        return tiles;
    }

    // the wall pieces the build placed (from the furniture set in use), by tile
    static Dictionary<Vector2, GameObject> WallPieces()
    {
        GodControl god = Find<GodControl>();
        var names = new[] { god.permawallPrefab, god.permawallLinePrefab, god.permawallCornerPrefab, god.permawallTPrefab, god.permawallCrossPrefab }
            .Select(p => p.name + "(Clone)").ToList();
        return Engine.Objects.Where(o => names.Contains(o.name))
            .ToDictionary(o => new Vector2(Mathf.Floor(o.transform.position.x), Mathf.Floor(o.transform.position.z)));
    }

    static string Outline()
    {
        var text = new StringBuilder();
        for (int y = 0; y < GodControl.levelHeight; y++, text.Append('\n'))
            for (int x = 0; x < GodControl.levelWidth; x++) text.Append(GodControl.map[x, y] == "outside" ? ' ' : '.');
        return text.ToString();
    }
}
