using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a floor: the game scene as the menu starts it, played through the keys the hero's code reads
// (cInput actions bound by ControllerControl: W/A/S/D move, Space steals, LeftShift crouches, Mouse0 uses the gadget).
public class PlayTests : PlayHarness
{
    // ---- the jobs ----

    // a campaign floor, from the menu's Campaign button to the next floor (a new player's, with no story pedestal: no
    // story is due before his first level): out of the elevator, a walk (which
    // opens the crouch tip, and crouching opens eating), furniture eaten up to the burglary goal, back at the
    // start flag Steal wins, and three seconds later the building's next floor is built.
    [Fact]
    public void CampaignFloorIsWonAtTheStartFlagAndTheNextFloorLoads()
    {
        Menu();
        blindMenuControl menu = blindMenuControl.myScript;
        menu.campaignButton.m_buttonClickDelegate(menu.campaignButton);
        Assert.True(Arrive());
        Spawn();
        Assert.Empty(Tiles(Pedestal));
        LearnToCrouch();

        float goal = GodControl.totalObstacles * GodControl.myScript.burglaryGoal;
        for (int n = 0; n < 60 && GodControl.stolenObstacles < goal; n++)
        {
            Vector2 tile = NearestFurniture();
            GoTo(tile.x + 0.5f, tile.y + 0.5f);
            Press(KeyCode.Space);
            Engine.Run(3);
        }
        Assert.True(GodControl.stolenObstacles >= goal);
        Assert.True(LevelControl.cCampaign.score >= GodControl.stolenObstacles);

        Vector3 flag = GodControl.myScript.startFlag.transform.position;
        GoTo(flag.x, flag.z, 0.3f);
        Press(KeyCode.Space);
        Assert.Equal("victory", GodControl.levelStatus);
        Assert.True(Arrive());
        Assert.Equal(1, LevelControl.cBuilding.currentFloor);
        Assert.Equal(1, LevelControl.cCampaign.floorsCompleted);
        Assert.Equal(0, GodControl.stolenObstacles);
    }


    // P pauses a campaign floor (time stops, the pause screen and its options come up), P again lets time run;
    // F held a second discards a freebie for a bonus; Esc pauses again and the pause screen's forfeit, confirmed, kills
    // the hero: the floor is lost, and three seconds later the campaign ends on the stat screen, which names the bonus.
    [Fact]
    public void PausedCampaignFloorIsForfeitedAndTheRunEndsOnTheStatScreen()
    {
        Menu();
        blindMenuControl menu = blindMenuControl.myScript;
        menu.campaignButton.m_buttonClickDelegate(menu.campaignButton);
        Assert.True(Arrive());
        Spawn();
        InterfaceControl hud = Find<InterfaceControl>();
        Press(KeyCode.P);
        Engine.Run(30);
        Assert.True(GodControl.paused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(hud.pauseLayer.m_alpha > 0.9f);
        Assert.NotNull(Find<OptionsMenuControl>());
        Press(KeyCode.P);
        Assert.False(GodControl.paused);
        Assert.True(RunUntil(() => Time.timeScale == 1f, 60) > 1);
        PlayerControl.inventorySlots = 1;
        GodControl.heroScript.pickupGadget("freebie");
        Engine.SetKey(KeyCode.F, true);
        Engine.Run(80);
        Engine.SetKey(KeyCode.F, false);
        Assert.Equal(new[] { "eat a freebie" }, LevelControl.cCampaign.collectedBonuses);

        Press(KeyCode.Escape);
        Engine.Run(5);
        Assert.Contains(hud.forfeitButton, MenuControllerControl.currentButtons);
        hud.forfeitButton.Press();
        Engine.Step();
        hud.forfeitConfirmButton.Press();
        Engine.Step();
        Assert.Equal("defeat", GodControl.levelStatus);
        Assert.True(PlayerControl.dead);
        Assert.True(RunUntil(() => Application.loadedLevelName == "stats", 300) > 80);
        Assert.True(RunUntil(() => Find<BrickControl>() != null && Find<BrickControl>().bonusName == "eat a freebie", 300) >= 0);
    }

    // on a building's first floor, while the hero still waits in the elevator, Crouch held two seconds saves the
    // campaign and quits to the menu; the menu's Continue brings that floor back, with the hero's health and gadgets.
    [Fact]
    public void CrouchHeldInTheElevatorSavesAndQuitsAndContinueBringsTheFloorBack()
    {
        Menu();
        blindMenuControl menu = blindMenuControl.myScript;
        menu.campaignButton.m_buttonClickDelegate(menu.campaignButton);
        Assert.True(Arrive());
        Engine.Step();
        float health = PlayerControl.health;
        Engine.SetKey(KeyCode.LeftShift, true);
        Engine.Run(50);
        Assert.Equal(string.Empty, TransitionControl.transitionAction);
        Assert.True(RunUntil(() => TransitionControl.transitionAction == "menu", 20) > 0);
        Engine.SetKey(KeyCode.LeftShift, false);
        Assert.True(PlayerPrefs.HasKey("SavedGameExists"));
        Assert.True(RunUntil(() => Application.loadedLevelName == "menu", 200) >= 0);
        Engine.Run(60);

        menu = blindMenuControl.myScript;
        menu.campaignButton.m_buttonClickDelegate(menu.campaignButton);
        Engine.Run(30);
        var next = (blindGUIButton)MenuControllerControl.currentButtons.First(b => b.name != "Back Button");
        next.m_buttonClickDelegate(next);
        Assert.True(Arrive());
        Spawn();
        Assert.False(PlayerControl.loading);
        Assert.Equal(health, PlayerControl.health);
        Assert.Empty(PlayerControl.inventory);
        Assert.Equal(1, PlayerControl.inventorySlots);
    }

    // the gadgets of "Fighters Strike; Writers Block" (two blocks+) through the keys: 2 selects the second slot,
    // Mouse0 drops a block beside the hero that settles into a wall and costs a third of that slot's charge; Q goes back
    // to the first slot, whose block lands on another tile.
    [Fact]
    public void KeysSelectAGadgetAndUseItsCharge()
    {
        Challenge(4);
        Assert.True(Arrive());
        Spawn();
        Assert.Equal(new[] { "blocks+", "blocks+" }, PlayerControl.inventory.Select(g => g.type));
        Press(KeyCode.Alpha2);
        Assert.Equal(1, PlayerControl.selectedGadget);
        Press(KeyCode.Mouse0);
        Engine.Run(30);
        Assert.Equal(200f, PlayerControl.inventory[1].charge);
        Assert.Equal(300f, PlayerControl.inventory[0].charge);
        Vector2 first = GodControl.lastBlock;
        Assert.Equal("high wall", GodControl.map[(int)first.x, (int)first.y]);

        Press(KeyCode.Q);
        Assert.Equal(0, PlayerControl.selectedGadget);
        Press(KeyCode.Mouse0);
        Engine.Run(30);
        Assert.Equal(200f, PlayerControl.inventory[0].charge);
        Assert.NotEqual(first, GodControl.lastBlock);
        Assert.Equal("high wall", GodControl.map[(int)GodControl.lastBlock.x, (int)GodControl.lastBlock.y]);
    }

    // ---- the HUD ----

    // each bite shows its "+N" for about a second, a bite as big as the one before too; a gadget never seen before shows
    // its hint, and the next one never seen, picked up into the same slot after the first hint has gone, shows its own
    [Fact]
    public void EachBiteShowsItsFoodAndEachNewGadgetItsHint()
    {
        Campaign();
        InterfaceControl hud = Find<InterfaceControl>();
        Func<Vector2, TileTracker> piece = t => GodControl.tileObjects[(int)t.x, (int)t.y, 0].GetComponent<TileTracker>();
        List<Vector2> bites = Tiles((x, y) => GodControl.map[x, y].EndsWith(" wall") && GodControl.tileObjects[x, y, 1] == null && GodControl.tileObjects[x, y, 0] != null)
            .GroupBy(piece).Select(p => p.First()).GroupBy(t => piece(t).value).First(v => v.Count() > 1).Take(2).ToList();
        foreach (Vector2 bite in bites)
        {
            string food = "+" + piece(bite).value;
            GodControl.StealTile(bite);
            Engine.Run(2);
            Assert.Equal(food, hud.foodDisplay.m_text);
            Assert.True(hud.foodDisplay.m_alpha > 0.9f);
            Engine.Run(40);
            Assert.Equal(0f, hud.foodDisplay.m_alpha);
        }

        InventorySlotControl slot = InterfaceControl.inventorySlots[0];
        GodControl.heroScript.pickupGadget("sprint");
        Engine.Run(30);
        Assert.Equal(PlayerControl.inventory[0].tip, slot.hintDisplay.m_text);
        Assert.True(slot.hintDisplay.m_alpha > 0.9f);
        Engine.Run(16 * 30);
        Assert.Equal(0f, slot.hintDisplay.m_alpha);
        Engine.SetKey(KeyCode.F, true);
        Engine.Run(40);
        Engine.SetKey(KeyCode.F, false);
        Assert.Empty(PlayerControl.inventory);
        GodControl.heroScript.pickupGadget("dig");
        Engine.Run(30);
        Assert.Equal(PlayerControl.inventory[0].tip, slot.hintDisplay.m_text);
        Assert.True(slot.hintDisplay.m_alpha > 0.9f);
    }

    // ---- gadgets ----

    // food eaten charges every gadget by its own speed: mandatory ones twice as fast, and each quickcharge held adds
    // another multiple; a charge never passes its gadget's capacity.
    [Fact]
    public void EatingChargesGadgetsByTheirSpeedFasterForMandatoryOnesAndWithQuickcharge()
    {
        Campaign();
        PlayerControl.inventorySlots = 3;
        foreach (string type in new[] { "teleport", "invisible", "quickcharge" }) GodControl.heroScript.pickupGadget(type);
        List<Gadget> gadgets = PlayerControl.inventory;
        gadgets[0].charge = gadgets[1].charge = 0f;
        gadgets[1].mandatory = true;
        int stolen = GodControl.stolenObstacles;
        GodControl.StealTile(NearestFurniture());
        int food = GodControl.stolenObstacles - stolen;
        Engine.Step();
        Assert.Equal(food, InterfaceControl.lastFood);
        Assert.Equal(food * 10f * 2, gadgets[0].charge);              // teleport: speed 1, one quickcharge
        Assert.Equal(food * 10f * 2 * 2, gadgets[1].charge);          // invisible, mandatory
        GodControl.heroScript.chargeGadgets(100f);
        Assert.Equal(200f, gadgets[0].charge);
        Assert.Equal(100f, gadgets[1].charge);
        Assert.Equal(0f, gadgets[2].charge);
    }

    // Mouse0 on a gadget short of charge does nothing (the teleport stays unspent and the hero where he was); E
    // selects the quickcharge+, which fills the others and is spent; E again wraps round to the first slot.
    [Fact]
    public void AGadgetShortOfChargeMisfiresAndQuickchargePlusRefillsTheOthers()
    {
        Campaign();
        PlayerControl.inventorySlots = 2;
        GodControl.heroScript.pickupGadget("teleport");
        GodControl.heroScript.pickupGadget("quickcharge+");
        PlayerControl.inventory[0].charge = 50f;
        Vector3 at = Hero.position;
        Engine.SetKey(KeyCode.D, true);
        Press(KeyCode.Mouse0);
        Engine.SetKey(KeyCode.D, false);
        Assert.Equal(50f, PlayerControl.inventory[0].charge);
        Assert.True((Hero.position - at).magnitude < 1f);

        Press(KeyCode.E);
        Assert.Equal(1, PlayerControl.selectedGadget);
        Press(KeyCode.Mouse0);
        Assert.Equal(200f, PlayerControl.inventory[0].charge);
        Assert.Equal(0f, PlayerControl.inventory[1].charge);
        Press(KeyCode.E);
        Assert.Equal(0, PlayerControl.selectedGadget);
    }

    // armor gives back a quarter of each hit; a blow past zero health with a freebie held revives the hero at a
    // quarter health, invisible, and uses the freebie up; the next one ends the floor.
    [Fact]
    public void ArmorSoftensHitsAndAFreebieSavesTheHeroOnce()
    {
        Campaign();
        PlayerControl.inventorySlots = 2;
        GodControl.heroScript.pickupGadget("armor");
        GodControl.heroScript.pickupGadget("freebie");
        PlayerControl.health = 0.6f;
        Engine.Step();
        Assert.Equal(0.7f, PlayerControl.health, 3);
        PlayerControl.health = -5f;
        Engine.Step();
        Assert.Equal(0.25f, PlayerControl.health);
        Assert.Equal(1, PlayerControl.invisibility);
        Assert.Equal(new[] { "armor" }, PlayerControl.inventory.Select(g => g.type));
        Assert.Equal("playing", GodControl.levelStatus);
        PlayerControl.health = -5f;
        Engine.Step();
        Assert.Equal("defeat", GodControl.levelStatus);
    }

    // ---- teleports ----

    // on a campaign floor (its objective "none") with the quota met, a teleport aimed at an upgrade box (the view turned
    // square to the map, the key pointing at it held) lands on it and takes it; teleport+ whites out the screen, which
    // fades in half a second, and its landing on the other box takes that one, with another flash
    [Fact]
    public void TeleportsLandOnUpgradeBoxesOnceTheQuotaIsMetAndTeleportPlusFlashes()
    {
        Menu();
        blindMenuControl menu = blindMenuControl.myScript;
        menu.campaignButton.m_buttonClickDelegate(menu.campaignButton);
        LevelControl.cLevel.upgradeBoxes = 2;
        Assert.True(Arrive());
        Spawn();
        Assert.Equal("none", GodControl.objective);
        float goal = GodControl.totalObstacles * GodControl.myScript.burglaryGoal;
        foreach (Vector2 tile in Tiles((x, y) => GodControl.map[x, y].EndsWith(" wall")))
            if (GodControl.stolenObstacles < goal) GodControl.StealTile(tile);
        List<Vector2> boxes = Tiles((x, y) => new[] { "inventory", "scanner", "multiplier" }.Contains(GodControl.map[x, y]));
        Assert.Equal(2, boxes.Count);
        PlayerControl.inventorySlots = 2;
        GodControl.heroScript.pickupGadget("teleport");
        GodControl.heroScript.pickupGadget("teleport+");

        GodControl.heroScript.cameraScript.goalRot = 0f;
        Vector2[] ways = { Vector2.right, Vector2.up, -Vector2.right, -Vector2.up };
        int way = Array.FindIndex(ways, w => Tiles((x, y) => GodControl.map[x, y] == "air").Contains(boxes[0] - 4f * w));
        KeyCode aim = new[] { KeyCode.D, KeyCode.W, KeyCode.A, KeyCode.S }[way];
        Vector2 stand = boxes[0] - 4f * ways[way];
        Assert.True(GoTo(stand.x + 0.5f, stand.y + 0.5f, 0.2f));
        Engine.SetKey(aim, true);
        Engine.Step();
        Press(KeyCode.Mouse0);
        Engine.SetKey(aim, false);
        Assert.Equal("air", GodControl.map[(int)boxes[0].x, (int)boxes[0].y]);
        Assert.Equal(boxes[0], new Vector2(Mathf.Floor(Hero.position.x), Mathf.Floor(Hero.position.z)));

        Press(KeyCode.Alpha2);
        Press(KeyCode.Mouse0);
        Assert.True(PlayerControl.teleporting);
        Assert.True(TeleportFlashControl.flashAlpha > 0.8f);
        Engine.Run(15);
        Assert.Equal(0f, TeleportFlashControl.flashAlpha);
        Assert.True(WalkTo(boxes[1].x + 0.5f, boxes[1].y + 0.5f, 0.2f));
        Press(KeyCode.Mouse0);
        Assert.False(PlayerControl.teleporting);
        Assert.Equal("air", GodControl.map[(int)boxes[1].x, (int)boxes[1].y]);
        Assert.True(TeleportFlashControl.flashAlpha > 0.8f);
    }

    // ---- tiles ----

    // a steal takes a whole piece of furniture and scores its value, twice over once the floor's burglary goal is
    // passed; the emptied tiles are open floor, and stealing air or an out-of-range tile scores nothing.
    [Fact]
    public void StealingScoresEachPieceAndDoubleOnceTheGoalIsPassed()
    {
        Campaign(1f);
        float goal = GodControl.totalObstacles * GodControl.myScript.burglaryGoal;
        foreach (Vector2 tile in Tiles((x, y) => GodControl.tileObjects[x, y, 0] != null && GodControl.map[x, y].EndsWith(" wall")))
        {
            if (GodControl.map[(int)tile.x, (int)tile.y] == "air") continue;     // taken with a piece before it
            bool top = GodControl.tileObjects[(int)tile.x, (int)tile.y, 1] != null;
            GameObject piece = GodControl.tileObjects[(int)tile.x, (int)tile.y, top ? 1 : 0];
            float value = piece.GetComponent<TileTracker>().value, score = LevelControl.cCampaign.score;
            GodControl.StealTile(tile);
            Assert.Equal(value * (GodControl.stolenObstacles > goal ? 2 : 1), LevelControl.cCampaign.score - score);
            Assert.Equal(top ? "low wall" : "air", GodControl.map[(int)tile.x, (int)tile.y]);
            if (top) GodControl.StealTile(tile);
            Assert.Contains(tile, GodControl.openTiles);
        }
        Assert.True(GodControl.stolenObstacles > goal);
        float total = LevelControl.cCampaign.score;
        GodControl.StealTile(Tiles((x, y) => GodControl.map[x, y] == "air")[0]);
        GodControl.StealTile(new Vector2(-1, 0));
        Assert.Equal(total, LevelControl.cCampaign.score);
    }

    // a dropped mandatory gadget lies in a box that stays while the inventory is full and comes back, with its charge,
    // when there is room; the story pedestal finds a story, counted in the save at once.
    [Fact]
    public void GadgetBoxesWaitForRoomAndThePedestalFindsAStory()
    {
        Campaign(1f);
        PlayerControl.inventorySlots = 1;
        GodControl.heroScript.pickupGadget("sprint");
        PlayerControl.inventory[0].mandatory = true;
        PlayerControl.inventory[0].charge = 40f;
        Engine.SetKey(KeyCode.F, true);
        Engine.Run(40);
        Engine.SetKey(KeyCode.F, false);
        Assert.Empty(PlayerControl.inventory);
        Assert.Equal(1, PlayerControl.droppedMandatories);
        GoTo(GodControl.levelWidth / 2f, GodControl.levelHeight / 2f, 0.5f);
        Vector2 box = GodControl.lastBlock;
        Assert.Equal("gadget", GodControl.map[(int)box.x, (int)box.y]);
        PlayerControl.inventorySlots = 0;
        GodControl.StealTile(box);
        Assert.Equal("gadget", GodControl.map[(int)box.x, (int)box.y]);
        Assert.True(PlayerControl.inventoryFull);
        PlayerControl.inventorySlots = 1;
        GodControl.StealTile(box);
        Assert.Equal("air", GodControl.map[(int)box.x, (int)box.y]);
        Assert.Equal(40f, PlayerControl.inventory[0].charge);
        Assert.Equal(0, PlayerControl.droppedMandatories);

        Vector2 pedestal = Tiles(Pedestal)[0];
        GodControl.StealTile(pedestal);
        Assert.Equal(1, UnlockControl.storiesFound);
        Assert.Equal(1, JSONPlayerPrefs.GetInt("Stories Found"));
    }

    // a thrown bomb shows and bursts when its fuse has burnt, and so does the next, the first one back from the pool; a
    // bomb smashes a whole piece into smashed food and open floor; a teleport tag moves a piece to an open tile (not in
    // the first frames of a floor); a block settling on a hologram removes it, and a bomb beside the block breaks it.
    [Fact]
    public void SmashingMovingAndBlocksOverHologramsChangeTheFloor()
    {
        Campaign(1f);
        PlayerControl.health = 10f;
        for (int thrown = 0; thrown < 2; thrown++)
        {
            GodControl.heroScript.ThrowBomb();
            Engine.Run(3);
            BombControl bomb = Find<BombControl>();
            Assert.True(bomb.renderer.enabled);
            Assert.InRange(RunUntil(() => !bomb.gameObject.activeSelf, 400), 55, 65);
        }
        Func<int, Func<int, int, bool>> pieces = size => (x, y) => GodControl.tileObjects[x, y, 0] != null && GodControl.tileObjects[x, y, 1] == null
            && GodControl.tileObjects[x, y, 0].GetComponent<TileTracker>() != null && GodControl.tileObjects[x, y, 0].GetComponent<TileTracker>().tiles.Length == size;
        Vector2 pair = Tiles(pieces(2))[0];
        Vector2[] both = GodControl.tileObjects[(int)pair.x, (int)pair.y, 0].GetComponent<TileTracker>().tiles.ToArray();
        int smashed = GodControl.smashedFood;
        Assert.True(GodControl.BreakTile(pair));
        Assert.Equal(smashed + 2, GodControl.smashedFood);
        Assert.All(both, t => Assert.Equal("air", GodControl.map[(int)t.x, (int)t.y]));

        Vector2 from = Tiles(pieces(1))[0];
        GameObject piece = GodControl.tileObjects[(int)from.x, (int)from.y, 0];
        string kind = GodControl.map[(int)from.x, (int)from.y];
        GodControl.blockTeleportTimer = 0;
        Assert.False(GodControl.MoveObstacle(from));
        GodControl.blockTeleportTimer = 6;
        bool moved = false;
        for (int n = 0; n < 20 && !moved; n++) moved = GodControl.MoveObstacle(from);
        Assert.True(moved);
        Vector2 to = piece.GetComponent<TileTracker>().tiles[0];
        Assert.Same(piece, GodControl.tileObjects[(int)to.x, (int)to.y, 0]);
        Assert.Equal(kind, GodControl.map[(int)to.x, (int)to.y]);
        Assert.Equal("air", GodControl.map[(int)from.x, (int)from.y]);
        Assert.Contains(from, GodControl.openTiles);
        Assert.DoesNotContain(to, GodControl.openTiles);

        Assert.True(GodControl.myScript.PlaceBlock(new Vector2(Mathf.Floor(Hero.position.x), Mathf.Floor(Hero.position.z)), string.Empty));
        GodControl.myScript.MakeHologram(GodControl.lastBlock);
        Assert.True(RunUntil(() => GodControl.holograms.Count == 0, 30) > 0);
        Assert.Equal("high wall", GodControl.map[(int)GodControl.lastBlock.x, (int)GodControl.lastBlock.y]);
        GodControl.heroScript.ThrowBomb();
        Engine.Run(3);
        BombControl last = Find<BombControl>();
        Assert.InRange(RunUntil(() => !last.gameObject.activeSelf, 400), 55, 65);
        Assert.Equal("air", GodControl.map[(int)GodControl.lastBlock.x, (int)GodControl.lastBlock.y]);
    }

    // the elevator waits below the floor until Steal, carries the hero up, opens, and the floor is on; the
    // camera rig follows the hero; keys 6+8 set the camera on its tripod (7 lowers it) and take it off again.
    [Fact]
    public void ElevatorCarriesTheHeroUpAndTheCameraFollowsHim()
    {
        Challenge(0);
        Assert.True(Arrive());
        Engine.Run(30);
        Assert.Equal(-5f, ElevatorControl.platformPosition);
        Assert.Equal("elevator arrive", GodControl.levelStatus);
        Spawn();
        Assert.Equal(0f, ElevatorControl.platformPosition);
        ElevatorControl elevator = Find<ElevatorControl>();
        Assert.True(RunUntil(() => elevator.sheathGraphics[0].position.y >= 2f, 120) >= 0);

        CameraControl rig = GodControl.heroScript.cameraScript;
        Assert.Same(Hero, rig.target);
        GoTo(GodControl.levelWidth / 2f, GodControl.levelHeight / 2f, 0.5f);
        Engine.Run(30);
        Assert.True(new Vector2(rig.transform.position.x - Hero.position.x, rig.transform.position.z - Hero.position.z).magnitude < 0.5f);

        Engine.SetKey(KeyCode.Alpha6, true);
        Press(KeyCode.Alpha8);
        Engine.SetKey(KeyCode.Alpha6, false);
        Engine.Step();
        Assert.True(CameraControl.tripodMode);
        float height = rig.cam.transform.position.y;
        Engine.SetKey(KeyCode.Alpha7, true);
        Engine.Run(15);
        Engine.SetKey(KeyCode.Alpha7, false);
        Assert.True(rig.cam.transform.position.y < height - 0.3f);
        Engine.SetKey(KeyCode.Alpha6, true);
        Press(KeyCode.Alpha8);
        Engine.SetKey(KeyCode.Alpha6, false);
        Engine.Step();
        Assert.False(CameraControl.tripodMode);
    }

    // the story pedestal's tile
    static bool Pedestal(int x, int y)
    {
        return GodControl.tileObjects[x, y, 0] != null && GodControl.tileObjects[x, y, 0].GetComponent<TileTracker>() != null
            && GodControl.tileObjects[x, y, 0].GetComponent<TileTracker>().storyPedestal;
    }
}
