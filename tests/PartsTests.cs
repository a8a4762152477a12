using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A component whose fields MonkeyLibrary fills from its own object and from "Target".</summary>
public class AutoAssignedParts : MonoBehaviour
{
    [AutoAssign] public Image m_Image;
    [AutoAssign("Target")] public Camera m_Camera;
}

public class PartsTests : EngineTestBase
{
    static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000f), 1, 1000, false); }

    static AudioManager Managers()
    {
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<GlobalManager>();
        return managers.AddComponent<AudioManager>();
    }

    static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>An AnimatedSprite with a looping Idle and a one-shot Pop, two 0.1 s frames each, Idle0 showing.</summary>
    static AnimatedSprite MakeSprite(Transform parent)
    {
        GameObject go = Child("Sprite", parent);
        AnimatedSprite sprite = go.AddComponent<AnimatedSprite>();
        sprite.m_Animations = new[] { Frames("Idle", true, go), Frames("Pop", false, go) };
        sprite.m_Animations[0].m_Frames[0].m_Frame.SetActive(true);
        return sprite;
    }

    static SpriteAnimation Frames(string name, bool loop, GameObject sprite)
    {
        AnimationFrame[] frames = new AnimationFrame[2];
        for (int i = 0; i < 2; i++) frames[i] = new AnimationFrame { m_Frame = Child(name + i, sprite.transform, false), m_Duration = 0.1f };
        return new SpriteAnimation { m_AnimationName = name, m_Loop = loop, m_Frames = frames };
    }

    static string Showing(AnimatedSprite sprite)
    {
        List<string> shown = new List<string>();
        foreach (Transform frame in sprite.transform) if (frame.gameObject.activeSelf) shown.Add(frame.name);
        return string.Join(",", shown);
    }

    static BalloonController Balloon(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        BalloonController balloon = go.AddComponent<BalloonController>();
        balloon.m_StringTransform = Child("String", go.transform).transform;
        balloon.m_StringTransform.localPosition = new Vector3(0f, -50f, 0f);
        balloon.m_Button = go.AddComponent<Button>();
        balloon.m_Button.onClick.AddListener(balloon.TriggerPop);
        balloon.m_ButtonImage = go.AddComponent<Image>();
        balloon.m_BalloonAnimatedSprite = MakeSprite(go.transform);
        balloon.m_BalloonMipAnimatedSprite = MakeSprite(go.transform);
        balloon.m_StringAnimatedSprite = MakeSprite(balloon.m_StringTransform);
        balloon.m_StringMipAnimatedSprite = MakeSprite(balloon.m_StringTransform);
        balloon.m_PopSoundFirstVariation = Clip("Pop1", 1f);
        balloon.m_PopSoundSecondVariation = Clip("Pop2", 1f);
        balloon.m_IsActive = true;
        return balloon;
    }

    /// <summary>A 1920-high canvas, four layers, two balloons of each colour; paths of 2120 at 212 a second.</summary>
    static BalloonGenerator Generator(float width, int prewarm)
    {
        RectTransform canvas = new GameObject("Canvas").AddComponent<RectTransform>();
        canvas.sizeDelta = new Vector2(width, 1920f);
        BalloonGenerator generator = canvas.gameObject.AddComponent<BalloonGenerator>();
        generator.m_CanvasRectTransform = canvas;
        generator.m_Layer1 = Child("Layer1", canvas).transform;
        generator.m_Layer2 = Child("Layer2", canvas).transform;
        generator.m_Layer3 = Child("Layer3", canvas).transform;
        generator.m_Layer4 = Child("Layer4", canvas).transform;
        generator.m_RedBalloons = new[] { Balloon("Red0"), Balloon("Red1") };
        generator.m_YellowBalloons = new[] { Balloon("Yellow0"), Balloon("Yellow1") };
        generator.m_GreenBalloons = new[] { Balloon("Green0"), Balloon("Green1") };
        BalloonGenerationSettings settings = generator.m_BalloonGenerationSettings;
        settings.m_NumberOfPrewarmBalloons = prewarm;
        settings.m_StartingOffsetFromBottom = settings.m_EndingOffsetFromTop = 100f;
        settings.m_MinimumTimeBeforeDeployingNewBalloon = settings.m_MaximumTimeBeforeDeployingNewBalloon = 2f;
        settings.m_MinimumSpeed = settings.m_MaximumSpeed = 212f;
        settings.m_MinimumBalloonSize = settings.m_MaximumBalloonSize = 0.2f;
        generator.m_Prewarm = true;
        return generator;
    }

    [Fact]
    public void BalloonsSpawnPrewarmedInTurnRiseSwaySwitchOffAndPop()
    {
        AudioManager audio = Managers();
        BalloonGenerator generator = Generator(1080f, 3);
        generator.m_BalloonGenerationSettings.m_MinimumSway = generator.m_BalloonGenerationSettings.m_MaximumSway = 20f;
        BalloonController yellow0 = generator.m_YellowBalloons[0], yellow1 = generator.m_YellowBalloons[1];
        BalloonController green0 = generator.m_GreenBalloons[0], green1 = generator.m_GreenBalloons[1], red0 = generator.m_RedBalloons[0];
        EngineHost.Frame(0.1f);
        // Colours follow Red: prewarmed yellow, green, red at 0, 1/3 and 2/3 of the way; then yellow again.
        Assert.Equal(new[] { -1060f, -1060f + 2120f / 3f, -1060f + 4240f / 3f, -1060f },
            Array.ConvertAll(new[] { yellow0, green0, red0, yellow1 }, b => b.transform.localPosition.y), new RoundedComparer());
        foreach (BalloonController balloon in new[] { yellow0, green0, red0, yellow1 })
        {
            Assert.InRange(balloon.transform.localPosition.x, -560f, 560f);
            Assert.Same(generator.m_Layer1, balloon.transform.parent);
            Assert.True(balloon.m_BalloonMipAnimatedSprite.gameObject.activeSelf && !balloon.m_BalloonAnimatedSprite.gameObject.activeSelf);
        }
        Assert.False(green1.gameObject.activeSelf);

        generator.m_BalloonGenerationSettings.m_MinimumBalloonSize = generator.m_BalloonGenerationSettings.m_MaximumBalloonSize = 0.5f;
        float lastY = yellow0.transform.localPosition.y, minX = float.MaxValue, maxX = float.MinValue;
        for (int i = 0; i < 19; i++)
        {
            EngineHost.Frame(0.1f);
            Assert.True(yellow0.transform.localPosition.y > lastY);
            lastY = yellow0.transform.localPosition.y;
            minX = Math.Min(minX, yellow0.transform.localPosition.x);
            maxX = Math.Max(maxX, yellow0.transform.localPosition.x);
        }
        Assert.True(maxX - minX > 5f);
        Assert.False(green1.gameObject.activeSelf);
        RunFrames(2, 0.1f);
        Assert.Same(generator.m_Layer4, green1.transform.parent);
        Assert.True(green1.m_BalloonAnimatedSprite.gameObject.activeSelf && !green1.m_BalloonMipAnimatedSprite.gameObject.activeSelf);
        RunFrames(13, 0.1f);
        Assert.False(red0.gameObject.activeSelf);
        Assert.True(green0.gameObject.activeSelf);

        yellow1.m_Button.onClick.Invoke();
        yellow1.m_Button.onClick.Invoke();
        AudioSource[] popping = Array.FindAll(audio.m_EffectsAudioPool, s => s.isPlaying);
        Assert.Single(popping);
        Assert.Contains(popping[0].clip.name, new[] { "Pop1", "Pop2" });
        Assert.InRange(popping[0].pitch, 0.8f, 1.2f);
        Assert.False(yellow1.m_Button.interactable || yellow1.m_ButtonImage.raycastTarget);
        float y = yellow1.transform.localPosition.y, stringY = yellow1.m_StringTransform.position.y;
        EngineHost.Frame(0.1f);
        Assert.Equal("Pop0", Showing(yellow1.m_BalloonMipAnimatedSprite));
        RunFrames(3, 0.1f);
        Assert.Equal("Pop1", Showing(yellow1.m_BalloonMipAnimatedSprite));
        Assert.Equal(y, yellow1.transform.localPosition.y);
        Assert.True(yellow1.m_StringTransform.position.y < stringY);
    }

    class RoundedComparer : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Math.Abs(a - b) < 0.01f; }
        public int GetHashCode(float value) { return 0; }
    }

    [Fact]
    public void BalloonTooCloseToTheLastIsMovedByTheGapAndColoursWrapToRed()
    {
        Managers();
        BalloonGenerator generator = Generator(0f, 4);
        generator.m_BalloonGenerationSettings.m_MinimumDistanceBetweenSpawns = 300f;
        EngineHost.Frame(0.1f);
        BalloonController[] inTurn = { generator.m_YellowBalloons[0], generator.m_GreenBalloons[0], generator.m_RedBalloons[0], generator.m_YellowBalloons[1], generator.m_GreenBalloons[1] };
        Assert.Equal(new[] { 300f, 0f, 300f, 0f, 300f }, Array.ConvertAll(inTurn, b => b.transform.localPosition.x));
    }

    [Fact]
    public void AudioPlaysPooledEffectsVoiceLoopGenericAndLevelClips()
    {
        AudioManager audio = Managers();
        AudioSource[] pool = audio.m_EffectsAudioPool;
        audio.m_GenericSounds = new[] { new GenericSound { audioClip = Clip("Generic", 1f) } };
        new GameObject("Jingle").AddComponent<PlayAudioOnStart>().m_AudioClip = Clip("Jingle", 0.05f);
        LevelAudioManager level = new GameObject("LevelAudio").AddComponent<LevelAudioManager>();
        level.m_GoalCompleteClips = new[] { Clip("Goal1", 1f), Clip("Goal2", 1f) };
        level.m_ObjectAppearedClip = Clip("Appeared", 1f);
        level.m_LevelCompleteClip = Clip("Complete", 1f);
        level.m_TimeIsUp = Clip("TimeUp", 1f);
        level.m_InGameMusicAudioClip = Clip("InGame", 5f);
        EngineHost.Frame(0.1f);
        Assert.Equal("Jingle", pool[0].clip.name);
        LevelAudioManager.PlayGoalCompleteAudio(null);
        EngineHost.Frame(0.1f);
        // The jingle has ended, so its source is the first idle one; once all six are busy the
        // time-up clip cuts the longest-playing source, the first goal clip.
        LevelAudioManager.PlayGoalCompleteAudio(null);
        LevelAudioManager.PlayGoalCompleteAudio(null);
        level.PlayObjectAppearedAudio();
        level.PlayLevelCompleteAudio();
        AudioManager.PlayGenericSound((GenericSoundType)0);
        LevelAudioManager.PlayTimeIsUpAudio();
        Assert.Equal(new[] { "Goal2", "TimeUp", "Goal1", "Appeared", "Complete", "Generic" }, Array.ConvertAll(pool, s => s.clip.name));
        Assert.All(pool, s => Assert.True(s.isPlaying));

        AudioManager.PlaySound(Clip("Hello", 1f), false, 0f, SoundType.Voice);
        AudioManager.PlayLoopingAudioClip(Clip("Birds", 1f));
        Assert.Equal("Hello", audio.m_VoiceAudioSource.clip.name);
        Assert.Equal("InGame", audio.m_MusicAudioSource.clip.name);
        RunFrames(10, 0.2f);
        Assert.False(audio.m_VoiceAudioSource.isPlaying);
        Assert.True(audio.m_LoopingBackgroundAudio.isPlaying && audio.m_LoopingBackgroundAudio.clip.name == "Birds");
    }

    [Fact]
    public void QueuedMusicWaitsOrFadesLinearlyAndVoiceLinesPlayInOrder()
    {
        AudioManager audio = Managers();
        AudioSource music = audio.m_MusicAudioSource, voice = audio.m_VoiceAudioSource;
        AudioManager.QueueMusic(Clip("First", 1f), MusicTransitionType.PlayAfter, false, false);
        AudioManager.QueueMusic(Clip("Second", 2f), MusicTransitionType.PlayAfter, true, false);
        AudioManager.QueueVoiceLine(Clip("Red", 0.5f), MusicTransitionType.PlayAfter, false);
        AudioManager.QueueVoiceLine(Clip("Square", 0.5f), MusicTransitionType.PlayAfter, false);
        EngineHost.Frame(0.1f);
        Assert.Equal(("First", "Red"), (music.clip.name, voice.clip.name));
        RunFrames(8, 0.1f);
        Assert.Equal(("First", "Square"), (music.clip.name, voice.clip.name));
        RunFrames(3, 0.1f);
        Assert.Equal("Second", music.clip.name);
        Assert.True(music.loop);

        AudioManager.QueueMusic(Clip("Third", 1f), MusicTransitionType.FadeImmediately, false, false, 0.5f);
        RunFrames(2, 0.1f);
        Assert.Equal(0.8f, music.volume, 3);
        EngineHost.Frame(0.1f);
        Assert.Equal(0.6f, music.volume, 3);
        Assert.Equal("Second", music.clip.name);
        RunFrames(4, 0.1f);
        Assert.Equal("Third", music.clip.name);
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void InputManagerClassifiesTouchesFollowsFingersAndHoldableMarksAStillPress()
    {
        new GameObject("Input").AddComponent<InputManager>();
        GameObject sticker = new GameObject("Sticker");
        sticker.transform.position = new Vector3(300f, 300f, 0f);
        sticker.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
        Holdable holdable = sticker.AddComponent<Holdable>();
        Vector2 centre = new Vector2(500f, 500f);
        InputType Gesture(int frames, Vector2 from, Vector2 to)
        {
            for (int i = 0; i <= frames; i++)
            {
                Input.SetTouches(new Touch { fingerId = 0, position = from + (to - from) * (i / (float)frames) });
                EngineHost.Frame(0.05f);
            }
            Input.SetTouches();
            EngineHost.Frame(0.05f);
            return InputManager.GetInputType();
        }
        Assert.Equal(InputType.Tap, Gesture(2, centre, centre));
        Assert.Equal(InputType.Swipe, Gesture(6, centre, new Vector2(400f, 600f)));
        Assert.Equal(SwipeDirection.UpLeft, InputManager.GetSwipeDirection());
        Assert.Equal(InputType.Swipe, Gesture(6, centre, new Vector2(500f, 300f)));
        Assert.Equal(SwipeDirection.Down, InputManager.GetSwipeDirection());
        Assert.Equal(InputType.Drag, Gesture(24, centre, new Vector2(700f, 500f)));
        Assert.Equal(InputType.None, Gesture(24, centre, centre));

        Input.SetTouches(new Touch { fingerId = 4, position = new Vector2(310f, 290f) });
        RunFrames(4, 0.05f);
        Assert.False(holdable.m_IsBeingHeld);
        RunFrames(2, 0.05f);
        Assert.True(holdable.m_IsBeingHeld);
        Assert.Equal(new Vector3(310f, 290f, 0f), InputManager.GetInputStartPosition());
        Input.SetTouches(new Touch { fingerId = 4, position = new Vector2(330f, 290f) });
        EngineHost.Frame(0.05f);
        Assert.False(holdable.m_IsBeingHeld);

        Input.SetTouches(new Touch { fingerId = 4, position = new Vector2(330f, 290f) }, new Touch { fingerId = 9, position = new Vector2(900f, 100f) });
        InputManager.SetTouchAtPositionToCurrentID(new Vector2(900f, 100f));
        EngineHost.Frame(0.05f);
        Assert.Equal(9, InputManager.GetCurrentInputID());
        Assert.Equal(new Vector3(900f, 100f, 0f), InputManager.GetCurrentInputPosition());
        Assert.Equal(2, InputManager.GetCurrentInputPositions().Length);
        Input.SetTouches(new Touch { fingerId = 4, position = new Vector2(330f, 290f) });
        EngineHost.Frame(0.05f);
        Assert.Equal(InputManager.NO_INPUT_ID, InputManager.GetCurrentInputID());

        Input.SetTouches();
        EngineHost.Frame(0.05f);
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(290f, 320f) });
        RunFrames(6, 0.05f);
        Assert.True(holdable.m_IsBeingHeld);
        Input.SetTouches();
        EngineHost.Frame(0.05f);
        Assert.False(holdable.m_IsBeingHeld || InputManager.GetIsReceivingInput());
    }

    [Fact]
    public void AnimatedSpriteStepsByDurationStopsOnLastFrameAndTakesForcedAndTriggeredAnimations()
    {
        AnimatedSprite sprite = MakeSprite(null);
        sprite.m_Animations[0].m_Frames[1].m_Duration = 0.25f;
        EngineHost.Frame(0.1f);
        RunFrames(2, 0.1f);
        Assert.Equal("Idle1", Showing(sprite));
        EngineHost.Frame(0.1f);
        Assert.Equal("Idle0", Showing(sprite));
        sprite.TriggerAnimation((int)ANIMATION_TYPES_NAMES.Pop);
        EngineHost.Frame(0.1f);
        Assert.Equal("Pop0", Showing(sprite));
        RunFrames(4, 0.1f);
        Assert.Equal("Pop1", Showing(sprite));
        Assert.False(sprite.m_IsPlaying);
        sprite.ForceAnimation("Idle");
        Assert.Equal("Idle0", Showing(sprite));
        Assert.True(sprite.m_IsPlaying);
    }

    [Fact]
    public void VisualHelpersScalePulseLeanLayOutFadeAttachAndCount()
    {
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        new GameObject("Global").AddComponent<GlobalManager>().m_Camera = camera;
        AttachCameraToCanvas attach = new GameObject("UI").AddComponent<AttachCameraToCanvas>();
        attach.m_Canvas = attach.gameObject.AddComponent<Canvas>();
        GameObject mesh = new GameObject("Mesh");
        mesh.AddComponent<MeshFilter>().mesh.triangles = new int[36];
        mesh.AddComponent<MechCount>();
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { EngineHost.Frame(); }
        finally { Console.SetOut(console); }
        Assert.Same(camera, attach.m_Canvas.worldCamera);

        ActivationTiming timing = new GameObject("Shape").AddComponent<ActivationTiming>();
        timing.m_TargetScale = Vector3.one * 2f;
        timing.Activate();
        EngineHost.Frame(0.125f);
        Assert.Equal(Vector3.one, timing.transform.localScale);
        RunFrames(2, 0.125f);
        Assert.Equal(Vector3.one * 2f, timing.transform.localScale);
        timing.Deactivate();
        EngineHost.Frame(0.1f);
        Assert.Equal(Vector3.one * 2f, timing.transform.localScale);
        RunFrames(2, 0.125f);
        Assert.False(timing.gameObject.activeSelf);

        PulseScale pulse = new GameObject("Pulse").AddComponent<PulseScale>();
        EngineHost.Frame(0.5f);
        Assert.Equal(1.025f, pulse.transform.localScale.x, 4);
        EngineHost.Frame(0.6f);
        Assert.Equal(1.05f, pulse.transform.localScale.x, 4);
        EngineHost.Frame(1.1f);
        Assert.Equal(1f, pulse.transform.localScale.x, 4);

        GameObject block = new GameObject("Block");
        block.SetActive(false);
        block.transform.position = new Vector3(4f, -2f, 0f);
        QuadShadows shadows = block.AddComponent<QuadShadows>();
        shadows.m_MainBlock = block;
        shadows.m_IntShadow = Child("Int", block.transform);
        shadows.m_ExtShadow = Child("Ext", block.transform);
        shadows.m_IntShadow.transform.localPosition = Vector3.zero;
        shadows.m_ExtShadow.transform.localPosition = new Vector3(0f, 0f, 0.5f);
        block.SetActive(true);
        ConfettiController confetti = new GameObject("Confetti").AddComponent<ConfettiController>();
        confetti.m_DistanceBetweenSources = 4f;
        confetti.m_ConfettiSources = new[] { new GameObject("C0"), new GameObject("C1"), new GameObject("C2"), new GameObject("C3") };
        GameObject fadeParent = new GameObject("FadeCanvas");
        GameObject fade = Child("Fade", fadeParent.transform, false);
        Child("Page", fadeParent.transform);
        SceneFadeIn fadeIn = fade.AddComponent<SceneFadeIn>();
        fadeIn.m_CanvasGroup = fade.AddComponent<CanvasGroup>();
        fade.SetActive(true);
        Assert.Same(fade.transform, fadeParent.transform.GetChild(1));
        EngineHost.Frame(0.5f);
        // The block sits right of and below the centre, so both shadows lean right and down, the
        // outer one further.
        Vector3 inner = shadows.m_IntShadow.transform.localPosition, outer = shadows.m_ExtShadow.transform.localPosition;
        Assert.True(outer.x > inner.x && inner.x > 0f && outer.y < inner.y && inner.y < 0f && outer.z == 0.5f);
        float left = -5f * 16f / 9f + 2f;
        Vector3[] placed = Array.ConvertAll(confetti.m_ConfettiSources, c => c.transform.position);
        Assert.Equal(new[] { new Vector3(left, 7f, -5f), new Vector3(0f, 7f, -5f), new Vector3(-left, 7f, -5f) }, new[] { placed[0], placed[1], placed[2] });
        Assert.False(confetti.m_ConfettiSources[3].activeSelf);
        Assert.Equal(0.5f, fadeIn.m_CanvasGroup.alpha, 4);
        RunFrames(2, 0.5f);
        Assert.False(fade.activeSelf);
        Assert.Contains("12", log.ToString().Split(Environment.NewLine));
    }

    [Fact]
    public void MonkeyLibraryBuildsAssignsComputesAndManagesAnimations()
    {
        Camera camera = new GameObject("Target").AddComponent<Camera>();
        GameObject root = MonkeyLibrary.CreateGameObject("Root", new Vector3(10f, 0f, 0f));
        GameObject child = MonkeyLibrary.AttachNewChild("Child", root.transform, new Vector3(1f, 2f, 3f));
        Assert.Same(root.transform, child.transform.parent);
        Assert.Equal(new Vector3(11f, 2f, 3f), child.transform.position);
        GameObject built = MonkeyLibrary.AttachNewChildWithComponents("Built", root.transform, Vector3.zero, new[] { typeof(AutoAssignedParts), typeof(Image) });
        AutoAssignedParts parts = built.GetComponent<AutoAssignedParts>();
        Assert.Same(built.GetComponent<Image>(), parts.m_Image);
        Assert.Same(camera, parts.m_Camera);

        Sprite up = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero), down = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        Button button = MonkeyLibrary.AttachButtonComponentTwoStateTransition(child, new Vector2(50f, 20f), up, down, Image.Type.Sliced, Color.white);
        Image image = child.GetComponent<Image>();
        Assert.Equal((Selectable.Transition.SpriteSwap, down, up, Image.Type.Sliced), (button.transition, button.spriteState.pressedSprite, image.sprite, image.type));
        Assert.Equal(new Vector2(50f, 20f), ((RectTransform)child.transform).sizeDelta);
        CanvasGroup group = MonkeyLibrary.AttachCanvasGroupComponent(child, 0.5f, false, false);
        MonkeyLibrary.EnableCanvasGroup(group);
        Assert.True(group.alpha == 1f && group.interactable && group.blocksRaycasts);
        MonkeyLibrary.DisableCanvasGroup(group);
        Assert.False(group.alpha != 0f || group.interactable || group.blocksRaycasts);
        Font font = new Font();
        Text text = MonkeyLibrary.AttachTextComponent(MonkeyLibrary.CreateGameObject("Label", Vector3.zero), "Hello", font, Color.black, 30, new Vector2(200f, 40f));
        Assert.Equal(("Hello", font, 30, TextAnchor.MiddleCenter, Color.black), (text.text, text.font, text.fontSize, text.alignment, text.color));

        Assert.Equal(15f, MonkeyLibrary.LerpUnclamped(0f, 10f, 1.5f));
        Assert.Equal(new Vector3(-5f, 0f, 0f), MonkeyLibrary.LerpUnclamped(Vector3.zero, Vector3.right * 10f, -0.5f));
        Assert.Equal(1.23f, MonkeyLibrary.RoundFloat(1.239f));
        Assert.Equal((3, 0), (MonkeyLibrary.GetNextValidIndex(2, 4, 0), MonkeyLibrary.GetNextValidIndex(3, 4, 0)));
        Assert.Equal((0.25f, 0.75f, 0.125f, 0.5f), (MonkeyLibrary.EaseIn(0.5f), MonkeyLibrary.EaseOut(0.5f), MonkeyLibrary.EaseInOut(0.25f), MonkeyLibrary.EaseInOut(0.5f)));
        Assert.Equal(new[] { 1, 2, 3 }, MonkeyLibrary.AddToIntArray(3, new[] { 1, 2 }));
        Assert.Equal(new[] { "a", "c" }, MonkeyLibrary.RemoveFromStringArray(1, new[] { "a", "b", "c" }));

        AnimationClip wave = new AnimationClip { name = "Wave" }, jump = new AnimationClip { name = "Jump" }, idle = new AnimationClip { name = "Idle" };
        Animation from = new GameObject("From").AddComponent<Animation>();
        from.AddClip(wave, "Wave");
        from.AddClip(jump, "Jump");
        Animation to = new GameObject("To").AddComponent<Animation>();
        to.AddClip(idle, "Idle");
        MonkeyLibrary.AppendAnimations(from, to);
        Assert.Equal(3, to.GetClipCount());
        MonkeyLibrary.ClearAnimations(new[] { "Idle", "Wav" }, to);
        List<string> kept = new List<string>();
        foreach (AnimationState state in to) kept.Add(state.name);
        Assert.Equal(new[] { "Idle", "Wave" }, kept);

        AnimatorOverrideController overrides = new AnimatorOverrideController(new RuntimeAnimatorController(wave, jump));
        overrides[wave] = idle;
        Animator animator = new GameObject("Animator").AddComponent<Animator>();
        animator.runtimeAnimatorController = overrides;
        MonkeyLibrary.ResetAllAnimatorOverrides(animator);
        AnimatorOverrideController reset = Assert.IsType<AnimatorOverrideController>(animator.runtimeAnimatorController);
        Assert.NotSame(overrides, reset);
        Assert.Equal(2, reset.overridesCount);
        Assert.Null(reset[wave]);
    }
}
