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
            GoTo(GodControl.levelWidth / 2f, GodControl.levelHeight / 2f, 0.5f);
            GoTo(start.x, start.z, 0.5f);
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
    // (the keys' directions turn with the camera), until he is there or something stops him; true when he stops there
    protected static bool WalkTo(float x, float z, float near = 0.4f, int limit = 200)
    {
        Vector3 was = Hero.position;
        for (int f = 0; f < limit; f++)
        {
            // where the hero will coast to, about 5 frames from now
            Vector3 p = Hero.position + GodControl.heroScript.GetComponent<Rigidbody>().velocity * 0.15f;
            float dx = x - p.x, dz = z - p.z;
            if (dx * dx + dz * dz < near * near) break;
            if (f % 15 == 14)
            {
                if ((Hero.position - was).magnitude < 0.05f) break;
                was = Hero.position;
            }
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

    // walks the hero round the furniture and walls (and two tiles off the threats given) to (x, z): tile by tile over
    // the open floor to the open tile nearest it, then straight on; true when he stops there
    protected static bool GoTo(float x, float z, float near = 0.4f, params Vector3[] threats)
    {
        Route(t => (t - new Vector2(x, z)).magnitude, threats, 2f, 1000);
        return WalkTo(x, z, near);
    }

    // runs a few tiles toward the open tile farthest from the threats, by a way that keeps three tiles off them (or no
    // nearer than he is); stands a moment if there is no such way
    protected static void Flee(params Vector3[] threats)
    {
        if (Route(t => -Off(t, threats), threats, 3f, 5) == 0) Engine.Run(15);
    }

    // how far a point of the floor is from the nearest threat
    static float Off(Vector2 p, Vector3[] threats)
    {
        float off = float.MaxValue;
        foreach (Vector3 t in threats) off = Mathf.Min(off, (p - new Vector2(t.x, t.z)).magnitude);
        return off;
    }

    // walks up to `steps` tiles of the way over the open floor (a search of the map; tiles nearer the threats than
    // `keepOff` and than the hero is count as closed) to the reached tile whose centre scores least; the tiles walked
    static int Route(Func<Vector2, float> score, Vector3[] threats, float keepOff, int steps)
    {
        keepOff = Mathf.Min(keepOff, Off(new Vector2(Hero.position.x, Hero.position.z), threats));
        var from = new Dictionary<Vector2, Vector2>();
        Vector2 start = new Vector2(Mathf.Floor(Hero.position.x), Mathf.Floor(Hero.position.z)), best = start;
        var open = new Queue<Vector2>();
        open.Enqueue(start);
        from[start] = start;
        while (open.Count > 0)
        {
            Vector2 t = open.Dequeue();
            if (score(t + Vector2.one * 0.5f) < score(best + Vector2.one * 0.5f)) best = t;
            foreach (Vector2 step in new[] { Vector2.right, -Vector2.right, Vector2.up, -Vector2.up })
            {
                Vector2 n = t + step;
                if (n.x < 0 || n.y < 0 || n.x >= GodControl.levelWidth || n.y >= GodControl.levelHeight || from.ContainsKey(n)) continue;
                string tile = GodControl.map[(int)n.x, (int)n.y];
                if ((tile != "air" && tile != "door" && tile != "player") || Off(n + Vector2.one * 0.5f, threats) < keepOff) continue;
                from[n] = t;
                open.Enqueue(n);
            }
        }
        var route = new List<Vector2>();
        for (Vector2 t = best; t != start; t = from[t]) route.Insert(0, t);
        foreach (Vector2 t in route.Take(steps)) WalkTo(t.x + 0.5f, t.y + 0.5f, 0.3f, 60);
        return Math.Min(route.Count, steps);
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
