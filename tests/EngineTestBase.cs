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

    /// <summary>The entry scene's persistent object, with its managers and the fade's CanvasGroup.</summary>
    protected static GameObject BuildPersistentManagers()
    {
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<ManagerLoader>();
        managers.AddComponent<GlobalManager>();
        managers.AddComponent<AudioManager>();
        managers.AddComponent<ModeSelect>();
        CanvasGroup fadeGroup = managers.AddComponent<CanvasGroup>();
        fadeGroup.alpha = 0f;
        managers.AddComponent<FadeController>().m_FadeCanvasGroup = fadeGroup;
        return managers;
    }

    protected static void RunFrames(int count, float deltaTime = 1f / 60f)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame(deltaTime);
    }
}
