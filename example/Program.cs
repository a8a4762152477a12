// The start: plays Unity's part for the entry scene, the logo scene and the landing page, the way
// their scene files would build them, then runs frames and prints what happens. Once the looping
// music plays, it presses the landing page's button, which leads on to the main menu.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // This is filled in by the sceneLoaded handler when the landing page loads. The frame loop
        // presses the page's button through this variable.
        LandingPageManager landing = null;
        // The handler runs on every scene load and compares build indices looked up by name in
        // BuildNames, so each scene's contents are made as soon as that scene loads.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("Loaded scene " + scene.buildIndex + " (" + BuildNames.s_SceneNames[scene.buildIndex] + ")");
            if (scene.buildIndex == BuildNames.GetBuildIndex("LogoScene")) BuildLogoScene();
            if (scene.buildIndex == BuildNames.GetBuildIndex("LandingPage")) landing = BuildLandingPage();
        };
        SceneManager.sceneUnloaded += scene =>
            Console.WriteLine("Unloaded scene " + scene.buildIndex + " (" + BuildNames.s_SceneNames[scene.buildIndex] + ")");

        // The entry scene is built directly, before the first frame, rather than through the
        // handler.
        BuildEntryScene();
        // This holds the clip last reported, so each new clip is printed once however many frames
        // it plays.
        AudioClip playing = null;
        // 720 frames run in all (60 × 12).
        for (int frame = 0; frame < 60 * 12; frame++)
        {
            EngineHost.Frame();
            AudioSource music = AudioManager.m_Instance.m_MusicAudioSource;
            if (music.isPlaying && music.clip != playing)
            {
                playing = music.clip;
                Console.WriteLine("Music playing: " + playing.name + (music.loop ? " (looping)" : ""));
                // The press comes on the first frame a looping clip is seen. Because playing now
                // holds that clip, later frames of the same clip don't press again.
                if (music.loop) landing.PlayButtonPressed();
            }
        }
        // This shows the colour the camera ended on, after any CameraManager transition.
        Console.WriteLine("Camera background: " + Camera.main.backgroundColor);
    }

    static void BuildEntryScene()
    {
        // Camera.main finds the camera through the MainCamera tag. The Camera is added before
        // CameraManager, whose Awake takes the object's Camera when m_Camera is unset.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraManager>();

        GameObject managers = new GameObject("Managers");
        managers.AddComponent<ManagerLoader>();
        managers.AddComponent<GlobalManager>().m_Camera = camera.GetComponent<Camera>();
        managers.AddComponent<AudioManager>();
        managers.AddComponent<ModeSelect>();
        GameObject fade = new GameObject("Fade");
        fade.transform.SetParent(managers.transform);
        // The fade overlay starts fully clear, and FadeController leaves alpha alone until a fade
        // is triggered.
        CanvasGroup fadeGroup = fade.AddComponent<CanvasGroup>();
        fadeGroup.alpha = 0f;
        // FadeController's Update does nothing while the group is null, so assigning it straight
        // after AddComponent is in time for the first frame.
        managers.AddComponent<FadeController>().m_FadeCanvasGroup = fadeGroup;
        managers.AddComponent<EntryPointLoad>().load = true;
    }

    static void BuildLogoScene()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        Image[] logos = new Image[2];
        for (int i = 0; i < logos.Length; i++)
        {
            GameObject logo = new GameObject("Logo" + (i + 1));
            logo.transform.SetParent(canvas.transform);
            logos[i] = logo.AddComponent<Image>();
            // Each logo starts transparent and only the first is active, for LogoFader to fade in
            // and cycle.
            logos[i].color = new Color(1f, 1f, 1f, 0f);
            logo.SetActive(i == 0);
        }
        LogoFader fader = canvas.AddComponent<LogoFader>();
        fader.m_LogosToCycle = logos;
        fader.m_IsCyclingLogos = true;
        fader.m_FadingIn = true;
    }

    static LandingPageManager BuildLandingPage()
    {
        LandingPageManager landing = new GameObject("LandingPage").AddComponent<LandingPageManager>();
        // 44100 × 2 samples at 44100 Hz on one channel make a 2-second intro; the loop below is 4
        // seconds.
        landing.m_IntroMusic = AudioClip.Create("Intro", 44100 * 2, 1, 44100, false);
        landing.m_LoopingMusic = AudioClip.Create("Loop", 44100 * 4, 1, 44100, false);
        return landing;
    }
}
