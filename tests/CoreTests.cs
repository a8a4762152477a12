using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CoreTests : EngineTestBase
{
    readonly List<string> m_Events = new List<string>();

    GameObject BuildEntryScene(bool load)
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraManager>();
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<ManagerLoader>();
        managers.AddComponent<GlobalManager>();
        managers.AddComponent<AudioManager>();
        managers.AddComponent<ModeSelect>();
        CanvasGroup fadeGroup = managers.AddComponent<CanvasGroup>();
        fadeGroup.alpha = 0f;
        managers.AddComponent<FadeController>().m_FadeCanvasGroup = fadeGroup;
        managers.AddComponent<EntryPointLoad>().load = load;
        SceneManager.sceneLoaded += (scene, mode) => m_Events.Add("load " + scene.buildIndex);
        SceneManager.sceneUnloaded += scene => m_Events.Add("unload " + scene.buildIndex);
        return managers;
    }

    [Fact]
    public void StartUpRunsLogosThenLandingPageMusic()
    {
        Image[] logos = new Image[2];
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex == 1)
            {
                GameObject canvas = new GameObject("Canvas");
                for (int i = 0; i < 2; i++)
                {
                    logos[i] = new GameObject("Logo" + i).AddComponent<Image>();
                    logos[i].transform.SetParent(canvas.transform);
                    logos[i].color = new Color(1f, 1f, 1f, 0f);
                    logos[i].gameObject.SetActive(i == 0);
                }
                LogoFader fader = canvas.AddComponent<LogoFader>();
                fader.m_LogosToCycle = logos;
                fader.m_IsCyclingLogos = true;
                fader.m_FadingIn = true;
            }
            else if (scene.buildIndex == 2)
            {
                LandingPageManager landing = new GameObject("Landing").AddComponent<LandingPageManager>();
                landing.m_IntroMusic = AudioClip.Create("Intro", 44100, 1, 44100, false);
                landing.m_LoopingMusic = AudioClip.Create("Loop", 44100, 1, 44100, false);
            }
        };
        GameObject managers = BuildEntryScene(true);
        Assert.NotNull(managers.GetComponent<InputManager>());
        Assert.NotNull(managers.GetComponent<LoadingManager>());
        Assert.NotNull(managers.GetComponent<StickerCollection>());
        Assert.NotNull(managers.GetComponent<LevelRecords>());
        Assert.NotNull(UnityEngine.EventSystems.EventSystem.current);
        Assert.True(GlobalManager.m_Instance.m_PlayerSettings.m_IsInitialised);

        RunFrames(6);
        Assert.Equal(new[] { "load 1" }, m_Events);
        float maxAlpha = 0f;
        for (int i = 0; i < 60 && logos[0].gameObject.activeSelf; i++) { EngineHost.Frame(); maxAlpha = Mathf.Max(maxAlpha, logos[0].color.a); }
        Assert.True(maxAlpha >= 0.99f);
        RunFrames(360);
        Assert.Equal(new[] { "load 1", "unload 1", "load 2" }, m_Events);
        Assert.Equal(new Color(1.0f, 0.9254f, 0.7568f), Camera.main.backgroundColor);
        AudioSource music = AudioManager.m_Instance.m_MusicAudioSource;
        Assert.Equal("Intro", music.clip.name);
        RunFrames(70);
        Assert.Equal("Loop", music.clip.name);
        Assert.True(music.isPlaying && music.loop);
    }
}
