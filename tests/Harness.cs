using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the stand-in engine in a fresh temp data folder, with the game's start code installed, as the host does.
public abstract class Harness : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Harness()
    {
        Directory.CreateDirectory(dataPath);
        FreshStatics();
        Engine.Reset(dataPath);
        SceneComposer.Install();
    }

    // every test starts as a new run of the program: the boot flags that a run sets once are clear again
    static void FreshStatics()
    {
        MusicControl.hasSpawned = false;
        MusicControl.initializing = false;
        TransitionControl.firstLoadDone = false;
        SplashScreenControl.performingPreload = false;
        GodControl.initializing = false;
        JSONPlayerPrefs.saveData = null;
    }

    // the live component of this type, as a script finds it in the scene
    protected static T Find<T>() where T : Component
    {
        foreach (GameObject go in Engine.Objects)
        {
            T c = go.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    // runs frames until the condition holds; the frame count it took, or -1 past the limit
    protected static int RunUntil(Func<bool> done, int limit)
    {
        for (int f = 0; f < limit; f++)
        {
            if (done()) return f;
            Engine.Step();
        }
        return done() ? limit : -1;
    }

    public void Dispose()
    {
        Engine.Reset(dataPath);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
