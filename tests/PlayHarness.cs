using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// What the play tests share: the menu, a floor reached from it, and the hero walked and steered with the keys.
public abstract class PlayHarness : Harness
{

    // the menu of a player who has seen the opening bird, faded in (a new run opens on its main page); with
    // experience, a player who has also walked past the first tip, so the campaign's floors are no longer the safe one
    protected void Menu(float experience = 0f)
    {
        FreshStatics();
        new GameObject("save").AddComponent<JSONPlayerPrefs>();
        JSONPlayerPrefs.SetInt("shownStartupBird", 1);
        if (experience > 0f)
        {
            JSONPlayerPrefs.SetFloat("Experience Points", experience);
            JSONPlayerPrefs.SetInt("tutorial_player move", 1);
        }
        JSONPlayerPrefs.Save();
        Engine.Reset(dataPath);
        Engine.Start("menu");
        Engine.Run(60);
    }

    // a campaign started from the menu's Campaign button, its first floor built and the hero out of the elevator
    protected void Campaign(float experience = 0f)
    {
        Menu(experience);
        blindMenuControl menu = blindMenuControl.myScript;
        menu.campaignButton.m_buttonClickDelegate(menu.campaignButton);
        Assert.True(Arrive());
        Spawn();
    }

    // the tiles of the floor where this holds
    protected static List<Vector2> Tiles(Func<int, int, bool> where)
    {
        var tiles = new List<Vector2>();
        for (int x = 0; x < GodControl.levelWidth; x++)
            for (int y = 0; y < GodControl.levelHeight; y++)
                if (where(x, y)) tiles.Add(new Vector2(x, y));
        return tiles;
    }

    // the menu's Campaign button, then Continue, with the save on the given floor of building 7 (with gadget slots, by
    // a player who has read the first tips)
    protected void ContinueBuilding7(int floor, int slots = 0)
    {
        Menu(slots > 0 ? 1f : 0f);
        if (slots > 0) JSONPlayerPrefs.SetInt("tutorial_player start", 1);
        PlayerPrefs.SetInt("SavedGameExists", 1);
        PlayerPrefs.SetInt("SG_buildingsCompleted", 6);
        PlayerPrefs.SetInt("SG_currentFloor", floor);
        PlayerPrefs.SetFloat("SG_health", 1f);
        PlayerPrefs.SetInt("SG_inventorySlots", slots);
        blindMenuControl menu = blindMenuControl.myScript;
        menu.campaignButton.m_buttonClickDelegate(menu.campaignButton);
        Engine.Run(30);
        blindGUIButton resume = (blindGUIButton)MenuControllerControl.currentButtons.Find(b => b.name != "Back Button");
        resume.m_buttonClickDelegate(resume);
        Assert.True(Arrive());
        Assert.Equal(floor + 1, GodControl.endingLevel);
    }

    // a challenge of the menu's list, as its popup's button starts it
    protected void Challenge(int index)
    {
        Menu();
        ChallengeControl.selectedChallenge = ChallengeControl.allChallenges[index];
        blindMenuControl.myScript.ChallengePopupClick(null);
    }

    // the game scene loaded and its floor built, the elevator on its way up
    protected static bool Arrive()
    {
        RunUntil(() => Application.loadedLevelName == "game" && GodControl.levelStatus != "victory", 400);
        return RunUntil(() => GodControl.levelStatus == "elevator arrive" && !GodControl.initializing, 600) >= 0;
    }

    // out of the elevator: Steal (a second press after 0.75 s in the elevator)
    protected static void Spawn()
    {
        Engine.Run(30);
        Press(KeyCode.Space);
        Assert.True(RunUntil(() => GodControl.levelStatus == "playing", 200) >= 0);
    }

    // two seconds of walking close the first tip and open the crouch tip; crouching (and standing up) opens eating
    protected static void LearnToCrouch()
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

    protected static Transform Hero { get { return GodControl.heroScript.transform; } }

    static readonly KeyCode[] moveKeys = { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D };
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

    // holds these movement keys and lets the others go
    protected static void Hold(params KeyCode[] keys)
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
    protected static bool WalkTo(float x, float z, float near = 0.4f, int limit = 200)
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
    protected static Vector2 NearestFurniture()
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
