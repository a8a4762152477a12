using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Level2DTests : EngineTestBase
{
    ItemGoalPair[] m_Pairs;
    PauseMenu m_PauseMenu;
    LevelSelectManager m_LevelSelect;
    EndlessModeManager m_Endless;

    /// <summary>The entry scene's persistent managers, and each scene built as it loads ("Level" +
    /// n with pairCount pairs).</summary>
    void BuildGame(int pairCount, Vector2 borderSize)
    {
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<LoadingManager>();
        managers.AddComponent<GlobalManager>();
        managers.AddComponent<ModeSelect>();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            int level = scene.buildIndex - BuildNames.GetBuildIndex("Level1") + 1;
            if (level > 0)
            {
                m_Pairs = BuildLevel(level, pairCount, borderSize);
            }
            else if (scene.buildIndex == BuildNames.GetBuildIndex("PauseMenu"))
            {
                m_PauseMenu = BuildPauseMenu();
            }
            else if (scene.buildIndex == BuildNames.GetBuildIndex("LevelSelect"))
            {
                m_LevelSelect = new GameObject("LevelSelect").AddComponent<LevelSelectManager>();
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

    static void Drag(Vector3 from, Vector3 to)
    {
        Input.SetTouches(TouchAt(from, TouchPhase.Began));
        RunFrames(1);
        Input.SetTouches(TouchAt(to, TouchPhase.Moved));
        RunFrames(2);
    }
    static Touch TouchAt(Vector3 position, TouchPhase phase)
    {
        return new Touch { fingerId = 0, position = position, phase = phase };
    }

    static GameObject Shape(string name, Transform parent, Vector2 position, int shape, int time)
    {
        RectTransform rect = new GameObject(name).AddComponent<RectTransform>();
        rect.SetParent(parent);
        rect.anchoredPosition = position;
        rect.gameObject.AddComponent<BoxCollider2D>().size = rect.sizeDelta;
        rect.gameObject.AddComponent<Matchable>().m_MatchShape = (Match.MatchShape)shape;
        rect.gameObject.AddComponent<ActivationTiming>().m_ActivationTime = time;
        rect.gameObject.AddComponent<BorderMovement>();
        return rect.gameObject;
    }

    static Item AddItem(GameObject go)
    {
        go.AddComponent<Draggable>();
        Item item = go.AddComponent<Item>();
        item.m_RectTransform = go.GetComponent<RectTransform>();
        item.m_BoxCollider2D = go.GetComponent<BoxCollider2D>();
        item.m_Matchable = go.GetComponent<Matchable>();
        item.m_ActivationTiming = go.GetComponent<ActivationTiming>();
        item.m_BorderMovement = go.GetComponent<BorderMovement>();
        item.m_Draggable = go.GetComponent<Draggable>();
        return item;
    }

    static Goal AddGoal(GameObject go)
    {
        Goal goal = go.AddComponent<Goal>();
        goal.m_RectTransform = go.GetComponent<RectTransform>();
        goal.m_Matchable = go.GetComponent<Matchable>();
        goal.m_ActivationTiming = go.GetComponent<ActivationTiming>();
        goal.m_BorderMovement = go.GetComponent<BorderMovement>();
        return goal;
    }

    /// <summary>A "Level" + index scene: pair i shows after i matches, item left, goal right.</summary>
    static ItemGoalPair[] BuildLevel(int index, int pairCount, Vector2 borderSize)
    {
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
        goalManager.m_AllLevelGoals = new Goal[pairCount];
        goalManager.m_ActivationTimings = new ActivationTiming[pairCount * 2];
        Transform pairParent = new GameObject("Pairs").AddComponent<ItemGoalPairParent>().transform;
        pairParent.SetParent(borderRect);
        pairParent.localPosition = Vector3.zero;
        ItemGoalPair[] pairs = new ItemGoalPair[pairCount];
        for (int i = 0; i < pairCount; i++)
        {
            pairs[i] = new GameObject("Pair" + i).AddComponent<ItemGoalPair>();
            pairs[i].transform.SetParent(pairParent);
            pairs[i].transform.localPosition = Vector3.zero;
            pairs[i].m_MatchShape = (Match.MatchShape)i;
            pairs[i].m_Item = AddItem(Shape("Item" + i, pairs[i].transform, new Vector2(-borderSize.x / 4f, 0f), i, i));
            pairs[i].m_Goal = AddGoal(Shape("Goal" + i, pairs[i].transform, new Vector2(borderSize.x / 4f, 0f), i, i));
            goalManager.m_AllLevelGoals[i] = pairs[i].m_Goal;
            goalManager.m_ActivationTimings[i * 2] = pairs[i].m_Goal.m_ActivationTiming;
            goalManager.m_ActivationTimings[i * 2 + 1] = pairs[i].m_Item.m_ActivationTiming;
        }
        if (index > 0)
        {
            GameObject title = new GameObject("Title");
            title.transform.SetParent(level.transform);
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
        LoadingManager.m_Instance.LoadScene("Level3");
        RunFrames(40);
        Assert.True(IsLoaded("Level3"));
        ItemGoalPair[] pairs = m_Pairs;
        Assert.True(pairs[0].m_Item.gameObject.activeSelf && pairs[0].m_Goal.gameObject.activeSelf);
        Assert.False(pairs[1].m_Item.gameObject.activeSelf || pairs[1].m_Goal.gameObject.activeSelf);

        // Items and goals drift, turning back at the border's edges (limit: half the border less
        // half the shape, plus one frame's step).
        Vector3 itemStart = pairs[0].m_Item.transform.position;
        for (int i = 0; i < 300; i++)
        {
            EngineHost.Frame();
            foreach (Transform shape in new[] { pairs[0].m_Item.transform, pairs[0].m_Goal.transform })
            {
                Vector3 offset = shape.position - new Vector3(960f, 540f, 0f);
                Assert.True(Mathf.Abs(offset.x) <= 201f && Mathf.Abs(offset.y) <= 101f, offset.ToString());
            }
        }
        Assert.True(Vector3.Distance(itemStart, pairs[0].m_Item.transform.position) > 10f);

        // Within reach of its goal the held item completes the pair at once, and lets go.
        Drag(pairs[0].m_Item.transform.position, pairs[0].m_Goal.transform.position + new Vector3(30f, 0f, 0f));
        Assert.True(pairs[0].m_Item.m_Matchable.IsMatched() && pairs[0].m_Goal.m_Matchable.IsMatched());
        Assert.False(ItemGrabber.m_Instance.m_IsHoldingItem || pairs[0].m_Item.m_Draggable.m_IsBeingDragged);
        Input.SetTouches(TouchAt(new Vector3(100f, 100f, 0f), TouchPhase.Moved));
        RunFrames(30);
        Input.SetTouches();
        Assert.False(pairs[0].m_Item.gameObject.activeSelf || pairs[0].m_Goal.gameObject.activeSelf);
        Assert.True(pairs[1].m_Item.gameObject.activeSelf && pairs[1].m_Goal.gameObject.activeSelf);

        // The last match completes the level, and the next level takes its place (the level was
        // not picked through ModeSelect).
        RunFrames(1);
        Drag(pairs[1].m_Item.transform.position, pairs[1].m_Goal.transform.position);
        Input.SetTouches();
        RunFrames(20);
        Assert.False(IsLoaded("Level3"));
        Assert.True(IsLoaded("Level4"));
        Assert.Equal(4, ModeSelect.m_Instance.m_CurrentLevel);
        Assert.Equal(4, GoalManager.m_Instance.m_CurrentLevelIndex);
    }

    static PauseMenu BuildPauseMenu()
    {
        GameObject menu = new GameObject("PauseMenu");
        menu.SetActive(false);
        PauseMenu pauseMenu = menu.AddComponent<PauseMenu>();
        pauseMenu.m_DimensionSetting = PauseMenu.Dimensions.Two;
        pauseMenu.m_CanvasGroup = menu.AddComponent<CanvasGroup>();
        pauseMenu.m_LevelText = menu.AddComponent<Text>();
        pauseMenu.m_ChangeLevelButton = new GameObject("ChangeLevel");
        pauseMenu.m_ChangeLevelButton.SetActive(false);
        pauseMenu.m_StartNextLevelButton = new GameObject("StartNextLevel");
        pauseMenu.m_ResumeButton = new GameObject("Resume");
        pauseMenu.m_EasyDifficultyImage = new GameObject("Easy").AddComponent<Image>();
        menu.SetActive(true);
        return pauseMenu;
    }

    /// <summary>Pauses and opens the pause menu, as the 2D pause button would.</summary>
    PauseMenu OpenPauseMenu()
    {
        GameManager.GameWasPaused();
        LoadingManager.m_Instance.LoadScene("PauseMenu");
        RunFrames(10);
        return m_PauseMenu;
    }

    [Fact]
    public void LevelSelectAndPauseMenuChangeRestartAndResume2DLevels()
    {
        BuildGame(1, new Vector2(1600f, 900f));
        LoadingManager.m_Instance.LoadScene("LevelSelect");
        RunFrames(10);
        m_LevelSelect.ChangeLevel(2);
        RunFrames(20);
        Assert.False(IsLoaded("LevelSelect"));
        Assert.True(IsLoaded("Level2"));
        Text title = GoalManager.m_Instance.transform.parent.GetComponentInChildren<LevelTitle>().m_TitleText;
        Assert.Equal("Level 2", title.text);

        // The picker starts at the level being played; changing it swaps the level scenes.
        PauseMenu pauseMenu = OpenPauseMenu();
        Assert.Equal("2", pauseMenu.m_LevelText.text);
        pauseMenu.PreviousLevelIndexButtonPressed();
        pauseMenu.ChangeLevelButtonPressed();
        RunFrames(30);
        Assert.False(IsLoaded("PauseMenu") || IsLoaded("Level2"));
        Assert.True(IsLoaded("Level1"));
        Assert.Equal(1, GoalManager.m_Instance.m_CurrentLevelIndex);

        // Restart loads the level afresh.
        GoalManager before = GoalManager.m_Instance;
        m_Pairs[0].m_Item.m_Matchable.Matched();
        OpenPauseMenu().RestartLevelButtonPressed();
        RunFrames(30);
        Assert.False(IsLoaded("PauseMenu"));
        Assert.True(IsLoaded("Level1") && GoalManager.m_Instance != before);
        Assert.False(m_Pairs[0].m_Item.m_Matchable.IsMatched());

        OpenPauseMenu().ResumeButtonPressed();
        RunFrames(10);
        Assert.False(IsLoaded("PauseMenu"));
        Assert.Equal(GameManager.GameState.InGame, GameManager.GetGameState());
    }

    /// <summary>EndlessLevel: six still pairs, three goal positions low in a 1600 x 400 border.</summary>
    static EndlessModeManager BuildEndless()
    {
        ItemGoalPair[] pairs = BuildLevel(0, 6, new Vector2(1600f, 400f));
        GoalManager.m_Instance.m_ActivationTimings = new ActivationTiming[0];
        GameObject go = new GameObject("Endless");
        go.SetActive(false);
        EndlessModeManager endless = go.AddComponent<EndlessModeManager>();
        endless.m_AllPairs = pairs;
        foreach (ItemGoalPair pair in pairs)
        {
            pair.m_Item.m_BorderMovement.m_Speed = 0f;
            pair.m_Goal.m_BorderMovement.m_Speed = 0f;
        }
        endless.m_GoalPositions = new RectTransform[3];
        for (int i = 0; i < 3; i++)
        {
            endless.m_GoalPositions[i] = new GameObject("GoalPosition" + i).AddComponent<RectTransform>();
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

    static Goal GoalOf(EndlessModeManager endless, Item item)
    {
        return System.Array.Find(endless.m_AllPairs, pair => pair.m_Item == item).m_Goal;
    }

    static int Count(EndlessModeManager endless, System.Predicate<Item> rule)
    {
        return endless.m_FallingItems.FindAll(rule).Count;
    }

    static bool IsFalling(Item item)
    {
        return item.m_RectTransform.anchoredPosition.y < 249.9f;
    }

    static bool GoalOnScreen(Goal goal)
    {
        return goal.gameObject.activeSelf && goal.m_RectTransform.anchoredPosition.y == -100f;
    }

    /// <summary>Drags an item whose goal is on screen onto it, from a point no other item covers.</summary>
    static void MatchOne(EndlessModeManager endless)
    {
        foreach (Item item in endless.m_FallingItems.ToArray())
        {
            foreach (float offset in new[] { 0f, -49f, 49f })
            {
                Vector3 point = item.transform.position + new Vector3(offset, 0f, 0f);
                if (!item.m_Matchable.IsMatched() && GoalOnScreen(GoalOf(endless, item))
                    && endless.m_FallingItems.TrueForAll(other => other == item || !other.m_BoxCollider2D.OverlapPoint(point)))
                {
                    Drag(point, GoalOf(endless, item).transform.position);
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
        BuildGame(0, Vector2.zero);
        LoadingManager.m_Instance.LoadScene("EndlessLevel");
        RunFrames(10);
        EndlessModeManager endless = m_Endless;
        Assert.Equal(3, endless.m_FallingItems.Count);
        Assert.Equal(0, Count(endless, IsFalling));
        Assert.Equal(2, Count(endless, i => GoalOnScreen(GoalOf(endless, i))));
        RunFrames(180);
        Assert.Equal(1, Count(endless, IsFalling));
        RunFrames(120);

        // Each match scores 50; at 100 one more goal comes on screen and the drops come faster.
        MatchOne(endless);
        Assert.Equal("Score: 50", endless.m_ScoreText.text);
        MatchOne(endless);
        Assert.Equal("Score: 100", endless.m_ScoreText.text);
        Assert.Equal(4, endless.m_FallingItems.Count);
        Assert.Equal(3, Count(endless, i => GoalOnScreen(GoalOf(endless, i))));
        List<int> dropFrames = new List<int>();
        List<Item> falling = endless.m_FallingItems.FindAll(IsFalling);
        for (int frame = 0; dropFrames.Count < 2; frame++)
        {
            EngineHost.Frame();
            if (endless.m_FallingItems.Exists(i => IsFalling(i) && !falling.Contains(i)))
            {
                dropFrames.Add(frame);
            }
            falling = endless.m_FallingItems.FindAll(IsFalling);
        }
        Assert.InRange(dropFrames[1] - dropFrames[0], 149, 151);

        // Pairs added from then on fall faster. A fallen item costs a life and is replaced; the
        // last life shows the restart menu.
        float fastest = 0f;
        void FallFrame()
        {
            Item[] items = endless.m_FallingItems.ToArray();
            float[] heights = System.Array.ConvertAll(items, i => i.m_RectTransform.anchoredPosition.y);
            EngineHost.Frame();
            for (int i = 0; i < items.Length; i++)
            {
                fastest = Mathf.Max(fastest, heights[i] - items[i].m_RectTransform.anchoredPosition.y);
            }
        }
        while (endless.m_LivesRemainingText.text == "Lives: 3")
        {
            FallFrame();
        }
        Assert.Equal(4, endless.m_FallingItems.Count);
        while (endless.m_PauseCanvasGroup.alpha == 0f)
        {
            FallFrame();
        }
        Assert.True(fastest > 1.1f);
        Assert.Equal("Lives: 0", endless.m_LivesRemainingText.text);
        Assert.Equal("Score: 100", endless.m_PauseScoreText.text);
        Assert.True(endless.m_RestartButton.gameObject.activeSelf && !endless.m_UnpauseButton.gameObject.activeSelf);
        Assert.Equal(100, MonkeyLibrary.LoadSettings("saved", "settings.dat").GetIntSetting("EndlessHighScore", 0));

        endless.RestartButtonPressed();
        Assert.Equal(0f, endless.m_PauseCanvasGroup.alpha);
        Assert.Equal("Lives: 3", endless.m_LivesRemainingText.text);
        Assert.Equal("Score: 0", endless.m_ScoreText.text);
        Assert.Equal(3, endless.m_FallingItems.Count);
        endless.PauseMenuOpen(false);
        endless.ResumeButtonPressed();
        Assert.Equal(0f, endless.m_PauseCanvasGroup.alpha);

        endless.MainMenuButtonPressed();
        RunFrames(20);
        Assert.True(IsLoaded("MainMenu"));
        Assert.False(IsLoaded("EndlessLevel"));
    }

    [Fact]
    public void DragPicksUpOneItemOnlyFromATouchThatStartsOnIt()
    {
        BuildGame(0, Vector2.zero);
        ItemGoalPair[] pairs = BuildLevel(1, 2, new Vector2(1600f, 900f));
        pairs[1].m_Item.m_ActivationTiming.Activate();
        pairs[1].m_Item.transform.position = pairs[0].m_Item.transform.position + new Vector3(20f, 0f, 0f);
        RunFrames(30);
        Item first = pairs[0].m_Item, second = pairs[1].m_Item;
        Vector3 start = first.transform.position;

        // A touch that begins off the items and slides over them picks nothing up.
        Drag(start + new Vector3(0f, 300f, 0f), start);
        Assert.False(ItemGrabber.m_Instance.m_IsHoldingItem);
        Input.SetTouches();
        RunFrames(1);

        // Both items lie under the touch: the first is picked up and follows the finger, the other
        // stays.
        start = first.transform.position;
        Vector3 secondStart = second.transform.position;
        Drag(start, new Vector3(900f, 300f, 0f));
        Assert.True(first.m_Draggable.m_IsBeingDragged && ItemGrabber.m_Instance.m_ActiveItem == first);
        Assert.False(second.m_Draggable.m_IsBeingDragged);
        Assert.Equal(new Vector3(900f, 300f, 0f), first.transform.position);
        Assert.True(Vector3.Distance(secondStart, second.transform.position) < 5f);

        // Dropped away from its goal, the item goes back to where it was picked up.
        Input.SetTouches();
        RunFrames(1);
        Assert.False(ItemGrabber.m_Instance.m_IsHoldingItem || first.m_Draggable.m_IsBeingDragged);
        Assert.True(Vector3.Distance(start, first.transform.position) < 5f);
    }
}
