using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a floor (J16-J22): the game scene as the menu starts it, played through the keys the hero's code reads
// (cInput actions bound by ControllerControl: W/A/S/D move, Space steals, LeftShift crouches, Mouse0 uses the gadget).
public class PlayTests : Harness
{
    // ---- the jobs ----

    // J16: a campaign floor, from the menu's Campaign button to the next floor: out of the elevator, a walk (which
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
        LearnToCrouch();

        float goal = GodControl.totalObstacles * GodControl.myScript.burglaryGoal;
        for (int n = 0; n < 60 && GodControl.stolenObstacles < goal; n++)
        {
            Vector2 tile = NearestFurniture();
            WalkTo(tile.x + 0.5f, tile.y + 0.5f);
            Press(KeyCode.Space);
            Engine.Run(3);
        }
        Assert.True(GodControl.stolenObstacles >= goal);
        Assert.True(LevelControl.cCampaign.score >= GodControl.stolenObstacles);

        Vector3 flag = GodControl.myScript.startFlag.transform.position;
        WalkTo(flag.x, flag.z, 0.3f);
        Press(KeyCode.Space);
        Assert.Equal("victory", GodControl.levelStatus);
        Assert.True(Arrive());
        Assert.Equal(1, LevelControl.cBuilding.currentFloor);
        Assert.Equal(1, LevelControl.cCampaign.floorsCompleted);
        Assert.Equal(0, GodControl.stolenObstacles);
    }


    // J19: the sentry of "Young Lava" sees the hero coming, finds a path to him over open floor and walks it.
    [Fact]
    public void SentryThatSeesTheHeroFindsAPathToHimAndWalksIt()
    {
        Challenge(0);
        Assert.True(Arrive());
        Spawn();
        GuardControl guard = Find<GuardControl>();
        // the hero walks toward the sentry until it spots him and sets off on a path to him
        for (int n = 0; n < 100 && !(guard.hasSpottedPlayer && guard.cPath.Count > 1); n++)
            if (!WalkTo(guard.transform.position.x, guard.transform.position.z, 4f, 1)) Engine.Step();
        Assert.True(guard.hasSpottedPlayer && guard.cPath.Count > 1);
        Vector2I from = new Vector2I((int)guard.transform.position.x, (int)guard.transform.position.z);
        List<Vector2I> path = new List<Vector2I>(guard.cPath);
        Assert.True(new Vector2I((int)Hero.position.x, (int)Hero.position.z) == path[path.Count - 1]);
        foreach (Vector2I step in path)
        {
            Assert.Equal("air", GodControl.map[step.x, step.y]);
            Assert.Equal(1, Math.Abs(step.x - from.x) + Math.Abs(step.y - from.y));
            from = step;
        }
        Assert.True(RunUntil(() => (guard.transform.position - Hero.position).magnitude < 1.5f, 300) >= 0);
    }

    // J22: the elevator waits below the floor until Steal, carries the hero up, opens, and the floor is on; the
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
        WalkTo(GodControl.levelWidth / 2f, GodControl.levelHeight / 2f, 0.5f);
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

    // ---- helpers ----

    // the menu of a player who has seen the opening bird, faded in
    void Menu()
    {
        new GameObject("save").AddComponent<JSONPlayerPrefs>();
        JSONPlayerPrefs.SetInt("shownStartupBird", 1);
        JSONPlayerPrefs.Save();
        Engine.Reset(dataPath);
        Engine.Start("menu");
        Engine.Run(60);
    }

    // a challenge of the menu's list, as its popup's button starts it
    void Challenge(int index)
    {
        Menu();
        ChallengeControl.selectedChallenge = ChallengeControl.allChallenges[index];
        blindMenuControl.myScript.ChallengePopupClick(null);
    }

    // the game scene loaded and its floor built, the elevator on its way up
    static bool Arrive()
    {
        RunUntil(() => Application.loadedLevelName == "game" && GodControl.levelStatus != "victory", 400);
        return RunUntil(() => GodControl.levelStatus == "elevator arrive" && !GodControl.initializing, 600) >= 0;
    }

    // out of the elevator: Steal (a second press after 0.75 s in the elevator)
    static void Spawn()
    {
        Engine.Run(30);
        Press(KeyCode.Space);
        Assert.True(RunUntil(() => GodControl.levelStatus == "playing", 200) >= 0);
    }

    // two seconds of walking close the first tip and open the crouch tip; crouching (and standing up) opens eating
    static void LearnToCrouch()
    {
        Vector3 start = Hero.position;
        for (int i = 0; i < 10 && !TutorialControl.canCrouch; i++)
        {
            WalkTo(GodControl.levelWidth / 2f, GodControl.levelHeight / 2f, 0.5f, 30);
            WalkTo(start.x, start.z, 0.5f, 30);
        }
        Press(KeyCode.LeftShift);
        Press(KeyCode.LeftShift);
        Assert.True(TutorialControl.canEat);
    }

    static Transform Hero { get { return GodControl.heroScript.transform; } }

    static void Press(KeyCode key)
    {
        Engine.SetKey(key, true);
        Engine.Step();
        Engine.SetKey(key, false);
        Engine.Step();
    }

    static readonly KeyCode[] moveKeys = { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D };
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

    // holds these movement keys and lets the others go
    static void Hold(params KeyCode[] keys)
    {
        foreach (KeyCode k in moveKeys)
        {
            bool down = keys.Contains(k);
            if (down == held.Contains(k)) continue;
            Engine.SetKey(k, down);
            if (down) held.Add(k); else held.Remove(k);
        }
    }

    // walks the hero to (x, z) with the movement keys, as a player looking through the turned camera would
    // (the keys' directions turn with the camera); true when he stops there
    static bool WalkTo(float x, float z, float near = 0.4f, int limit = 200)
    {
        for (int f = 0; f < limit; f++)
        {
            // where the hero will coast to, about 5 frames from now
            Vector3 p = Hero.position + GodControl.heroScript.GetComponent<Rigidbody>().velocity * 0.15f;
            float dx = x - p.x, dz = z - p.z;
            if (dx * dx + dz * dz < near * near) break;
            float want = Mathf.Atan2(dz, dx), turn = GodControl.heroScript.cameraScript.goalRot * Mathf.PI / 180f;
            KeyCode[] best = null;
            float bestGap = float.MaxValue;
            for (int h = -1; h <= 1; h++)
                for (int v = -1; v <= 1; v++)
                {
                    if (h == 0 && v == 0) continue;
                    float gap = Mathf.Abs((float)Math.IEEERemainder(Mathf.Atan2(v, h) - turn - want, 2 * Math.PI));
                    if (gap >= bestGap) continue;
                    bestGap = gap;
                    var keys = new List<KeyCode>();
                    if (h != 0) keys.Add(h > 0 ? KeyCode.D : KeyCode.A);
                    if (v != 0) keys.Add(v > 0 ? KeyCode.W : KeyCode.S);
                    best = keys.ToArray();
                }
            Hold(best);
            Engine.Step();
        }
        Hold();
        Engine.Run(5);
        Vector3 at = Hero.position;
        return (at.x - x) * (at.x - x) + (at.z - z) * (at.z - z) < near * near * 4f;
    }

    // the furniture tile nearest the hero
    static Vector2 NearestFurniture()
    {
        Vector2 best = new Vector2(-1, -1);
        float bestDistance = float.MaxValue;
        for (int x = 0; x < GodControl.levelWidth; x++)
            for (int y = 0; y < GodControl.levelHeight; y++)
            {
                string tile = GodControl.map[x, y];
                if (tile != "low wall" && tile != "high wall" && tile != "double wall") continue;
                if (GodControl.tileObjects[x, y, 0] == null) continue;
                float d = new Vector2(x + 0.5f - Hero.position.x, y + 0.5f - Hero.position.z).magnitude;
                if (d < bestDistance) { bestDistance = d; best = new Vector2(x, y); }
            }
        return best;
    }
}
