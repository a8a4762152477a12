/*
 * Builds the 3D main level, its pause menu and the time-out popup in code as each scene loads,
 * then plays them with simulated touches and frames. Each test sets m_Level before StartGame, and
 * BuildMainLevel reads it when the main level scene loads. The sceneLoaded handler fills m_Pairs,
 * m_Banner, m_BlockImage, m_Pause and m_Exit, which the tests read after running frames. Touch
 * turns world coordinates into screen pixels at 108 per unit around (960, 540). That matches a
 * 1080-pixel-high view of a default orthographic camera, which spans 10 units.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainLevelTests : EngineTestBase
{
    // Each pair: colour, item position, goal position, activation time.
    (Match.MatchColour, Vector3, Vector3, int)[] m_Level;
    /// <summary>
    /// Every shape starts at this speed, which is below the 2 to 5 range set in Shape.
    /// </summary>
    float m_Speed = 1f;
    ItemGoalPair3D[] m_Pairs;
    GameObject m_Banner;
    Image m_BlockImage;
    PauseMenu m_Pause;
    ExitPanel m_Exit;

    /// <summary>
    /// One-second mono clips. Their names are what Playing and the music asserts compare.
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }
    static bool Loaded(string scene) { return SceneManager.GetSceneByBuildIndex(BuildNames.GetBuildIndex(scene)).isLoaded; }
    /// <summary>
    /// True if any pooled effects source is playing a clip with this name.
    /// </summary>
    static bool Playing(string clip) { return AudioManager.m_Instance.m_EffectsAudioPool.Any(s => s.isPlaying && s.clip.name == clip); }

    static void Touch(Vector3 world, TouchPhase phase = TouchPhase.Moved)
    {
        // For example, world (4, −2) becomes pixel (1392, 324). Every touch uses finger 3.
        Input.SetTouches(new Touch { fingerId = 3, position = new Vector2(960f + 108f * world.x, 540f + 108f * world.y), phase = phase });
    }

    void StartGame(float playtimeMinutes = 0f)
    {
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<ManagerLoader>();
        managers.AddComponent<GlobalManager>();
        managers.AddComponent<AudioManager>();
        managers.AddComponent<ModeSelect>();
        // The play-time limit is in minutes. The tests use 0, where a long game carries on, and
        // 1.5, which is 90 s.
        GlobalManager.m_Instance.m_PlayerSettings.AddFloatSetting(playtimeMinutes, ModeSelect.PLAYTIME_SETTING_NAME);
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex == BuildNames.GetBuildIndex(LoadingManager.s_MainLevelScene)) BuildMainLevel();
            else if (scene.buildIndex == BuildNames.GetBuildIndex("PauseMenu")) BuildPauseMenu();
            else if (scene.buildIndex == BuildNames.GetBuildIndex("TimerRanOutPopup"))
            {
                m_Exit = new GameObject("ExitPanel").AddComponent<ExitPanel>();
                m_Exit.m_MainMenuLead = Clip("Lead");
                m_Exit.m_MainMenuLoop = Clip("Loop");
            }
        };
        // Colour mode is what makes level records use names such as "ColourEasy5".
        ModeSelect.m_Instance.SetMode(ModeSelect.LevelType.Colour);
    }

    void BuildMainLevel()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographic = true;
        // Placed at z = −10 so the camera looks at the origin, where screen centre maps to world
        // (0, 0).
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // Starts hidden and is listed as an object to enable on level complete. The time-up test
        // also expects it to appear.
        m_Banner = new GameObject("Banner");
        m_Banner.SetActive(false);
        m_BlockImage = new GameObject("PauseButton").AddComponent<Image>();
        // Pixel (1392, 756) is world (4, 2). A touch there must not grab, as the blocking test
        // checks.
        m_BlockImage.rectTransform.position = new Vector3(1392f, 756f, 0f);
        m_BlockImage.rectTransform.sizeDelta = new Vector2(100f, 100f);

        GameObject level = new GameObject("Level");
        GameManager game = level.AddComponent<GameManager>();
        game.m_MenuIntroMusic = Clip("MenuIntro");
        game.m_MenuLoopingMusic = Clip("MenuLoop");
        game.m_GameObjectsToEnableDuringLevelComplete = new[] { m_Banner };
        level.AddComponent<GoalManager3D>();
        level.AddComponent<ItemGrabber3D>().m_ImagesToBlockGrabs = new[] { m_BlockImage };
        LevelAudioManager audio = level.AddComponent<LevelAudioManager>();
        audio.m_TimeIsUp = Clip("TimeUp");
        audio.m_GoalCompleteClips = new[] { Clip("Goal0"), Clip("Goal1") };
        // One voice line per ShapeVoiceLineWord name, each clip named after its word.
        audio.m_ShapeVoiceLine = System.Enum.GetNames(typeof(ShapeVoiceLineWord)).Select(word => new ShapeVoiceLine { audioClips = new[] { Clip(word) } }).ToArray();

        Transform parent = new GameObject("Pairs").AddComponent<ItemGoalPairParent>().transform;
        // Builds one pair per m_Level entry in order, so m_Pairs[i] matches m_Level[i].
        m_Pairs = m_Level.Select(spec =>
        {
            ItemGoalPair3D pair = new GameObject("Pair").AddComponent<ItemGoalPair3D>();
            pair.transform.SetParent(parent);
            pair.m_MatchColour = spec.Item1;
            // Layer 9 marks items and layer 10 marks goals.
            GameObject item = Shape(pair, spec.Item2, spec.Item4, 9);
            GameObject goal = Shape(pair, spec.Item3, spec.Item4, 10);
            pair.m_Item3D = item.AddComponent<Item3D>();
            // Item3D's fields are assigned by hand from components that Shape added.
            pair.m_Item3D.m_BorderMovement = item.GetComponent<BorderMovement3D>();
            pair.m_Item3D.m_Draggable = item.AddComponent<Draggable3D>();
            pair.m_Item3D.m_Matchable = item.GetComponent<Matchable>();
            pair.m_Item3D.m_ActivationTiming = item.GetComponent<ActivationTiming>();
            pair.m_Item3D.m_OverlapCollider = item.GetComponent<PolygonCollider2D>();
            pair.m_Item3D.m_QuadShadows = item.GetComponent<QuadShadows>();
            pair.m_Goal3D = goal.AddComponent<Goal3D>();
            pair.m_Goal3D.m_Matchable = goal.GetComponent<Matchable>();
            pair.m_Goal3D.m_ActivationTiming = goal.GetComponent<ActivationTiming>();
            pair.m_Goal3D.m_BorderMovement3D = goal.GetComponent<BorderMovement3D>();
            return pair;
        }).ToArray();
        level.AddComponent<LevelController>().m_Pairs = m_Pairs;
    }

    GameObject Shape(ItemGoalPair3D pair, Vector3 position, int activationTime, int layer)
    {
        // Shapes start inactive. The first test expects the pair with activation time 1 to stay
        // hidden until the first match.
        GameObject shape = new GameObject(layer == 9 ? "Item" : "Goal") { layer = layer };
        shape.SetActive(false);
        shape.transform.SetParent(pair.transform);
        shape.transform.position = position;
        BorderMovement3D movement = shape.AddComponent<BorderMovement3D>();
        movement.m_GoalPair = pair;
        movement.m_PolygonCollider = shape.AddComponent<PolygonCollider2D>();
        movement.m_PolygonCollider.isTrigger = true;
        movement.m_Rigidbody2D = shape.AddComponent<Rigidbody2D>();
        // Starting rightward is why the first test expects the item to have moved right of −4.
        movement.m_MovementDirection = Vector3.right;
        movement.m_CurrentSpeed = m_Speed;
        // These limits give 2.5 as half the maximum, and 2 as the speed after a still release.
        movement.m_MinimumSpeed = 2f;
        movement.m_MaxSpeed = 5f;
        movement.m_Moving = true;
        shape.AddComponent<Matchable>().m_MatchColour = pair.m_MatchColour;
        shape.AddComponent<ActivationTiming>().m_ActivationTime = activationTime;
        QuadShadows shadows = shape.AddComponent<QuadShadows>();
        // The two shadow objects are children of the shape.
        shadows.m_MainBlock = shape;
        shadows.m_IntShadow = new GameObject("Int");
        shadows.m_ExtShadow = new GameObject("Ext");
        shadows.m_IntShadow.transform.SetParent(shape.transform);
        shadows.m_ExtShadow.transform.SetParent(shape.transform);
        return shape;
    }

    void BuildPauseMenu()
    {
        GameObject menu = new GameObject("PauseMenu");
        menu.SetActive(false);
        m_Pause = menu.AddComponent<PauseMenu>();
        m_Pause.m_DimensionSetting = PauseMenu.Dimensions.Three;
        m_Pause.m_LevelText = menu.AddComponent<Text>();
        m_Pause.m_CanvasGroup = menu.AddComponent<CanvasGroup>();
        m_Pause.m_ChangeLevelButton = new GameObject("Change");
        m_Pause.m_StartNextLevelButton = new GameObject("Next");
        m_Pause.m_ResumeButton = new GameObject("Resume");
        m_Pause.m_EasyDifficultyImage = new GameObject("Easy").AddComponent<Image>();
        m_Pause.m_MediumDifficultyImage = new GameObject("Medium").AddComponent<Image>();
        m_Pause.m_HardDifficultyImage = new GameObject("Hard").AddComponent<Image>();
        // All three difficulty images start inactive, so the asserts show which one the menu turns
        // on.
        foreach (Image image in new[] { m_Pause.m_EasyDifficultyImage, m_Pause.m_MediumDifficultyImage, m_Pause.m_HardDifficultyImage }) image.gameObject.SetActive(false);
        menu.SetActive(true);
    }

    void Pause()
    {
        // The state changes to Paused at once, and the pause scene appears within 20 frames.
        GoalManager3D.m_Instance.PauseButtonPressed();
        Assert.Equal(GameManager.GameState.Paused, GameManager.GetGameState());
        RunFrames(20);
        Assert.True(Loaded("PauseMenu"));
    }

    void DragOnto(Item3D item, Vector3 target)
    {
        // The Began touch must make this item the grabber's active item before the finger moves to
        // the target.
        Touch(item.transform.position, TouchPhase.Began);
        EngineHost.Frame();
        Assert.Equal(item, ItemGrabber3D.m_Instance.m_ActiveItem);
        Touch(target);
        RunFrames(3);
    }

    [Fact]
    public void MatchingEveryPairCompletesTheLevelAndStartsTheNext()
    {
        // Pink appears at time 0 and green at time 1. Items sit at z = 0 and goals at z = 1.
        m_Level = new[] { (Match.MatchColour.Pink, new Vector3(-4f, -2f, 0f), new Vector3(4f, -2f, 1f), 0), (Match.MatchColour.Green, new Vector3(-4f, 2f, 0f), new Vector3(4f, 2f, 1f), 1) };
        StartGame();
        // Set after StartGame but before any frame runs, so the level loads as level 5.
        ModeSelect.m_Instance.m_CurrentLevel = 5;
        RunFrames(30);
        ItemGoalPair3D first = m_Pairs[0], second = m_Pairs[1];
        Assert.Equal(5, GoalManager3D.m_Instance.m_CurrentLevelIndex);
        Assert.True(first.m_Item3D.gameObject.activeSelf && first.m_Goal3D.gameObject.activeSelf);
        Assert.False(second.m_Item3D.gameObject.activeSelf);
        Assert.True(first.m_Item3D.transform.position.x > -4f);

        DragOnto(first.m_Item3D, first.m_Goal3D.transform.position);
        Assert.Equal("Pink", AudioManager.m_Instance.m_VoiceAudioSource.clip.name);
        Assert.True(first.m_Item3D.m_Matchable.IsMatched() && first.m_Goal3D.m_Matchable.IsMatched());
        // Once matched, both shapes stop moving and the item's rigidbody velocity is zero.
        Assert.True(first.m_Item3D.m_BorderMovement.m_Finished && first.m_Goal3D.m_BorderMovement3D.m_Finished);
        Assert.Equal(Vector2.zero, first.m_Item3D.m_BorderMovement.m_Rigidbody2D.velocity);
        Assert.True(second.m_Item3D.gameObject.activeSelf && second.m_Goal3D.gameObject.activeSelf);

        Vector3 goal = first.m_Goal3D.transform.position;
        RunFrames(24);
        Vector3 item = first.m_Item3D.transform.position;
        // After 24 frames the item is over the goal's x and y but still between z = 0 and 1, and
        // its outer shadow has shrunk but not vanished.
        Assert.True(Mathf.Abs(item.x - goal.x) < 0.001f && Mathf.Abs(item.y - goal.y) < 0.001f && item.z > 0f && item.z < 1f);
        float shadow = first.m_Item3D.m_QuadShadows.m_ExtShadow.transform.localScale.x;
        Assert.True(shadow > 0f && shadow < 1f);
        RunFrames(9);
        // After 33 frames in all, the item sits exactly on the goal and the first completion clip
        // plays.
        Assert.Equal(goal, first.m_Item3D.transform.position);
        Assert.True(Playing("Goal0"));
        RunFrames(30);
        Assert.False(first.m_Item3D.gameObject.activeSelf || first.m_Goal3D.gameObject.activeSelf);

        // Ends the touch and runs a frame, so the next drag starts with a fresh Began.
        Input.SetTouches();
        EngineHost.Frame();
        DragOnto(second.m_Item3D, second.m_Goal3D.transform.position);
        RunFrames(70);
        // Destroyed Unity objects compare equal to null, so this shows the level's pairs were
        // removed.
        Assert.True(first == null && second == null);
        LevelInfo record = LevelRecords.m_Instance.m_Levels.First(l => l.m_LevelName == "ColourEasy5");
        Assert.Equal(1, record.m_SuccessfulPlays);
        RunFrames(30);
        Assert.True(Loaded(LoadingManager.s_MainLevelScene) && m_Pairs[0].m_Item3D.gameObject.activeSelf);
        Assert.Equal(6, GoalManager3D.m_Instance.m_CurrentLevelIndex);
        // Completing level 5 leads to level 6, which the picker test also shows as Medium.
        Assert.Equal(ModeSelect.DifficultySetting.Medium, ModeSelect.m_Instance.m_CurrentDifficulty);
    }

    [Fact]
    public void PauseMenuPicksChangesRestartsResumesAndLeaves()
    {
        m_Level = new[] { (Match.MatchColour.Pink, new Vector3(-4f, -2f, 0f), new Vector3(4f, -2f, 1f), 0) };
        StartGame();
        RunFrames(30);
        // No play-time limit: a long game carries on.
        RunFrames(200, 1f);
        // 200 one-second frames with a limit of 0 never bring up the time-out popup.
        Assert.False(Loaded("TimerRanOutPopup"));
        Assert.Equal(GameManager.GameState.InGame, GameManager.GetGameState());

        Pause();
        Assert.Equal("1", m_Pause.m_LevelText.text);
        Assert.True(m_Pause.m_EasyDifficultyImage.gameObject.activeSelf);
        m_Pause.PreviousLevelIndexButtonPressed();
        // The picker stays at 1 when stepping below the first level.
        Assert.Equal("1", m_Pause.m_LevelText.text);
        for (int i = 0; i < 30; i++) m_Pause.NextLevelIndexButtonPressed();
        // Thirty steps up stop at 20. Thirteen steps back then give 7.
        Assert.Equal("20", m_Pause.m_LevelText.text);
        for (int i = 0; i < 13; i++) m_Pause.PreviousLevelIndexButtonPressed();
        m_Pause.ChangeLevelButtonPressed();
        RunFrames(40);
        Assert.False(Loaded("PauseMenu"));
        Assert.Equal(7, GoalManager3D.m_Instance.m_CurrentLevelIndex);
        Assert.Equal(GameManager.GameState.InGame, GameManager.GetGameState());

        Pause();
        Assert.True(m_Pause.m_MediumDifficultyImage.gameObject.activeSelf);
        GoalManager3D goals = GoalManager3D.m_Instance;
        // Changing to the level already playing keeps the state InGame and closes the menu. The
        // same GoalManager survives, so the level is not reloaded.
        m_Pause.ChangeLevelButtonPressed();
        Assert.Equal(GameManager.GameState.InGame, GameManager.GetGameState());
        RunFrames(20);
        Assert.False(Loaded("PauseMenu"));
        Assert.True(goals != null);

        Pause();
        m_Pause.ResumeButtonPressed();
        Assert.Equal(GameManager.GameState.InGame, GameManager.GetGameState());
        RunFrames(20);
        Assert.False(Loaded("PauseMenu"));

        Pause();
        m_Pause.RestartLevelButtonPressed();
        RunFrames(40);
        // A restart replaces the GoalManager but keeps level 7.
        Assert.True(GoalManager3D.m_Instance != goals);
        Assert.Equal(7, GoalManager3D.m_Instance.m_CurrentLevelIndex);

        Pause();
        m_Pause.SettingsButtonPressed();
        RunFrames(20);
        Assert.True(Loaded("SettingsScene"));
        m_Pause.MainMenuButtonPressed();
        RunFrames(40);
        Assert.True(Loaded("MainMenu"));
        Assert.False(Loaded(LoadingManager.s_MainLevelScene) || Loaded("PauseMenu"));
        // Leaving for the main menu also restarts the menu intro music.
        Assert.Equal("MenuIntro", AudioManager.m_Instance.m_MusicAudioSource.clip.name);
    }

    [Fact]
    public void PlayTimeLimitEndsPlayAndExitPanelReturns()
    {
        m_Level = new[] { (Match.MatchColour.Pink, new Vector3(-4f, -2f, 0f), new Vector3(4f, -2f, 1f), 0) };
        StartGame(1.5f);
        RunFrames(30);
        // The earlier 30 frames at 1/60 are 0.5 s; adding 89 frames of 1 s reaches 89.5 s, still
        // under the 90 s limit.
        RunFrames(89, 1f);
        Assert.Equal(GameManager.GameState.InGame, GameManager.GetGameState());
        Assert.False(m_Banner.activeSelf);
        // One more second reaches 90.5 s, which is past 90, so time is up.
        EngineHost.Frame(1f);
        Assert.Equal(GameManager.GameState.TimeUp, GameManager.GetGameState());
        Assert.True(m_Banner.activeSelf);
        Assert.True(Playing("TimeUp"));
        RunFrames(20);
        Assert.True(Loaded("TimerRanOutPopup"));

        m_Exit.BackToGameButtonPressed();
        Assert.Equal(GameManager.GameState.InGame, GameManager.GetGameState());
        // The lead clip plays first. Since each clip lasts 1 s, the loop has taken over after 75
        // frames, about 1.25 s.
        m_Exit.BackToMainMenuAudio();
        RunFrames(5);
        Assert.Equal("Lead", AudioManager.m_Instance.m_MusicAudioSource.clip.name);
        RunFrames(70);
        Assert.Equal("Loop", AudioManager.m_Instance.m_MusicAudioSource.clip.name);
    }

    [Fact]
    public void ShapesBounceAndPickupAndDropFollowTheirRules()
    {
        m_Level = new[] { (Match.MatchColour.Pink, new Vector3(-2f, 0f, 0f), new Vector3(-6f, 3f, 1f), 0), (Match.MatchColour.Green, new Vector3(2f, 0f, 0f), new Vector3(8.5f, -3f, 1f), 0) };
        StartGame();
        RunFrames(70);
        Item3D pink = m_Pairs[0].m_Item3D, green = m_Pairs[1].m_Item3D;
        Goal3D edgeGoal = m_Pairs[1].m_Goal3D;
        // The goal started at x = 8.5 moving right, and after 70 frames it has turned back.
        Assert.True(edgeGoal.m_BorderMovement3D.m_MovementDirection.x < 0f && edgeGoal.transform.position.x < 8.95f);

        // A touch over a blocking image, and one beyond the pickup distance, take nothing.
        foreach (Vector3 touch in new[] { new Vector3(4f, 2f, 0f), new Vector3(-8f, -4.5f, 0f) })
        {
            // (4, 2) lies over the blocking image and (−8, −4.5) is far from both items, so
            // neither touch may grab.
            Touch(touch, TouchPhase.Began);
            EngineHost.Frame();
            Assert.False(ItemGrabber3D.m_Instance.m_IsHoldingItem);
            Input.SetTouches();
            EngineHost.Frame();
        }

        // The nearest item is taken; a goal of another colour does not take it.
        Touch(green.transform.position + new Vector3(-0.8f, 0f, 0f), TouchPhase.Began);
        EngineHost.Frame();
        // The touch is 0.8 units left of green, which is nearer to it than to pink.
        Assert.Equal(green, ItemGrabber3D.m_Instance.m_ActiveItem);
        Touch(m_Pairs[0].m_Goal3D.transform.position);
        RunFrames(3);
        Assert.False(green.m_Matchable.IsMatched());
        // Held over pink's goal, green is not matched but stays within 1.5 units of it.
        Assert.True(Vector3.Distance(m_Pairs[0].m_Goal3D.transform.position, green.transform.position) < 1.5f);

        // Let go there after the other item crossed it and left, it is pushed off at half its maximum speed.
        pink.transform.position = green.transform.position;
        EngineHost.Frame();
        // Pink is moved onto green and then off it in successive frames, before green is let go.
        pink.transform.position = new Vector3(-2f, -3f, 0f);
        EngineHost.Frame();
        Input.SetTouches();
        EngineHost.Frame();
        // Half of the maximum speed of 5 is 2.5.
        Assert.Equal(2.5f, green.m_BorderMovement.m_CurrentSpeed, 3);

        // Released while moving, it goes on at the release speed; released still, at its minimum speed in
        // the direction it had.
        foreach (float step in new[] { 0.05f, 0f })
        {
            Vector3 finger = new Vector3(0f, -3.5f, 0f);
            Touch(green.transform.position, TouchPhase.Began);
            EngineHost.Frame();
            if (step == 0f) finger = green.transform.position;
            // Five moves of 0.05 units, one per frame, are 3 units per second at 60 fps. A step of
            // 0 holds the finger on the item.
            for (int i = 0; i < 5; i++) { Touch(finger); EngineHost.Frame(); finger.x += step; }
            Input.SetTouches();
            EngineHost.Frame();
            Assert.False(ItemGrabber3D.m_Instance.m_IsHoldingItem);
            // A moving release gives max(0.05 × 60, 2) = 3, and a still release falls back to the
            // minimum 2.
            Assert.Equal(Mathf.Max(step * 60f, 2f), green.m_BorderMovement.m_CurrentSpeed, 3);
            Assert.Equal(1f, green.m_BorderMovement.m_MovementDirection.x, 3);
            float x = green.transform.position.x;
            RunFrames(6);
            // Six frames are 0.1 s, so x advances by 0.3 or 0.2 at those speeds.
            Assert.Equal(x + green.m_BorderMovement.m_CurrentSpeed * 0.1f, green.transform.position.x, 3);
        }
        // Pink was never dragged to its goal, so it stays unmatched.
        Assert.False(pink.m_Matchable.IsMatched());
    }
}
