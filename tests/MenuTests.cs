/*
 * Drives the menu flow through real scene loads and unloads. Each test calls BuildManagers to
 * create the persistent managers and hook the scene manager's load and unload events. It then
 * registers builders in m_SceneBuilders that create what a named scene holds once that scene
 * loads. Every transition is appended to m_Events as "load X" or "unload X", so tests check scene
 * changes as an ordered list and clear it between phases. Time moves only through RunFrames and
 * EngineHost.Frame, so each assertion comes after enough fixed-length frames for fades and loads
 * to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTestBase
{
    /// <summary>
    /// Ordered log of scene transitions, written by the handlers BuildManagers attaches; tests
    /// compare it with expected sequences and clear it to start a new phase.
    /// </summary>
    readonly List<string> m_Events = new List<string>();
    /// <summary>
    /// Scene name to builder. A builder runs inside the sceneLoaded handler, so tests capture the
    /// components it creates through closure variables; a scene with no entry loads with nothing
    /// built.
    /// </summary>
    readonly Dictionary<string, Action> m_SceneBuilders = new Dictionary<string, Action>();

    /// <summary>The entry scene's persistent managers, and the scenes built as they load.</summary>
    void BuildManagers()
    {
        BuildPersistentManagers();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // The build index is mapped back to a name through BuildNames.s_SceneNames, the same
            // names used as keys here and passed to LoadScene.
            string name = BuildNames.s_SceneNames[scene.buildIndex];
            m_Events.Add("load " + name);
            // The load is logged before its builder runs. TryGetValue lets scenes without a
            // builder load quietly, and a builder registered after a load affects only later loads
            // of that scene.
            if (m_SceneBuilders.TryGetValue(name, out Action build)) build();
        };
        SceneManager.sceneUnloaded += scene => m_Events.Add("unload " + BuildNames.s_SceneNames[scene.buildIndex]);
    }

    MainMenuManager BuildMenu()
    {
        // The menu's own CanvasGroup stands for the main UI and a separate object's group for the
        // lock overlay. The overlay starts at alpha 0 so the tests can see ParentsButtonPressed
        // raise it to 1.
        MainMenuManager menu = new GameObject("MainMenu").AddComponent<MainMenuManager>();
        menu.m_MenuUI = menu.gameObject.AddComponent<CanvasGroup>();
        menu.m_ParentalLock = new GameObject("LockGroup").AddComponent<CanvasGroup>();
        menu.m_ParentalLock.alpha = 0f;
        return menu;
    }

    /// <summary>Fields are set while the panel is inactive, so Awake sees them as a scene file's.</summary>
    ParentalLock BuildParentalLock()
    {
        GameObject panel = new GameObject("ParentalLock");
        panel.SetActive(false);
        ParentalLock parentalLock = panel.AddComponent<ParentalLock>();
        parentalLock.m_NumberButtons = new Button[4];
        parentalLock.m_NumberTexts = new Text[4];
        parentalLock.m_UIImageTinters = new UIImageTinter[4];
        // All four arrays share an index: button i carries its Button, UIImageTinter and Image on
        // one object and its Text on a child, so text i is what button i shows and tinter i
        // colours it.
        for (int i = 0; i < 4; i++)
        {
            GameObject button = new GameObject("Number" + i);
            button.transform.SetParent(panel.transform);
            parentalLock.m_NumberButtons[i] = button.AddComponent<Button>();
            parentalLock.m_UIImageTinters[i] = button.AddComponent<UIImageTinter>();
            parentalLock.m_UIImageTinters[i].m_Image = button.AddComponent<Image>();
            parentalLock.m_NumberTexts[i] = new GameObject("Text").AddComponent<Text>();
            parentalLock.m_NumberTexts[i].transform.SetParent(button.transform);
        }
        // TryAgain sits under the panel so it is activated along with it; the tests later expect
        // TryAgainButtonPressed to hide it.
        parentalLock.m_TryAgainButton = new GameObject("TryAgain").AddComponent<Button>();
        parentalLock.m_TryAgainButton.transform.SetParent(panel.transform);
        panel.SetActive(true);
        return parentalLock;
    }

    static int[] ButtonsLargestFirst(ParentalLock parentalLock)
    {
        // Orders the button indices by the numbers their texts show, largest first. The texts must
        // already be filled with numbers, or int.Parse throws. Texts 5, 80, 30, 60 give 1, 3, 2,
        // 0.
        return Enumerable.Range(0, 4).OrderByDescending(i => int.Parse(parentalLock.m_NumberTexts[i].text)).ToArray();
    }

    static Color TintOf(ParentalLock parentalLock, int button)
    {
        // Reads the "_Color" property of the image's material, which is where the tests compare
        // the tint against palette entries.
        return parentalLock.m_UIImageTinters[button].m_Image.material.GetColor("_Color");
    }

    [Fact]
    public void MainMenuModeStartsPlayAndParentsButtonShowsLock()
    {
        BuildManagers();
        MainMenuManager menu = null;
        // The builder stores the new menu in a local variable so later steps can call it; twenty
        // 0.1 s frames give the load time to finish.
        m_SceneBuilders["MainMenu"] = () => menu = BuildMenu();
        LoadingManager.m_Instance.LoadScene("MainMenu");
        RunFrames(20, 0.1f);
        MoreAppsManager moreApps = null;
        m_SceneBuilders["MoreApps"] = () => moreApps = new GameObject("Page").AddComponent<MoreAppsManager>();
        menu.OpenScene("MoreApps");
        RunFrames(20, 0.1f);
        moreApps.MainMenuButtonPressed();
        RunFrames(20, 0.1f);
        // Opening MoreApps unloads the menu before loading the page, and the page's MainMenu
        // button reverses that, giving five transitions in this order.
        Assert.Equal(new[] { "load MainMenu", "unload MainMenu", "load MoreApps", "unload MoreApps", "load MainMenu" }, m_Events);
        m_Events.Clear();

        // SetMode("Shapes") is expected to set the level type to Colour and to load nothing, so
        // m_Events stays empty after twenty frames.
        menu.SetMode("Shapes");
        RunFrames(20, 0.1f);
        Assert.Equal(ModeSelect.LevelType.Colour, GameManager.GetCurrentLevelType());
        Assert.Empty(m_Events);

        // The Parents button swaps the overlays at once, before any frame runs: the menu is hidden
        // and stops taking input, and the lock group is fully shown and takes input.
        menu.ParentsButtonPressed();
        Assert.Equal(0f, menu.m_MenuUI.alpha);
        Assert.False(menu.m_MenuUI.interactable || menu.m_MenuUI.blocksRaycasts);
        Assert.Equal(1f, menu.m_ParentalLock.alpha);
        Assert.True(menu.m_ParentalLock.interactable && menu.m_ParentalLock.blocksRaycasts);
        RunFrames(5, 0.1f);
        // The ParentLock scene then loads during the next frames without MainMenu being unloaded.
        Assert.Equal(new[] { "load ParentLock" }, m_Events);
        m_Events.Clear();

        // The level type changes within the call itself; the following frames unload MainMenu and
        // load MainLevelScene.
        menu.SetMode("Size");
        Assert.Equal(ModeSelect.LevelType.Size, GameManager.GetCurrentLevelType());
        RunFrames(20, 0.1f);
        Assert.Equal(new[] { "unload MainMenu", "load MainLevelScene" }, m_Events);
    }

    /// <summary>Loads the main menu and presses its Parents button, which loads the lock.</summary>
    (MainMenuManager, ParentalLock) OpenParentalLock()
    {
        BuildManagers();
        MainMenuManager menu = null;
        ParentalLock parentalLock = null;
        m_SceneBuilders["MainMenu"] = () => menu = BuildMenu();
        m_SceneBuilders["ParentLock"] = () => parentalLock = BuildParentalLock();
        LoadingManager.m_Instance.LoadScene("MainMenu");
        RunFrames(20, 0.1f);
        menu.ParentsButtonPressed();
        // If the ParentLock builder has not run by the end of these five frames, parentalLock is
        // returned as null.
        RunFrames(5, 0.1f);
        return (menu, parentalLock);
    }

    [Fact]
    public void ParentalLockTappedLargestFirstOpensParentsSection()
    {
        (MainMenuManager menu, ParentalLock parentalLock) = OpenParentalLock();

        // The four numbers, sorted, fall one into each band of 24. For example 5, 30, 60 and 80
        // divided by 24 give 0, 1, 2 and 3.
        int[] numbers = parentalLock.m_NumberTexts.Select(t => int.Parse(t.text)).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3 }, numbers.Select(n => n / 24));
        // Buttons at rest are expected in the Green1 palette colour and pressed ones in Buff4.
        Color rest = UIImageTinter.s_Palette[(int)GlobalColours.Green1];
        Color pressed = UIImageTinter.s_Palette[(int)GlobalColours.Buff4];
        // Pressing the largest number first is a correct start: that button is disabled and tinted
        // as pressed, while the next-largest stays at rest.
        int largest = ButtonsLargestFirst(parentalLock)[0];
        parentalLock.NumberButtonPressed(largest);
        Assert.False(parentalLock.m_NumberButtons[largest].interactable);
        Assert.Equal(pressed, TintOf(parentalLock, largest));
        Assert.Equal(rest, TintOf(parentalLock, ButtonsLargestFirst(parentalLock)[1]));

        // Try again hides its own button and returns all four numbers to interactable and the
        // resting tint, so the whole sequence can be entered again.
        parentalLock.TryAgainButtonPressed();
        Assert.False(parentalLock.m_TryAgainButton.gameObject.activeSelf);
        Assert.All(Enumerable.Range(0, 4), i => Assert.True(parentalLock.m_NumberButtons[i].interactable && TintOf(parentalLock, i) == rest));
        // Entering all four from largest to smallest opens the parents section. m_Events was not
        // cleared after OpenParentalLock, so the two opening loads head the expected list,
        // followed by both unloads and the ParentalSection load.
        foreach (int button in ButtonsLargestFirst(parentalLock))
        {
            parentalLock.NumberButtonPressed(button);
        }
        RunFrames(30, 0.1f);
        Assert.Equal(new[] { "load MainMenu", "load ParentLock", "unload MainMenu", "unload ParentLock", "load ParentalSection" }, m_Events);
    }

    [Fact]
    public void ParentalLockWrongTapShakesThenClosesToTheMenu()
    {
        (MainMenuManager menu, ParentalLock parentalLock) = OpenParentalLock();
        // Drops the two opening loads so only the lock's closing is checked.
        m_Events.Clear();

        // Pressing the smallest number first is a wrong tap.
        parentalLock.NumberButtonPressed(ButtonsLargestFirst(parentalLock)[3]);
        RunFrames(20, 0.01f);
        // After 0.2 s the panel is turned about z, which is the shake, while the menu is still
        // hidden and no scene has changed.
        Assert.NotEqual(0f, parentalLock.transform.localRotation.eulerAngles.z);
        Assert.Equal(0f, menu.m_MenuUI.alpha);
        Assert.Empty(m_Events);

        // After another 0.1 s the menu is back at full alpha and interactive, and the lock group
        // is invisible and takes no input.
        RunFrames(10, 0.01f);
        Assert.Equal(1f, menu.m_MenuUI.alpha);
        Assert.True(menu.m_MenuUI.interactable);
        Assert.False(menu.m_ParentalLock.alpha > 0f || menu.m_ParentalLock.interactable || menu.m_ParentalLock.blocksRaycasts);
        // Only ParentLock unloads, because MainMenu stayed loaded while the lock was open.
        RunFrames(5, 0.1f);
        Assert.Equal(new[] { "unload ParentLock" }, m_Events);
    }

    [Fact]
    public void WebPageShowsFollowsGotoAndReturnsToMenu()
    {
        BuildManagers();
        ParentSectionManager manager = null;
        m_SceneBuilders["ParentalSection"] = () => manager = new GameObject("Page").AddComponent<ParentSectionManager>();
        LoadingManager.m_Instance.LoadScene("ParentalSection");
        RunFrames(20, 0.1f);

        UniWebView view = GameObject.Find("UniWebView").GetComponent<UniWebView>();
        // The web view object created for the section is expected at x 0 and y 162, 1920 wide and
        // 918 high. The values are rounded to two places so float error does not fail the match.
        Assert.Equal(new[] { 0f, 162f, 1920f, 918f }, new[] { view.Frame.x, view.Frame.y, view.Frame.width, view.Frame.height }.Select(v => (float)Math.Round(v, 2)));

        // A close message opens nothing and a goto message opens its url parameter, so exactly one
        // url is recorded.
        view.ReceiveMessageFromPage("uniwebview://close");
        view.ReceiveMessageFromPage("uniwebview://goto?url=https://apps.example/game");
        Assert.Equal(new[] { "https://apps.example/game" }, EngineHost.OpenedUrls);

        manager.MainMenuButtonPressed();
        RunFrames(20, 0.1f);
        // The destroyed web view is checked with == null because the engine's overloaded equality
        // makes a destroyed component compare equal to null, which Assert.Null would not see.
        Assert.True(view == null);
        Assert.Equal(new[] { "load ParentalSection", "unload ParentalSection", "load MainMenu" }, m_Events);
    }

    [Fact]
    public void LevelRecordsAreMadeOnFirstStartAndCountPlays()
    {
        BuildManagers();
        // One frame lets the managers start up and create the level records.
        RunFrames(1);
        int levelCount = 0;
        // The expected record count is the sum of MaxLevelForGameType over every LevelType, read
        // by switching ModeSelect's current type in turn. This leaves the current type set to the
        // last enum value.
        foreach (ModeSelect.LevelType type in Enum.GetValues(typeof(ModeSelect.LevelType)))
        {
            ModeSelect.m_Instance.m_CurrentLevelType = type;
            levelCount += ModeSelect.m_Instance.MaxLevelForGameType();
        }
        LevelInfo[] levels = LevelRecords.m_Instance.m_Levels;
        Assert.Equal(levelCount, levels.Length);
        // Records run from ColourEasy1 to the last MixedMixed level, and every count starts at
        // zero.
        Assert.Equal(("ColourEasy1", "Easy", "Colour", 1), (levels[0].m_LevelName, levels[0].m_Difficulty, levels[0].m_Type, levels[0].m_LevelNumber));
        Assert.Equal("MixedMixed" + ModeSelect.MAX_LEVEL_MIXED_MIXED, levels[levelCount - 1].m_LevelName);
        Assert.All(levels, l => Assert.Equal(0, l.m_TotalPlays + l.m_SuccessfulPlays + l.m_ConsecutivePlays));

        // A success followed by a failure on the same level still gives ConsecutivePlays 2, so the
        // count follows repeated plays, not successes.
        LevelRecords.m_Instance.LevelComplete("ColourEasy2", true);
        LevelRecords.m_Instance.LevelComplete("ColourEasy2", false);
        Assert.Equal(2, LevelRecords.m_Instance.m_Levels[1].m_ConsecutivePlays);
        // Playing SizeHard1 in between resets the run. After the next ColourEasy2 play the level
        // has 3 plays, 2 successes and a consecutive count of 1.
        LevelRecords.m_Instance.LevelComplete("SizeHard1", true);
        LevelRecords.m_Instance.LevelComplete("ColourEasy2", true);

        // After EngineHost.Reset the managers are rebuilt, and the counts survive while the record
        // count stays the same.
        EngineHost.Reset();
        BuildManagers();
        RunFrames(1);
        levels = LevelRecords.m_Instance.m_Levels;
        Assert.Equal(levelCount, levels.Length);
        LevelInfo played = levels[1];
        Assert.Equal(("ColourEasy2", 3, 2, 1), (played.m_LevelName, played.m_TotalPlays, played.m_SuccessfulPlays, played.m_ConsecutivePlays));
        Assert.Equal(1, levels.Single(l => l.m_LevelName == "SizeHard1").m_TotalPlays);
    }

    [Fact]
    public void ParentsTableListsRecordsAndSortsByEachColumn()
    {
        BuildManagers();
        RunFrames(1);
        // SizeHard1 gets two successful plays and MixedEasy3 one failed play, giving TotalPlays a
        // clear top two.
        LevelRecords.m_Instance.LevelComplete("SizeHard1", true);
        LevelRecords.m_Instance.LevelComplete("SizeHard1", true);
        LevelRecords.m_Instance.LevelComplete("MixedEasy3", false);
        GameObject table = new GameObject("Table");
        LevelRecordManager records = table.AddComponent<LevelRecordManager>();
        Text[] columns = new Text[6];
        for (int i = 0; i < 6; i++) columns[i] = new GameObject("Column" + i).AddComponent<Text>();
        records.m_LevelNumberText = columns[0];
        records.m_LocationText = columns[1];
        records.m_TaskText = columns[2];
        records.m_DateOfLastPlayText = columns[3];
        records.m_TotalPlaysText = columns[4];
        records.m_ConsecutivePlaysText = columns[5];
        // ParentsAndCarersManager shares the object with the record manager; after one frame each
        // column holds one line per level.
        ParentsAndCarersManager parents = table.AddComponent<ParentsAndCarersManager>();
        RunFrames(1);
        // The first line of every column except the date (index 3) is checked against the first
        // record, ColourEasy1.
        Assert.Equal(new[] { "1", "Easy", "Colour", "0", "0" }, new[] { 0, 1, 2, 4, 5 }.Select(c => columns[c].text.Split('\n')[0]));

        LevelInfo[] levels = LevelRecords.m_Instance.m_Levels;
        // Each sortable column, the key it orders by and the direction of its first sort: 1 for
        // ascending, -1 for descending.
        var sorts = new (string column, Func<LevelInfo, IComparable> key, int direction)[]
        {
            ("Difficulty", l => l.m_Difficulty, 1), ("Type", l => l.m_Type, 1), ("TotalPlays", l => l.m_TotalPlays, -1),
            ("ConsecutivePlays", l => l.m_ConsecutivePlays, -1), ("LevelNumber", l => l.m_LevelNumber, -1), ("DateTime", l => l.m_DateOfLastPlay, -1),
        };
        foreach (var sort in sorts)
        {
            // Sorting the same column a second time is expected to reverse it, so the second pick
            // flips the direction. Adjacent pairs must be in order, with ties allowed by <= 0.
            for (int pick = 0; pick < 2; pick++)
            {
                parents.Sort(sort.column);
                int direction = pick == 0 ? sort.direction : -sort.direction;
                // Sort reorders m_Levels in place, which is why the array fetched before the loop
                // shows the new order.
                for (int i = 0; i + 1 < levels.Length; i++)
                {
                    Assert.True(direction * sort.key(levels[i]).CompareTo(sort.key(levels[i + 1])) <= 0, sort.column + " pick " + pick);
                }
            }
        }

        // Sorting TotalPlays again gives the descending order: SizeHard1 with 2 plays, then
        // MixedEasy3 with 1. After a frame the column text starts 2, 1, 0.
        parents.Sort("TotalPlays");
        RunFrames(1);
        Assert.Equal(new[] { "SizeHard1", "MixedEasy3" }, levels.Take(2).Select(l => l.m_LevelName));
        Assert.Equal("2\n1\n0\n", columns[4].text.Substring(0, 6));
        string[] order = levels.Select(l => l.m_LevelName).ToArray();
        // An unknown column name leaves the order unchanged.
        parents.Sort("Score");
        Assert.Equal(order, levels.Select(l => l.m_LevelName));
    }

    [Fact]
    public void SettingsShowAndSaveValuesAndAudioAppliesThem()
    {
        BuildManagers();
        // Only music volume and vibration are stored beforehand; the other two sliders are
        // expected to fall back to 1.
        GlobalManager.m_Instance.m_PlayerSettings.AddFloatSetting(0.25f, "MusicVolume");
        GlobalManager.m_Instance.m_PlayerSettings.AddBoolSetting(false, "Vibration");
        string[] names = { "MusicVolume", "EffectsVolume", "VoiceVolume" };
        SliderSetting[] sliders = new SliderSetting[3];
        ToggleSetting toggle = null;
        SettingsMenuController controller = null;
        m_SceneBuilders["SettingsScene"] = () =>
        {
            // The settings object is built inactive so the controller and settings components find
            // their fields already set when they wake.
            GameObject menu = new GameObject("Settings");
            menu.SetActive(false);
            controller = menu.AddComponent<SettingsMenuController>();
            for (int i = 0; i < 3; i++)
            {
                sliders[i] = menu.AddComponent<SliderSetting>();
                sliders[i].m_Slider = new GameObject(names[i]).AddComponent<Slider>();
                sliders[i].m_SettingName = names[i];
            }
            toggle = menu.AddComponent<ToggleSetting>();
            toggle.m_Toggle = new GameObject("Vibration").AddComponent<Toggle>();
            toggle.m_SettingName = "Vibration";
            controller.m_SliderSettings = sliders;
            controller.m_ToggleSettings = new[] { toggle };
            menu.SetActive(true);
        };
        // The loop steps frames until the builder has run, not for a fixed count, so the first
        // checks see the menu right after it loads.
        LoadingManager.m_Instance.LoadScene("SettingsScene");
        while (controller == null) EngineHost.Frame(0.1f);

        // Stored values show at once, but the controls stay non-interactive at first and become
        // usable within three 0.1 s frames.
        Assert.Equal(new[] { 0.25f, 1f, 1f }, sliders.Select(s => s.m_Slider.value));
        Assert.False(toggle.m_Toggle.isOn);
        Assert.False(sliders[0].m_Slider.interactable || toggle.m_Toggle.interactable);
        RunFrames(3, 0.1f);
        Assert.True(sliders[0].m_Slider.interactable && toggle.m_Toggle.interactable);

        float[] volumes = { 0.4f, 0.5f, 0.6f };
        // Each volume is set on the slider and then passed to UpdateSetting directly, so no change
        // event is needed.
        for (int i = 0; i < 3; i++)
        {
            sliders[i].m_Slider.value = volumes[i];
            sliders[i].UpdateSetting(sliders[i].m_Slider.value);
        }
        toggle.m_Toggle.isOn = true;
        toggle.UpdateSetting(true);
        // Reading the save file right after the updates shows they are written at once, without a
        // frame passing.
        Settings saved = MonkeyLibrary.LoadSettings(GlobalManager.m_Instance.m_SaveFolderPath, GlobalManager.m_Instance.m_SaveFileName);
        Assert.Equal(0.5f, saved.GetFloatSetting("EffectsVolume", 1f));
        Assert.True(saved.GetBoolSetting("Vibration", false));
        // After one frame the audio manager has applied the three volumes to its music source, its
        // first pooled effects source and its voice source.
        EngineHost.Frame();
        AudioManager audio = AudioManager.m_Instance;
        Assert.Equal(volumes, new[] { audio.m_MusicAudioSource.volume, audio.m_EffectsAudioPool[0].volume, audio.m_VoiceAudioSource.volume });

        m_Events.Clear();
        // CloseMenu does not unload at once: nothing is logged after one frame, and the unload
        // appears within three more.
        controller.CloseMenu();
        EngineHost.Frame(0.1f);
        Assert.Empty(m_Events);
        RunFrames(3, 0.1f);
        Assert.Equal(new[] { "unload SettingsScene" }, m_Events);
    }
}
