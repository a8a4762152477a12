using System;
using System.IO;
using UnityEngine;

/// <summary>Each test starts from an empty engine with its own persistent data folder.</summary>
public abstract class EngineTestBase : IDisposable
{
    protected EngineTestBase()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    protected static void RunFrames(int count, float deltaTime = 1f / 60f)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame(deltaTime);
    }
}
