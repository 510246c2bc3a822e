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
        Engine.Reset(dataPath);
        SceneComposer.Install();
    }

    public void Dispose()
    {
        Engine.Reset(dataPath);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
