/*
 * Exercises individual runtime parts without loading scenes: balloons and their generator, the
 * audio manager's pool and queues, touch classification and holding, frame-timed sprite animation,
 * small visual helpers and the MonkeyLibrary utilities. Helpers build minimal object trees by
 * hand. Where a component must find its fields set when it wakes, the fields are filled while the
 * object is inactive. Each test steps time with EngineHost.Frame or RunFrames using fixed deltas,
 * so positions, volumes and shown frames can be checked at exact times. AutoAssignedParts is a
 * fixture component whose fields MonkeyLibrary fills when it is added through
 * AttachNewChildWithComponents.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A component whose fields MonkeyLibrary fills from its own object and from "Target".</summary>
public class AutoAssignedParts : MonoBehaviour
{
    [AutoAssign] public Image m_Image;
    /// <summary>
    /// The string names the object to search, here the camera object created in the MonkeyLibrary
    /// test.
    /// </summary>
    [AutoAssign("Target")] public Camera m_Camera;
}

public class PartsTests : EngineTestBase
{
    /// <summary>
    /// Builds a silent mono clip at 1000 samples a second, so the sample count equals seconds times
    /// 1000; 0.05 gives 50 samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000f), 1, 1000, false); }

    static AudioManager Managers()
    {
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<GlobalManager>();
        return managers.AddComponent<AudioManager>();
    }

    /// <summary>
    /// Parents a new object and sets its active state; a null parent leaves it at the root.
    /// </summary>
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
        // Only Idle0 starts active, since a + i is 0 only for the first Idle frame. The other
        // three frame objects start hidden, and the sprite shows a frame by activating its object.
        AnimatedSprite sprite = Child("Sprite", parent).AddComponent<AnimatedSprite>();
        sprite.m_Animations = new SpriteAnimation[2];
        for (int a = 0; a < 2; a++)
        {
            sprite.m_Animations[a] = new SpriteAnimation { m_AnimationName = a == 0 ? "Idle" : "Pop", m_Loop = a == 0, m_Frames = new AnimationFrame[2] };
            for (int i = 0; i < 2; i++)
                sprite.m_Animations[a].m_Frames[i] = new AnimationFrame { m_Frame = Child(sprite.m_Animations[a].m_AnimationName + i, sprite.transform, a + i == 0), m_Duration = 0.1f };
        }
        return sprite;
    }

    static string Showing(AnimatedSprite sprite)
    {
        // Joins the names of the active frame children, so one shown frame gives its name and two
        // would run together.
        string shown = "";
        foreach (Transform frame in sprite.transform) if (frame.gameObject.activeSelf) shown += frame.name;
        return shown;
    }

    static BalloonController Balloon()
    {
        // The balloon is assembled inactive. Its button calls TriggerPop, two sprites sit under
        // the balloon and two under its string, and m_IsActive is set before the generator takes
        // it over.
        GameObject go = new GameObject("Balloon");
        go.SetActive(false);
        BalloonController balloon = go.AddComponent<BalloonController>();
        balloon.m_StringTransform = Child("String", go.transform).transform;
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
        generator.m_Layer4 = Child("Layer4", canvas).transform;
        generator.m_RedBalloons = new[] { Balloon(), Balloon() };
        generator.m_YellowBalloons = new[] { Balloon(), Balloon() };
        generator.m_GreenBalloons = new[] { Balloon(), Balloon() };
        // Equal minimum and maximum values fix the deployment interval at 2 s, the speed at 212
        // and the size at 0.2, so positions can be predicted. Starting 100 below and ending 100
        // above the 1920 canvas runs y from -1060 to 1060.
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
        BalloonGenerationSettings settings = generator.m_BalloonGenerationSettings;
        // A fixed sway of 20 ensures a sideways drift, which is checked later.
        settings.m_MinimumSway = settings.m_MaximumSway = 20f;
        BalloonController yellow0 = generator.m_YellowBalloons[0], yellow1 = generator.m_YellowBalloons[1];
        BalloonController green0 = generator.m_GreenBalloons[0], green1 = generator.m_GreenBalloons[1], red0 = generator.m_RedBalloons[0];
        EngineHost.Frame(0.1f);
        // Colours step on from Red: prewarmed yellow, green, red at 0, 1/3 and 2/3 of the way, then yellow.
        BalloonController[] small = { yellow0, green0, red0, yellow1 };
        // A third of the 2120 path is about 706.7, so -1060 + 706.7 rounds to -353 and -1060 +
        // 1413.3 to 353. The newly deployed yellow1 starts at the bottom, -1060.
        Assert.Equal(new[] { -1060, -353, 353, -1060 }, Array.ConvertAll(small, b => (int)Math.Round(b.transform.localPosition.y)));
        // At size 0.2 each balloon is expected on Layer1, showing its mip sprite rather than the
        // full one, and within 560 of the centre of the 1080 canvas.
        Assert.All(small, b => Assert.True(Math.Abs(b.transform.localPosition.x) <= 560f && b.transform.parent == generator.m_Layer1
            && b.m_BalloonMipAnimatedSprite.gameObject.activeSelf && !b.m_BalloonAnimatedSprite.gameObject.activeSelf));

        // Raising the size affects only balloons deployed from now on.
        settings.m_MinimumBalloonSize = settings.m_MaximumBalloonSize = 0.5f;
        Vector3 start = yellow0.transform.localPosition;
        RunFrames(19, 0.1f);
        Vector3 risen = yellow0.transform.localPosition;
        // 1.9 s at 212 a second is about 403, just over 400. green1 is still inactive because the
        // next 2 s deployment has not come yet.
        Assert.True(risen.y > start.y + 400f && Math.Abs(risen.x - start.x) > 5f && !green1.gameObject.activeSelf);
        RunFrames(2, 0.1f);
        // Two more frames pass the 2 s mark, and green1 is deployed at size 0.5, which puts it on
        // Layer4 with the full sprite.
        Assert.True(green1.transform.parent == generator.m_Layer4 && green1.m_BalloonAnimatedSprite.gameObject.activeSelf);
        RunFrames(13, 0.1f);
        // After 3.4 s red0 has travelled about 721 from 353, past the 1060 end, and is switched
        // off. green0 has risen from -353 to about 367 and is still active.
        Assert.True(!red0.gameObject.activeSelf && green0.gameObject.activeSelf);

        // Two clicks give a single pop: exactly one pooled source plays a Pop clip, at a pitch
        // between 0.8 and 1.2.
        yellow1.m_Button.onClick.Invoke();
        yellow1.m_Button.onClick.Invoke();
        AudioSource pop = Assert.Single(audio.m_EffectsAudioPool, s => s.isPlaying);
        Assert.True(pop.clip.name.StartsWith("Pop") && pop.pitch >= 0.8f && pop.pitch <= 1.2f);
        // During the pop the balloon's y stays put while its string drops. After 0.3 s the mip
        // sprite shows the last frame of the one-shot Pop.
        float y = yellow1.transform.localPosition.y, stringY = yellow1.m_StringTransform.position.y;
        RunFrames(3, 0.1f);
        Assert.Equal("Pop1", Showing(yellow1.m_BalloonMipAnimatedSprite));
        Assert.Equal(y, yellow1.transform.localPosition.y);
        Assert.True(yellow1.m_StringTransform.position.y < stringY);
    }

    [Fact]
    public void BalloonTooCloseToTheLastIsMovedByTheGapAndColoursWrapToRed()
    {
        Managers();
        BalloonGenerator g = Generator(0f, 4);
        g.m_BalloonGenerationSettings.m_MinimumDistanceBetweenSpawns = 300f;
        EngineHost.Frame(0.1f);
        BalloonController[] inTurn = { g.m_YellowBalloons[0], g.m_GreenBalloons[0], g.m_RedBalloons[0], g.m_YellowBalloons[1], g.m_GreenBalloons[1] };
        // On a 0-wide canvas every candidate x is 0. The first balloon is moved by the 300 gap; 0
        // is then 300 from it and stays; the next 0 is too close again and goes to 300.
        Assert.Equal(new[] { 300f, 0f, 300f, 0f, 300f }, Array.ConvertAll(inTurn, b => b.transform.localPosition.x));

        // On a 1200 canvas every spawn ends at least the gap from the last one.
        BalloonGenerator wide = Generator(1200f, 0);
        wide.m_BalloonGenerationSettings.m_MinimumDistanceBetweenSpawns = 250f;
        BalloonController[] turn = { wide.m_YellowBalloons[0], wide.m_GreenBalloons[0], wide.m_RedBalloons[0], wide.m_YellowBalloons[1], wide.m_GreenBalloons[1], wide.m_RedBalloons[1] };
        // Each 2.1 s frame deploys the next balloon in colour order, so turn[i % 6] is the one
        // just spawned and turn[(i + 5) % 6] the one before it. Each spawn must stay within 600 of
        // the centre and more than 249.9 from the previous one; the 0.1 below the gap absorbs
        // float error.
        for (int i = 0; i < 128; i++)
        {
            EngineHost.Frame(2.1f);
            float x = turn[i % 6].transform.localPosition.x;
            Assert.True((i == 0 || Math.Abs(x - turn[(i + 5) % 6].transform.localPosition.x) > 249.9f) && Math.Abs(x) <= 600f);
        }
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
        // PlayAudioOnStart plays its clip on the first frame through the first pooled source.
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
        // The first goal clip went to source 1 while the jingle held source 0. Goal2 then takes
        // the freed source 0 and the later requests fill sources 2 to 5. The time-up clip replaces
        // source 1, the one playing longest.
        Assert.Equal(new[] { "Goal2", "TimeUp", "Goal1", "Appeared", "Complete", "Generic" }, Array.ConvertAll(pool, s => s.clip.name));

        // The voice clip goes to the voice source and the looping clip to the background source,
        // while the music source keeps InGame. After 2 s the 1 s voice clip has stopped and the
        // loop is still playing.
        AudioManager.PlaySound(Clip("Hello", 1f), false, 0f, SoundType.Voice);
        AudioManager.PlayLoopingAudioClip(Clip("Birds", 1f));
        Assert.Equal(("Hello", "InGame"), (audio.m_VoiceAudioSource.clip.name, audio.m_MusicAudioSource.clip.name));
        RunFrames(10, 0.2f);
        Assert.False(audio.m_VoiceAudioSource.isPlaying);
        Assert.True(audio.m_LoopingBackgroundAudio.isPlaying && audio.m_LoopingBackgroundAudio.clip.name == "Birds");
    }

    [Fact]
    public void QueuedMusicWaitsOrFadesLinearlyAndVoiceLinesPlayInOrder()
    {
        AudioManager audio = Managers();
        AudioSource music = audio.m_MusicAudioSource, voice = audio.m_VoiceAudioSource;
        // With PlayAfter each queued clip waits for the current one: music First (1 s) then
        // Second, which is queued with true and expected to loop, and voice Red (0.5 s) then
        // Square.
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

        // A voice line fading at the same time keeps its own timer.
        AudioManager.QueueVoiceLine(Clip("Blue", 2f), MusicTransitionType.PlayAfter, false);
        EngineHost.Frame(0.1f);
        AudioManager.QueueMusic(Clip("Third", 1f), MusicTransitionType.FadeImmediately, false, false, 0.5f);
        AudioManager.QueueVoiceLine(Clip("Green", 1f), MusicTransitionType.FadeImmediately, false, 0.3f);
        RunFrames(2, 0.1f);
        // The values match 0.1 s of fade after two frames: music 1 - 0.1/0.5 = 0.8 and voice 1 -
        // 0.1/0.3 ≈ 0.667. One frame later music is 1 - 0.2/0.5 = 0.6, and the old clips are still
        // playing.
        Assert.Equal((0.8f, 0.667f), ((float)Math.Round(music.volume, 3), (float)Math.Round(voice.volume, 3)));
        EngineHost.Frame(0.1f);
        Assert.Equal(0.6f, music.volume, 3);
        Assert.Equal(("Second", "Blue"), (music.clip.name, voice.clip.name));
        EngineHost.Frame(0.1f);
        // The 0.3 s voice fade ends first and Green starts. The 0.5 s music fade ends within three
        // more frames, and both volumes go back to 1.
        Assert.Equal("Green", voice.clip.name);
        RunFrames(3, 0.1f);
        Assert.Equal("Third", music.clip.name);
        Assert.Equal((1f, 1f), (music.volume, voice.volume));
    }

    [Fact]
    public void InputManagerClassifiesTouchesFollowsFingersAndHoldableMarksAStillPress()
    {
        new GameObject("Input").AddComponent<InputManager>();
        GameObject sticker = new GameObject("Sticker");
        sticker.transform.position = new Vector3(300f, 300f, 0f);
        // The 100 by 100 collider centred at (300, 300) spans 250 to 350 on both axes, so presses
        // at (310, 290), (330, 290) and (290, 320) all land on it.
        sticker.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
        Holdable holdable = sticker.AddComponent<Holdable>();
        // Sets the touches, giving finger ids in argument order, and holds them for the given
        // number of 0.05 s frames; passing no positions means all fingers are up.
        void Press(int frames, params Vector2[] at)
        {
            Touch[] touches = new Touch[at.Length];
            for (int i = 0; i < at.Length; i++) touches[i] = new Touch { fingerId = i, position = at[i] };
            Input.SetTouches(touches);
            RunFrames(frames, 0.05f);
        }
        Vector2 centre = new Vector2(500f, 500f);
        // Moves one finger in frames + 1 equal steps from the centre to the target, releases, and
        // returns how the input manager classified the gesture.
        InputType Gesture(int frames, Vector2 to)
        {
            for (int i = 0; i <= frames; i++) Press(1, centre + (to - centre) * (i / (float)frames));
            Press(1);
            return InputManager.GetInputType();
        }
        // Three frames without moving is a tap. About 141 diagonally in 0.35 s is an up-left
        // swipe. 200 across in 1.25 s is a drag. 1.25 s standing still is none of these.
        Assert.Equal(InputType.Tap, Gesture(2, centre));
        Assert.Equal((InputType.Swipe, SwipeDirection.UpLeft), (Gesture(6, new Vector2(400f, 600f)), InputManager.GetSwipeDirection()));
        Assert.Equal(InputType.Drag, Gesture(24, new Vector2(700f, 500f)));
        Assert.Equal(InputType.None, Gesture(24, centre));

        // Four frames (0.2 s) on the sticker are not yet a hold, six are, and sliding 20 to the
        // side ends it.
        Press(4, new Vector2(310f, 290f));
        Assert.False(holdable.m_IsBeingHeld);
        Press(2, new Vector2(310f, 290f));
        Assert.True(holdable.m_IsBeingHeld);
        Press(1, new Vector2(330f, 290f));
        Assert.False(holdable.m_IsBeingHeld);

        Vector2 other = new Vector2(900f, 100f);
        // With a second finger down, SetTouchAtPositionToCurrentID makes the touch at that spot
        // current. After a frame the current id is 1 and both positions are reported. Lifting that
        // finger leaves no current input even though finger 0 remains.
        Press(0, new Vector2(330f, 290f), other);
        InputManager.SetTouchAtPositionToCurrentID(other);
        RunFrames(1, 0.05f);
        Assert.Equal((1, (Vector3)other, 2), (InputManager.GetCurrentInputID(), InputManager.GetCurrentInputPosition(), InputManager.GetCurrentInputPositions().Length));
        Press(1, new Vector2(330f, 290f));
        Assert.Equal(InputManager.NO_INPUT_ID, InputManager.GetCurrentInputID());

        // After a release, a fresh still press of 0.3 s is a hold again, and releasing ends both
        // the hold and input.
        Press(1);
        Press(6, new Vector2(290f, 320f));
        Assert.True(holdable.m_IsBeingHeld);
        Press(1);
        Assert.False(holdable.m_IsBeingHeld || InputManager.GetIsReceivingInput());
    }

    [Fact]
    public void AnimatedSpriteStepsByDurationStopsOnLastFrameAndTakesForcedAndTriggeredAnimations()
    {
        AnimatedSprite sprite = MakeSprite(null);
        // Idle's second frame now lasts 0.25 s, while Idle0 keeps 0.1 s.
        sprite.m_Animations[0].m_Frames[1].m_Duration = 0.25f;
        string seen = "";
        // At 0.1 s steps, Idle1 shows from 0.1 s and is replaced by Idle0 at 0.4 s as Idle loops.
        // The Pop trigger before the fifth frame gives Pop0, then Pop1, which stays because Pop
        // does not loop.
        for (int i = 0; i < 8; i++)
        {
            if (i == 4) sprite.TriggerAnimation((int)ANIMATION_TYPES_NAMES.Pop);
            EngineHost.Frame(0.1f);
            seen += Showing(sprite) + " ";
        }
        Assert.Equal("Idle1 Idle1 Idle1 Idle0 Pop0 Pop1 Pop1 Pop1 ", seen);
        // Triggering by name shows the first frame at once, without a frame step, and
        // ForceAnimation does the same for Idle.
        sprite.TriggerAnimation("Pop");
        Assert.Equal("Pop0", Showing(sprite));
        sprite.ForceAnimation("Idle");
        Assert.Equal("Idle0", Showing(sprite));
    }

    [Fact]
    public void VisualHelpersScalePulseLeanLayOutAndFade()
    {
        Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // The default orthographic size of 5 makes the view 10 high. The confetti check below
        // assumes a 16:9 aspect, giving a half-width of 5 × 16/9 ≈ 8.89.
        camera.orthographic = true;

        ActivationTiming timing = new GameObject("Shape").AddComponent<ActivationTiming>();
        timing.m_TargetScale = Vector3.one * 2f;
        // After Activate the scale reads 1 at 0.125 s, heading for the target of 2. Once
        // Deactivate is called, 0.1 s later the scale still shows 2, and the object is switched
        // off 0.25 s after that.
        timing.Activate();
        EngineHost.Frame(0.125f);
        Assert.Equal(Vector3.one, timing.transform.localScale);
        RunFrames(2, 0.125f);
        timing.Deactivate();
        EngineHost.Frame(0.1f);
        Assert.Equal(Vector3.one * 2f, timing.transform.localScale);
        RunFrames(2, 0.125f);
        Assert.False(timing.gameObject.activeSelf);

        // The pulse is expected at 1.025 at 0.5 s, 1.05 at 1.1 s and back to 1 at 2.2 s.
        Transform pulse = new GameObject("Pulse").AddComponent<PulseScale>().transform;
        EngineHost.Frame(0.5f);
        Assert.Equal(1.025f, pulse.localScale.x, 4);
        EngineHost.Frame(0.6f);
        Assert.Equal(1.05f, pulse.localScale.x, 4);
        EngineHost.Frame(1.1f);
        Assert.Equal(1f, pulse.localScale.x, 4);

        // The shadow block is set up inactive and placed at (4, -2) before activation, so it finds
        // its parts and position when it wakes.
        GameObject block = Child("Block", null, false);
        QuadShadows shadows = block.AddComponent<QuadShadows>();
        shadows.m_MainBlock = block;
        shadows.m_IntShadow = Child("Int", block.transform);
        shadows.m_ExtShadow = Child("Ext", block.transform);
        block.transform.position = new Vector3(4f, -2f, 0f);
        block.SetActive(true);
        ConfettiController confetti = new GameObject("Confetti").AddComponent<ConfettiController>();
        confetti.m_DistanceBetweenSources = 4f;
        confetti.m_ConfettiSources = new[] { new GameObject("C0"), new GameObject("C1"), new GameObject("C2"), new GameObject("C3") };
        GameObject fade = Child("Fade", null, false);
        SceneFadeIn fadeIn = fade.AddComponent<SceneFadeIn>();
        fadeIn.m_CanvasGroup = fade.AddComponent<CanvasGroup>();
        fade.SetActive(true);
        EngineHost.Frame(0.5f);
        // The block is right of and below the centre: both shadows lean right and down, the outer further.
        Vector3 inner = shadows.m_IntShadow.transform.localPosition, outer = shadows.m_ExtShadow.transform.localPosition;
        Assert.True(outer.x > inner.x && inner.x > 0f && outer.y < inner.y && inner.y < 0f);
        // -5 × 16/9 + 2 ≈ -6.89. The three used confetti sources sit 2 in from the left edge, at
        // the centre and 2 in from the right, all at y 7 and z -5, and the fourth is switched off.
        float left = -5f * 16f / 9f + 2f;
        Assert.Equal(new[] { new Vector3(left, 7f, -5f), new Vector3(0f, 7f, -5f), new Vector3(-left, 7f, -5f) },
            Array.ConvertAll(confetti.m_ConfettiSources[..3], c => c.transform.position));
        Assert.False(confetti.m_ConfettiSources[3].activeSelf);
        // Alpha is 0.5 after 0.5 s, and the fade object switches itself off within another second.
        Assert.Equal(0.5f, fadeIn.m_CanvasGroup.alpha);
        RunFrames(2, 0.5f);
        Assert.False(fade.activeSelf);
    }

    [Fact]
    public void MonkeyLibraryBuildsAssignsComputesAndManagesAnimations()
    {
        // The camera object is named Target so the AutoAssign("Target") field can find it.
        Camera camera = new GameObject("Target").AddComponent<Camera>();
        GameObject root = MonkeyLibrary.CreateGameObject("Root", new Vector3(10f, 0f, 0f));
        GameObject child = MonkeyLibrary.AttachNewChild("Child", root.transform, new Vector3(1f, 2f, 3f));
        Assert.Equal((root.transform, new Vector3(11f, 2f, 3f)), (child.transform.parent, child.transform.position));
        // Adding the components through AttachNewChildWithComponents fills AutoAssignedParts'
        // fields: the Image from the same object and the camera from Target.
        GameObject built = MonkeyLibrary.AttachNewChildWithComponents("Built", root.transform, Vector3.zero, new[] { typeof(AutoAssignedParts), typeof(Image) });
        AutoAssignedParts parts = built.GetComponent<AutoAssignedParts>();
        Assert.Equal((built.GetComponent<Image>(), camera), (parts.m_Image, parts.m_Camera));

        // LerpUnclamped goes past 0..1: 0 to 10 at 1.5 gives 15, and at -0.5 gives -5.
        // RoundFloat(1.239) is expected to give 1.23. GetNextValidIndex wraps, so after 2 of 4
        // comes 3 and after 3 comes 0.
        Assert.Equal((15f, -5f, 1.23f), (MonkeyLibrary.LerpUnclamped(0f, 10f, 1.5f), MonkeyLibrary.LerpUnclamped(Vector3.zero, Vector3.right * 10f, -0.5f).x, MonkeyLibrary.RoundFloat(1.239f)));
        Assert.Equal((3, 0), (MonkeyLibrary.GetNextValidIndex(2, 4, 0), MonkeyLibrary.GetNextValidIndex(3, 4, 0)));
        // Easing at 0.5 gives 0.25 in and 0.75 out, and ease-in-out at 0.25 gives 0.125.
        Assert.Equal((0.25f, 0.75f, 0.125f), (MonkeyLibrary.EaseIn(0.5f), MonkeyLibrary.EaseOut(0.5f), MonkeyLibrary.EaseInOut(0.25f)));
        // AddToIntArray returns the array with the value appended, and RemoveFromStringArray drops
        // the element at the given index.
        Assert.Equal(new[] { 1, 2, 3 }, MonkeyLibrary.AddToIntArray(3, new[] { 1, 2 }));
        Assert.Equal(new[] { "a", "c" }, MonkeyLibrary.RemoveFromStringArray(1, new[] { "a", "b", "c" }));
        Assert.Equal(new Color(1f, 0f, 0f), MonkeyLibrary.AttachImageComponent(root, Vector2.one, null, Image.Type.Simple, new Color(1f, 0f, 0f)).color);

        AnimationClip wave = new AnimationClip { name = "Wave" }, jump = new AnimationClip { name = "Jump" }, idle = new AnimationClip { name = "Idle" };
        Animation from = root.AddComponent<Animation>(), to = child.AddComponent<Animation>();
        from.AddClip(wave, "Wave");
        from.AddClip(jump, "Jump");
        from.AddClip(new AnimationClip { name = "Run" }, "Run");
        to.AddClip(idle, "Idle");
        // AppendAnimations copies from's clips into to. ClearAnimations then keeps only states
        // matching a listed name, where the partial "Wav" is enough to keep Wave, so Jump and Run
        // are removed.
        MonkeyLibrary.AppendAnimations(from, to);
        MonkeyLibrary.ClearAnimations(new[] { "Idle", "Wav" }, to);
        string kept = "";
        foreach (AnimationState state in to) kept += state.name;
        Assert.Equal("IdleWave", kept);

        AnimatorOverrideController overrides = new AnimatorOverrideController(new RuntimeAnimatorController(wave, jump));
        overrides[wave] = idle;
        Animator animator = root.AddComponent<Animator>();
        animator.runtimeAnimatorController = overrides;
        // After the wave override is reset, both original clips are still listed and wave has no
        // override.
        MonkeyLibrary.ResetAllAnimatorOverrides(animator);
        AnimatorOverrideController reset = (AnimatorOverrideController)animator.runtimeAnimatorController;
        Assert.Equal((2, null), (reset.overridesCount, reset[wave]));
    }
}
