using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CoreTests : EngineTestBase
{
    /// <summary>
    /// Only the handlers added in BuildEntryScene write to this log, so a test that never calls it
    /// keeps the log empty.
    /// </summary>
    readonly List<string> m_Events = new List<string>();

    /// <summary>
    /// Builds the entry scene and hands back the managers object. The logging handlers are added
    /// after the managers are built, so scene events raised while building are not logged.
    /// </summary>
    GameObject BuildEntryScene(bool load)
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraManager>();
        GameObject managers = BuildPersistentManagers();
        // The first test passes true and expects build index 1 to load on its own. The loading
        // tests pass false and expect only the scenes they ask for.
        managers.AddComponent<EntryPointLoad>().load = load;
        SceneManager.sceneLoaded += (scene, mode) => m_Events.Add("load " + scene.buildIndex);
        SceneManager.sceneUnloaded += scene => m_Events.Add("unload " + scene.buildIndex);
        return managers;
    }

    [Fact]
    public void StartUpRunsLogosThenLandingPageMusic()
    {
        Image[] logos = new Image[2];
        LandingPageManager landing = null;
        // Builds each scene's content as it loads. Build index 1 gets two fully transparent logos,
        // only the first active, under a LogoFader set to fade in. Build index 2 gets a
        // LandingPageManager whose two clips are each one second long: 44100 samples on one
        // channel at 44100 Hz.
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
                landing = new GameObject("Landing").AddComponent<LandingPageManager>();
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

        // Six frames give start-up time to ask for the logo scene, and only that load should have
        // happened by then.
        RunFrames(6);
        Assert.Equal(new[] { "load 1" }, m_Events);
        float maxAlpha = 0f;
        // Steps one frame at a time, for at most 60 frames, while the first logo is still active,
        // keeping the highest alpha seen. This shows the fade reached full opacity even if the
        // logo is switched off soon after.
        for (int i = 0; i < 60 && logos[0].gameObject.activeSelf; i++) { EngineHost.Frame(); maxAlpha = Mathf.Max(maxAlpha, logos[0].color.a); }
        Assert.True(maxAlpha >= 0.99f);
        // These frames cover the rest of the logo cycle, which must unload the logo scene before
        // loading the landing page.
        RunFrames(360);
        Assert.Equal(new[] { "load 1", "unload 1", "load 2" }, m_Events);
        Assert.Equal(new Color(1.0f, 0.9254f, 0.7568f), Camera.main.backgroundColor);
        AudioSource music = AudioManager.m_Instance.m_MusicAudioSource;
        Assert.Equal("Intro", music.clip.name);
        // The one-second intro clip is expected to have ended within 70 frames, after which the
        // looping clip plays on repeat.
        RunFrames(70);
        Assert.Equal("Loop", music.clip.name);
        Assert.True(music.isPlaying && music.loop);

        // Pressing play should swap the landing scene, build index 2, for build index 3.
        landing.PlayButtonPressed();
        RunFrames(60);
        Assert.Equal(new[] { "load 1", "unload 1", "load 2", "unload 2", "load 3" }, m_Events);
    }

    [Fact]
    public void LoadingQueuesUnloadsBeforeLoadsBehindAFade()
    {
        GameObject managers = BuildEntryScene(false);
        CanvasGroup fade = managers.GetComponent<CanvasGroup>();
        // With the entry scene's load flag off, this request is the only scene event; the
        // assertion shows MainMenu is build index 3.
        LoadingManager.m_Instance.LoadScene("MainMenu", false);
        RunFrames(10);
        Assert.Equal(new[] { "load 3" }, m_Events);

        // The load is asked for before the unload, yet the log must show the unload first. Right
        // after both calls the fade is already fading in.
        LoadingManager.m_Instance.LoadScene(BuildNames.GetBuildIndex("ParentLock"), true);
        LoadingManager.m_Instance.UnloadScene("MainMenu", true);
        Assert.Equal(FadeState.FadingIn, FadeController.GetCurrentFadeState());
        float alphaWhenSceneChanged = -1f;
        // Records the fade group's alpha in the first frame that logs a scene event. That alpha
        // must be 1, so the scene changes happen only while the screen is fully covered. After 120
        // frames the fade must be back at 0 and disabled.
        for (int i = 0; i < 120; i++)
        {
            int before = m_Events.Count;
            EngineHost.Frame();
            if (m_Events.Count > before && alphaWhenSceneChanged < 0f) alphaWhenSceneChanged = fade.alpha;
        }
        Assert.Equal(new[] { "load 3", "unload 3", "load 4" }, m_Events);
        Assert.Equal(1f, alphaWhenSceneChanged);
        Assert.Equal(0f, fade.alpha);
        Assert.Equal(FadeState.Disabled, FadeController.GetCurrentFadeState());
    }

    [Fact]
    public void LoadingSkipsLoadedAndUnknownScenesAndReloads()
    {
        BuildEntryScene(false);
        // SettingsScene is build index 7 per the assertion below. Asking for it again once loaded,
        // or for a name with no build index, must log nothing more.
        LoadingManager.m_Instance.LoadScene("SettingsScene");
        RunFrames(10);
        LoadingManager.m_Instance.LoadScene("SettingsScene");
        LoadingManager.m_Instance.LoadScene("NoSuchScene");
        RunFrames(10);
        Assert.Equal(new[] { "load 7" }, m_Events);

        // A reload logs an unload and a fresh load of the same index, and the scene ends up
        // loaded.
        LoadingManager.m_Instance.ReloadScene("SettingsScene", false);
        RunFrames(10);
        Assert.Equal(new[] { "load 7", "unload 7", "load 7" }, m_Events);
        Assert.True(SceneManager.GetSceneByBuildIndex(7).isLoaded);
    }

    [Fact]
    public void SettingsAreSavedAsJsonAndReadBack()
    {
        // No frame runs between these setters and reading the file, so each setter is expected to
        // save at once.
        GlobalManager first = new GameObject("Global").AddComponent<GlobalManager>();
        first.SetMusicVolume(0.25f);
        first.SetSFXVolume(0.5f);
        first.SaveEndlessHighscore(300);
        first.SaveStickerSet("Animals", 5);
        first.SetLastPlayedLevelName("SizeHard2");
        // German culture writes decimals with a comma and orders dates differently. Saving under
        // it checks that the stored values read back the same, and the finally block restores the
        // culture for other tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { first.SaveLevelInfo(new LevelInfo("ColourEasy1", "Easy", "Colour", new System.DateTime(2026, 3, 4, 17, 6, 7), 4, 2, 3, 1)); }
        finally { CultureInfo.CurrentCulture = culture; }
        string path = Path.Combine(Application.persistentDataPath, "saved", "settings.dat");
        Assert.Contains("\"m_Name\":\"MusicVolume\"", File.ReadAllText(path));

        // A frame passes after the destroy and a new manager is made, so the values below are
        // expected to come back from the saved file.
        Object.Destroy(first.gameObject);
        EngineHost.Frame();
        GlobalManager second = new GameObject("Global").AddComponent<GlobalManager>();
        Assert.Equal(0.25f, second.GetMusicVolume());
        // The SFX volume is stored under the name EffectsVolume; 1 is the fallback if it is
        // missing.
        Assert.Equal(0.5f, second.m_PlayerSettings.GetFloatSetting("EffectsVolume", 1f));
        Assert.Equal(300, second.GetEndlessHighScore());
        Assert.Equal(5, second.GetStickerSet("Animals"));
        Assert.Equal("SizeHard2", second.GetLastPlayedLevelName());
        LevelInfo level = second.GetLevelInfo("ColourEasy1");
        Assert.Equal(new System.DateTime(2026, 3, 4, 17, 6, 7), level.m_DateOfLastPlay);
        Assert.Equal(4, level.m_TotalPlays);
        // An unknown level gives a placeholder named "error" with -1 plays rather than null.
        Assert.Equal("error", second.GetLevelInfo("ColourEasy2").m_LevelName);
        Assert.Equal(-1, second.GetLevelInfo("ColourEasy2").m_TotalPlays);
    }

    [Fact]
    public void UnreadableOrMissingSettingsGiveFreshSettings()
    {
        // Before any file exists, loading yields settings whose float list is null.
        Assert.Null(MonkeyLibrary.LoadSettings("saved", "settings.dat").m_FloatSettings);
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "saved"));
        // A file that is not valid JSON must still leave the manager initialised, with the default
        // music volume of 1.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "saved", "settings.dat"), "{not json");
        GlobalManager global = new GameObject("Global").AddComponent<GlobalManager>();
        Assert.True(global.m_PlayerSettings.m_IsInitialised);
        Assert.Equal(1f, global.GetMusicVolume());
    }
}
