/*
 * Builds the 2D level, pause menu, level select and endless scenes in code as each one loads, then
 * plays them with simulated touches and frames and checks the results. BuildGame adds the
 * persistent managers and registers a sceneLoaded handler, and that handler fills m_Pairs,
 * m_PauseMenu, m_LevelSelect and m_Endless. Tests therefore read those fields only after loading a
 * scene and running frames. Drag and MoveTouch drive Input.SetTouches, and the tests clear the
 * touches between drags. BuildLevel uses Shape and Linked to wire each ItemGoalPair, then
 * registers its goal and both activation timings with the GoalManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Level2DTests : EngineTestBase
{
    /// <summary>
    /// Reassigned by the handler on every level load, so after a restart or level change it holds
    /// the newly built pairs, not the destroyed ones.
    /// </summary>
    ItemGoalPair[] m_Pairs;
    PauseMenu m_PauseMenu;
    LevelSelectManager m_LevelSelect;
    EndlessModeManager m_Endless;

    /// <summary>The persistent managers; each scene is built as it loads.</summary>
    void BuildGame(int pairCount, Vector2 borderSize)
    {
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<ManagerLoader>();
        managers.AddComponent<GlobalManager>();
        managers.AddComponent<AudioManager>();
        managers.AddComponent<ModeSelect>();
        // The lambda captures this test instance, so each scene load writes into this test's
        // fields. The handler picks the branch by comparing build indices.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // Gives the level number relative to Level1. For example, with Level1 at build index
            // 3, Level6 at index 8 gives 8 − 3 + 1 = 6. Scenes before Level1 give zero or less and
            // fall through to the other branches.
            int level = scene.buildIndex - BuildNames.GetBuildIndex("Level1") + 1;
            if (level > 0)
            {
                // The number becomes both the GoalManager's m_CurrentLevelIndex and the "Level" +
                // index object name.
                m_Pairs = BuildLevel(level, pairCount, borderSize);
            }
            else if (scene.buildIndex == BuildNames.GetBuildIndex("PauseMenu"))
            {
                m_PauseMenu = BuildPauseMenu();
            }
            else if (scene.buildIndex == BuildNames.GetBuildIndex("LevelSelect"))
            {
                m_LevelSelect = new GameObject().AddComponent<LevelSelectManager>();
            }
            else if (scene.buildIndex == BuildNames.GetBuildIndex("EndlessLevel"))
            {
                m_Endless = BuildEndless();
            }
        };
    }

    static bool IsLoaded(string sceneName)
    {
        return SceneManager.GetSceneByBuildIndex(BuildNames.GetBuildIndex(sceneName)).isLoaded;
    }

    /// <summary>
    /// Runs one frame with the Began phase before moving, because pickup needs a touch that starts
    /// on the item. Two more frames let the held item reach the finger. The touch is left down, so
    /// callers end it with Input.SetTouches().
    /// </summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
        RunFrames(1);
        MoveTouch(to);
        RunFrames(2);
    }

    static void MoveTouch(Vector3 to)
    {
        // Only replaces the touch state; no frame runs until the caller asks for one.
        Input.SetTouches(new Touch { position = to, phase = TouchPhase.Moved });
    }

    /// <summary>A 100 x 100 shape of pair i, shown after i matches.</summary>
    static GameObject Shape(Transform pair, float x, int i)
    {
        // The child takes the pair's name. Its x is ±borderSize.x / 4, so a 500-wide border puts
        // the item at −125 and the goal at +125.
        GameObject go = new GameObject(pair.name);
        go.AddComponent<RectTransform>().SetParent(pair, false);
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0f);
        go.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
        // Casting the pair index gives each pair its own shape, and the same index is used as the
        // activation time.
        go.AddComponent<Matchable>().m_MatchShape = (Match.MatchShape)i;
        go.AddComponent<ActivationTiming>().m_ActivationTime = i;
        // Every shape gets a BorderMovement. BuildEndless later sets its m_Speed to 0.
        go.AddComponent<BorderMovement>();
        return go;
    }

    /// <summary>Adds T, its fields linked to the object's components as in the scene.</summary>
    static T Linked<T>(GameObject go) where T : Component
    {
        // Fills each public field whose type derives from Component with the same-type component
        // on this object. A field with no such component gets null, and fields of other types keep
        // their defaults. Components must therefore be added before this call.
        T component = go.AddComponent<T>();
        foreach (System.Reflection.FieldInfo field in typeof(T).GetFields())
        {
            if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(component, go.GetComponent(field.FieldType));
            }
        }
        return component;
    }

    /// <summary>A "Level" + index scene: pairs with the item left, the goal right.</summary>
    static ItemGoalPair[] BuildLevel(int index, int pairCount, Vector2 borderSize)
    {
        // The border is centred at (960, 540). The first test measures drift against that point.
        GameObject level = new GameObject("Level" + index);
        RectTransform borderRect = new GameObject("Border").AddComponent<RectTransform>();
        borderRect.SetParent(level.transform);
        borderRect.position = new Vector3(960f, 540f, 0f);
        borderRect.sizeDelta = borderSize;
        borderRect.gameObject.AddComponent<Border>().m_RectTransform = borderRect;
        GameObject managers = new GameObject("GoalManager");
        managers.transform.SetParent(level.transform);
        managers.AddComponent<ItemGrabber>();
        managers.AddComponent<GameManager>();
        GoalManager goalManager = managers.AddComponent<GoalManager>();
        goalManager.m_CurrentLevelIndex = index;
        // The goals array has one slot per pair. The timings array has two per pair, laid out as
        // goal at 2i and item at 2i + 1; with two pairs that is [goal0, item0, goal1, item1].
        goalManager.m_AllLevelGoals = new Goal[pairCount];
        goalManager.m_ActivationTimings = new ActivationTiming[pairCount * 2];
        Transform pairParent = new GameObject("Pairs").AddComponent<ItemGoalPairParent>().transform;
        // Because worldPositionStays is false, the shapes' anchored x offsets are measured from
        // the border's centre.
        pairParent.SetParent(borderRect, false);
        ItemGoalPair[] pairs = new ItemGoalPair[pairCount];
        for (int i = 0; i < pairCount; i++)
        {
            pairs[i] = new GameObject("Pair" + i).AddComponent<ItemGoalPair>();
            pairs[i].transform.SetParent(pairParent, false);
            // The item is the pair's first child, which GetChild(0) relies on. Draggable is added
            // here, before Linked runs, so Item's Draggable field gets filled.
            Shape(pairs[i].transform, -borderSize.x / 4f, i).AddComponent<Draggable>();
            pairs[i].m_Item = Linked<Item>(pairs[i].transform.GetChild(0).gameObject);
            pairs[i].m_Goal = Linked<Goal>(Shape(pairs[i].transform, borderSize.x / 4f, i));
            goalManager.m_AllLevelGoals[i] = pairs[i].m_Goal;
            goalManager.m_ActivationTimings[i * 2] = pairs[i].m_Goal.m_ActivationTiming;
            goalManager.m_ActivationTimings[i * 2 + 1] = pairs[i].m_Item.m_ActivationTiming;
        }
        // BuildEndless passes index 0, so the endless level gets no title.
        if (index > 0)
        {
            GameObject title = new GameObject("Title");
            title.transform.SetParent(level.transform);
            // The object is inactive while LevelTitle is added, so its Awake and OnEnable wait
            // until m_TitleText is set and the object is reactivated.
            title.SetActive(false);
            title.AddComponent<LevelTitle>().m_TitleText = title.AddComponent<Text>();
            title.SetActive(true);
        }
        return pairs;
    }

    [Fact]
    public void Level2DPlaysThroughToTheNextLevel()
    {
        BuildGame(2, new Vector2(500f, 300f));
        // The 40 frames cover loading and the fade before the level scene counts as loaded.
        LoadingManager.m_Instance.LoadScene("Level6");
        RunFrames(40);
        Assert.True(IsLoaded("Level6"));
        ItemGoalPair[] pairs = m_Pairs;
        // Pair 0 has activation time 0 and is shown at once. Pair 1, with time 1, waits for one
        // match.
        Assert.True(pairs[0].m_Item.gameObject.activeSelf && pairs[0].m_Goal.gameObject.activeSelf);
        Assert.False(pairs[1].m_Item.gameObject.activeSelf || pairs[1].m_Goal.gameObject.activeSelf);

        // Items and goals drift, turning back at the border's edges.
        Vector3 itemStart = pairs[0].m_Item.transform.position;
        for (int i = 0; i < 300; i++)
        {
            EngineHost.Frame();
            foreach (Transform shape in new[] { pairs[0].m_Item.transform, pairs[0].m_Goal.transform })
            {
                Vector3 offset = shape.position - new Vector3(960f, 540f, 0f);
                // The limits come from half the 500 × 300 border minus half a 100-unit shape,
                // giving 200 and 100, plus one unit of slack.
                Assert.True(Mathf.Abs(offset.x) <= 201f && Mathf.Abs(offset.y) <= 101f);
            }
        }
        Assert.True(Vector3.Distance(itemStart, pairs[0].m_Item.transform.position) > 10f);

        // Within reach of its goal the held item completes the pair at once, and lets go.
        Drag(pairs[0].m_Item.transform.position, pairs[0].m_Goal.transform.position + new Vector3(30f, 0f, 0f));
        // The drop point is 30 units off the goal, yet the match is checked before the touch ends.
        // Reaching the goal's range is enough, and the grabber has already released the item.
        Assert.True(pairs[0].m_Item.m_Matchable.IsMatched() && pairs[0].m_Goal.m_Matchable.IsMatched());
        Assert.False(ItemGrabber.m_Instance.m_IsHoldingItem || pairs[0].m_Item.m_Draggable.m_IsBeingDragged);
        // The finger keeps moving for 30 frames after the match; the asserts that follow expect
        // the matched item to stay released.
        MoveTouch(new Vector3(100f, 100f, 0f));
        RunFrames(30);
        Input.SetTouches();
        // After those frames the matched pair is hidden and pair 1, with activation time 1, is
        // shown.
        Assert.False(pairs[0].m_Item.gameObject.activeSelf || pairs[0].m_Goal.gameObject.activeSelf);
        Assert.True(pairs[1].m_Item.gameObject.activeSelf && pairs[1].m_Goal.gameObject.activeSelf);

        // The last match completes the level; the next one (after this, not ModeSelect's) follows.
        RunFrames(1);
        // This second drop lands exactly on the goal, and the touch is cleared before the 20
        // frames in which the next level loads.
        Drag(pairs[1].m_Item.transform.position, pairs[1].m_Goal.transform.position);
        Input.SetTouches();
        RunFrames(20);
        Assert.True(IsLoaded("Level7") && !IsLoaded("Level6"));
        // Level6 was loaded directly, never through ModeSelect, and the next level is still 6 + 1
        // = 7.
        Assert.True(ModeSelect.m_Instance.m_CurrentLevel == 7 && GoalManager.m_Instance.m_CurrentLevelIndex == 7);
        // Level 6 is recorded under its own name: the first Medium level.
        Assert.Equal(1, GlobalManager.m_Instance.GetLevelInfo("ColourMedium1").m_TotalPlays);
    }

    static PauseMenu BuildPauseMenu()
    {
        GameObject menu = new GameObject("PauseMenu");
        // Fields are assigned while the object is inactive, so PauseMenu's activation callbacks
        // see them. The Medium image starts off, so the assert at 257 shows the menu turning it
        // on.
        menu.SetActive(false);
        PauseMenu pauseMenu = menu.AddComponent<PauseMenu>();
        pauseMenu.m_DimensionSetting = PauseMenu.Dimensions.Two;
        pauseMenu.m_CanvasGroup = menu.AddComponent<CanvasGroup>();
        pauseMenu.m_LevelText = menu.AddComponent<Text>();
        pauseMenu.m_ChangeLevelButton = new GameObject();
        pauseMenu.m_ChangeLevelButton.SetActive(false);
        pauseMenu.m_StartNextLevelButton = new GameObject();
        pauseMenu.m_ResumeButton = new GameObject();
        pauseMenu.m_EasyDifficultyImage = new GameObject().AddComponent<Image>();
        pauseMenu.m_MediumDifficultyImage = new GameObject().AddComponent<Image>();
        pauseMenu.m_MediumDifficultyImage.gameObject.SetActive(false);
        menu.SetActive(true);
        return pauseMenu;
    }

    /// <summary>Presses the 2D level's pause button.</summary>
    PauseMenu OpenPauseMenu()
    {
        // The pause scene loads over the next 10 frames; m_PauseMenu is set by the sceneLoaded
        // handler, not here.
        GoalManager.m_Instance.PauseButtonPressed();
        RunFrames(10);
        return m_PauseMenu;
    }

    [Fact]
    public void LevelSelectAndPauseMenuChangeRestartAndResume2DLevels()
    {
        BuildGame(1, new Vector2(1600f, 900f));
        LoadingManager.m_Instance.LoadScene("LevelSelect");
        RunFrames(10);
        // Picks level 7 from the level select. The 20 frames let LevelSelect unload and Level7
        // load.
        m_LevelSelect.ChangeLevel(7);
        RunFrames(20);
        Assert.True(IsLoaded("Level7") && !IsLoaded("LevelSelect"));
        // The title is found under the GoalManager's parent, the "Level" + index object that
        // BuildLevel creates.
        Assert.Equal("Level 7", GoalManager.m_Instance.transform.parent.GetComponentInChildren<LevelTitle>().m_TitleText.text);

        // The picker starts at the level being played, with its difficulty; changing it swaps the
        // level scenes.
        PauseMenu pauseMenu = OpenPauseMenu();
        Assert.Equal("7", pauseMenu.m_LevelText.text);
        Assert.True(pauseMenu.m_MediumDifficultyImage.gameObject.activeSelf);
        // Level 7 → 6 in the picker, then ChangeLevel swaps the scenes.
        pauseMenu.PreviousLevelIndexButtonPressed();
        pauseMenu.ChangeLevelButtonPressed();
        RunFrames(30);
        Assert.True(IsLoaded("Level6") && !IsLoaded("Level7") && !IsLoaded("PauseMenu"));
        Assert.Equal(6, GoalManager.m_Instance.m_CurrentLevelIndex);

        // Restart loads the level being played afresh.
        GoalManager before = GoalManager.m_Instance;
        // Marks pair 0 matched by hand, so the restart can be shown to rebuild it unmatched.
        m_Pairs[0].m_Item.m_Matchable.Matched();
        OpenPauseMenu().RestartLevelButtonPressed();
        RunFrames(30);
        Assert.True(IsLoaded("Level6") && !IsLoaded("PauseMenu") && GoalManager.m_Instance != before);
        // m_Pairs now holds the pairs the handler rebuilt on restart.
        Assert.False(m_Pairs[0].m_Item.m_Matchable.IsMatched());

        OpenPauseMenu().ResumeButtonPressed();
        RunFrames(10);
        Assert.False(IsLoaded("PauseMenu"));
        Assert.Equal(GameManager.GameState.InGame, GameManager.GetGameState());

        OpenPauseMenu().MainMenuButtonPressed();
        RunFrames(30);
        Assert.True(IsLoaded("MainMenu") && !IsLoaded("Level6") && !IsLoaded("PauseMenu"));
    }

    /// <summary>EndlessLevel: six still pairs, three goal positions.</summary>
    static EndlessModeManager BuildEndless()
    {
        // Six pairs in a 1600 × 400 border. Index 0 means no title, and the level number in the
        // handler is not used here.
        ItemGoalPair[] pairs = BuildLevel(0, 6, new Vector2(1600f, 400f));
        // Empties the activation timings that BuildLevel just registered, reached through
        // GoalManager.m_Instance.
        GoalManager.m_Instance.m_ActivationTimings = new ActivationTiming[0];
        GameObject go = new GameObject("Endless");
        // Kept inactive until every field below is set, and reactivated at 310.
        go.SetActive(false);
        EndlessModeManager endless = go.AddComponent<EndlessModeManager>();
        endless.m_AllPairs = pairs;
        foreach (ItemGoalPair pair in pairs)
        {
            // With border movement stopped, items change position only through the endless
            // manager's falling.
            pair.m_Item.m_BorderMovement.m_Speed = 0f;
            pair.m_Goal.m_BorderMovement.m_Speed = 0f;
        }
        endless.m_GoalPositions = new RectTransform[3];
        for (int i = 0; i < 3; i++)
        {
            endless.m_GoalPositions[i] = new GameObject().AddComponent<RectTransform>();
            // The three slots sit at x = −250, 0 and 250, all at y = −100, which GoalOnScreen
            // checks exactly.
            endless.m_GoalPositions[i].anchoredPosition = new Vector2(-250f + 250f * i, -100f);
        }
        endless.m_ScoreText = go.AddComponent<Text>();
        endless.m_LivesRemainingText = new GameObject().AddComponent<Text>();
        endless.m_DebugText = new GameObject().AddComponent<Text>();
        endless.m_PauseScoreText = new GameObject().AddComponent<Text>();
        endless.m_PauseCanvasGroup = go.AddComponent<CanvasGroup>();
        endless.m_PauseCanvasGroup.alpha = 0f;
        endless.m_UnpauseButton = new GameObject().AddComponent<Button>();
        endless.m_RestartButton = new GameObject().AddComponent<Button>();
        go.SetActive(true);
        return endless;
    }

    Goal GoalOf(Item item)
    {
        // Maps a falling item back to its pair's goal by reference.
        return System.Array.Find(m_Endless.m_AllPairs, pair => pair.m_Item == item).m_Goal;
    }

    int Count(System.Predicate<Item> rule)
    {
        return m_Endless.m_FallingItems.FindAll(rule).Count;
    }

    static bool IsFalling(Item item)
    {
        // Uses the same 249.9 threshold that FallFrame uses to detect a drop starting.
        return item.m_RectTransform.anchoredPosition.y < 249.9f;
    }

    static bool GoalOnScreen(Goal goal)
    {
        return goal.gameObject.activeSelf && goal.m_RectTransform.anchoredPosition.y == -100f;
    }

    /// <summary>Drags an item onto its goal on screen, from a point no other item covers.</summary>
    void MatchOne()
    {
        // Iterates a copy because a match can change m_FallingItems. Each probe point, at offset 0
        // or ±49 inside the 100-wide collider, is tried until one lies in no other item's
        // collider. Only the first fit is dragged, and if nothing fits nothing happens.
        foreach (Item item in m_Endless.m_FallingItems.ToArray())
        {
            foreach (float offset in new[] { 0f, -49f, 49f })
            {
                Vector3 point = item.transform.position + new Vector3(offset, 0f, 0f);
                if (!item.m_Matchable.IsMatched() && GoalOnScreen(GoalOf(item))
                    && m_Endless.m_FallingItems.TrueForAll(other => other == item || !other.m_BoxCollider2D.OverlapPoint(point)))
                {
                    Drag(point, GoalOf(item).transform.position);
                    Input.SetTouches();
                    RunFrames(30);
                    return;
                }
            }
        }
    }

    [Fact]
    public void EndlessModeScoresSpeedsUpLosesLivesAndRestarts()
    {
        // BuildGame's pair count and border are unused here, because BuildEndless builds its own
        // six pairs.
        BuildGame(0, Vector2.zero);
        LoadingManager.m_Instance.LoadScene("EndlessLevel");
        RunFrames(10);
        // The game starts with three items and two goals on screen, none falling yet. After 180
        // frames, 3 s at 1/60, one item has started to fall.
        Assert.Equal(3, m_Endless.m_FallingItems.Count);
        Assert.Equal(0, Count(IsFalling));
        Assert.Equal(2, Count(i => GoalOnScreen(GoalOf(i))));
        RunFrames(180);
        Assert.Equal(1, Count(IsFalling));
        RunFrames(120);

        // Each match scores 50; at 100 one more goal comes on screen.
        MatchOne();
        // Each match adds 50.
        Assert.Equal("Score: 50", m_Endless.m_ScoreText.text);
        MatchOne();
        Assert.Equal("Score: 100", m_Endless.m_ScoreText.text);
        // Reaching 100 adds a fourth falling item and a third on-screen goal.
        Assert.Equal(4, m_Endless.m_FallingItems.Count);
        Assert.Equal(3, Count(i => GoalOnScreen(GoalOf(i))));
        // Every pair has now been in play, so the next match puts a matched one back; it can be
        // matched again.
        MatchOne();
        Assert.DoesNotContain(m_Endless.m_FallingItems, i => i.m_Matchable.IsMatched() || GoalOf(i).m_Matchable.IsMatched());

        // Drops now come every 2.5 s, and pairs added from now on fall faster. A fallen item costs
        // a life and is replaced; the last life shows the restart menu.
        float fastest = 0f;
        // Records the frame number each time an item first moves down from above 249.9.
        List<int> dropFrames = new List<int>();
        // Compares heights before and after one frame. step is the drop per frame, and fastest
        // keeps the largest drop seen.
        void FallFrame()
        {
            Item[] items = m_Endless.m_FallingItems.ToArray();
            float[] heights = System.Array.ConvertAll(items, i => i.m_RectTransform.anchoredPosition.y);
            EngineHost.Frame();
            for (int i = 0; i < items.Length; i++)
            {
                float step = heights[i] - items[i].m_RectTransform.anchoredPosition.y;
                fastest = Mathf.Max(fastest, step);
                if (heights[i] > 249.9f && step > 0f)
                {
                    dropFrames.Add(Time.frameCount);
                }
            }
        }
        while (dropFrames.Count < 2)
        {
            FallFrame();
        }
        // A 2.5 s interval at 60 frames per second is 150 frames, with one frame of slack either
        // way.
        Assert.InRange(dropFrames[1] - dropFrames[0], 149, 151);
        while (m_Endless.m_LivesRemainingText.text == "Lives: 3")
        {
            FallFrame();
        }
        // The lost item is replaced, so the count stays at four.
        Assert.Equal(4, m_Endless.m_FallingItems.Count);
        while (m_Endless.m_LivesRemainingText.text != "Lives: 1")
        {
            FallFrame();
        }

        // Two items leaving in one frame take the last life once.
        m_Endless.MakeBlockStartFalling();
        m_Endless.MakeBlockStartFalling();
        m_Endless.m_FallingItems.FindAll(IsFalling).ForEach(i => i.m_RectTransform.anchoredPosition = new Vector2(0f, -249.5f));
        FallFrame();
        Assert.True(fastest > 1.1f);
        // Several items leaving together cost one life, taking it from 1 to 0.
        Assert.Equal("Lives: 0", m_Endless.m_LivesRemainingText.text);
        // Three matches at 50 each make 150, which is also written as the saved high score.
        Assert.Equal("Score: 150", m_Endless.m_PauseScoreText.text);
        Assert.True(m_Endless.m_RestartButton.gameObject.activeSelf && !m_Endless.m_UnpauseButton.gameObject.activeSelf);
        Assert.Equal(150, MonkeyLibrary.LoadSettings("saved", "settings.dat").GetIntSetting("EndlessHighScore", 0));

        m_Endless.RestartButtonPressed();
        Assert.Equal("Lives: 3", m_Endless.m_LivesRemainingText.text);
        Assert.Equal("Score: 0", m_Endless.m_ScoreText.text);
        Assert.Equal(3, m_Endless.m_FallingItems.Count);
        // Closes the pause view first, so resume is checked from a closed menu.
        m_Endless.PauseMenuOpen(false);
        m_Endless.ResumeButtonPressed();
        Assert.Equal(0f, m_Endless.m_PauseCanvasGroup.alpha);

        m_Endless.MainMenuButtonPressed();
        RunFrames(20);
        Assert.True(IsLoaded("MainMenu") && !IsLoaded("EndlessLevel"));
    }

    [Fact]
    public void DragPicksUpOneItemOnlyFromATouchThatStartsOnIt()
    {
        BuildGame(0, Vector2.zero);
        ItemGoalPair[] pairs = BuildLevel(1, 2, new Vector2(1600f, 900f));
        // Only pair 1's item is activated early; its goal stays hidden.
        pairs[1].m_Item.m_ActivationTiming.Activate();
        RunFrames(30);
        Item first = pairs[0].m_Item, second = pairs[1].m_Item;
        Vector3 start = first.transform.position;

        // A touch that begins off the items and slides over them picks nothing up.
        Drag(start + new Vector3(0f, 300f, 0f), start);
        // The touch began 300 units above the item, so sliding onto it grabs nothing.
        Assert.False(ItemGrabber.m_Instance.m_IsHoldingItem);
        Input.SetTouches();
        RunFrames(1);

        // Of two items under the touch, the first is picked up and follows the finger.
        start = first.transform.position;
        // Placed 20 units to the right, so both items' colliders cover the touch point.
        second.transform.position = start + new Vector3(20f, 0f, 0f);
        Drag(start, new Vector3(900f, 300f, 0f));
        Assert.True(first.m_Draggable.m_IsBeingDragged && ItemGrabber.m_Instance.m_ActiveItem == first);
        Assert.False(second.m_Draggable.m_IsBeingDragged);
        Assert.Equal(new Vector3(900f, 300f, 0f), first.transform.position);

        // Dropped away from its goal, the item goes back to where it was picked up.
        Input.SetTouches();
        RunFrames(1);
        Assert.False(ItemGrabber.m_Instance.m_IsHoldingItem || first.m_Draggable.m_IsBeingDragged);
        // Released away from its goal, the item returns to within 5 units of where it was picked
        // up.
        Assert.True(Vector3.Distance(start, first.transform.position) < 5f);
    }
}
