/*
 * Tests for the sticker book, sticker rewards, quest steps, sticker unlock checks, render-texture
 * sizing and asset-bundle loading, run in a simulated engine. The helpers build each object
 * inactive, set its fields, and only then activate it, so its components start with their
 * references in place. Touch input is fed with Input.SetTouches, and RunFrames advances the
 * engine. Saved unlock bits go through GlobalManager or the settings file before StickerCollection
 * reads them. Assertions check the results after a set number of frames.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StickerTests : EngineTestBase
{
    /// <summary>
    /// Holds a single touch, with finger id 3, at the given screen point and phase for the given
    /// number of frames (one by default).
    /// </summary>
    static void Touch(float x, float y, TouchPhase phase, int frames = 1)
    {
        Input.SetTouches(new Touch { fingerId = 3, position = new Vector2(x, y), phase = phase });
        RunFrames(frames);
    }

    /// <summary>
    /// Clears every touch and advances one frame, so components see the finger lift before the next
    /// press.
    /// </summary>
    static void Release()
    {
        Input.SetTouches();
        RunFrames(1);
    }

    /// <summary>
    /// The object is deactivated before any component is added, because Unity defers Awake on
    /// inactive objects. The collider gets the same size as the rect, so touch hit-tests match the
    /// visible box. The object is returned still inactive, and the caller must activate it.
    /// </summary>
    static T Ui<T>(string name, Vector3 position, Vector2 size, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        RectTransform rect = go.AddComponent<RectTransform>();
        rect.SetParent(parent);
        rect.position = position;
        rect.sizeDelta = size;
        go.AddComponent<BoxCollider2D>().size = size;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Wires the area's own rect and collider and activates it last. Its name is the type name.
    /// </summary>
    static StickerArea Area(StickerArea.StickerAreaType type, Vector3 position, Vector2 size)
    {
        StickerArea area = Ui<StickerArea>(type.ToString(), position, size);
        area.m_StickerAreaType = type;
        area.m_RectTransform = area.GetComponent<RectTransform>();
        area.m_BoxCollider2D = area.GetComponent<BoxCollider2D>();
        area.gameObject.SetActive(true);
        return area;
    }

    /// <summary>The persistent managers with the given saved unlock bits per set name.</summary>
    static void Managers(params (string, int)[] savedSets)
    {
        // InputManager and GlobalManager come first. The bits are saved through GlobalManager
        // before StickerCollection is added, so the collection sees them from the start.
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<InputManager>();
        managers.AddComponent<GlobalManager>();
        foreach ((string name, int bits) in savedSets) GlobalManager.m_Instance.SaveStickerSet(name, bits);
        managers.AddComponent<StickerCollection>();
        managers.AddComponent<StickerAssetBundleManager>();
    }

    [Fact]
    public void StickerBookFillsTheBinAndPlacesGrowsRotatesAndBinsStickers()
    {
        // A value of -1 sets all 32 bits, so teststickerbundle1 is complete. 0b101 unlocks only
        // stickers 0 and 2 of homestickerbundle. Sets with no saved bits count as incomplete.
        Managers(("teststickerbundle1", -1), ("homestickerbundle", 0b101));
        StickerAreaManager areas = new GameObject("Areas").AddComponent<StickerAreaManager>();
        // Board spans x 400..1800 and y 40..1040. Bin spans x 0..200 and y 0..1080. The unusable
        // strip spans y 340..400 inside the bin. The rotation handle starts off screen.
        StickerArea board = Area(StickerArea.StickerAreaType.Useable, new Vector3(1100f, 540f), new Vector2(1400f, 1000f));
        StickerArea bin = Area(StickerArea.StickerAreaType.Bin, new Vector3(100f, 540f), new Vector2(200f, 1080f));
        Area(StickerArea.StickerAreaType.Unuseable, new Vector3(100f, 370f), new Vector2(200f, 60f));
        StickerArea rotation = Area(StickerArea.StickerAreaType.Rotation, new Vector3(9999f, 9999f), new Vector2(40f, 40f));

        StickerGrabber grabber = new GameObject("Grabber").AddComponent<StickerGrabber>();
        grabber.m_RotationObject = rotation.m_RectTransform;
        // The pool sticker starts at the grabber's offscreen point, 100x100, which is the size the
        // later asserts expect it to return to.
        Image stickerImage = Ui<Image>("Sticker", grabber.m_OffscreenPosition, new Vector2(100f, 100f));
        GameObject stickerObject = stickerImage.gameObject;
        stickerObject.AddComponent<Draggable>();
        stickerObject.AddComponent<Holdable>();
        stickerObject.AddComponent<Rotatable>();
        Sticker sticker = stickerObject.AddComponent<Sticker>();
        sticker.m_RectTransform = stickerObject.GetComponent<RectTransform>();
        sticker.m_BoxCollider2D = stickerObject.GetComponent<BoxCollider2D>();
        sticker.m_Image = stickerImage;
        sticker.m_Draggable = stickerObject.GetComponent<Draggable>();
        sticker.m_Holdable = stickerObject.GetComponent<Holdable>();
        sticker.m_Rotatable = stickerObject.GetComponent<Rotatable>();
        sticker.gameObject.SetActive(true);
        // A pool of exactly one sticker, so a second spawn has nothing to take.
        grabber.m_StickerPool = new[] { sticker };

        CanvasGroup fadeGroup = Ui<CanvasGroup>("Fade", Vector3.zero, new Vector2(1920f, 1080f));
        SceneFadeIn fade = fadeGroup.gameObject.AddComponent<SceneFadeIn>();
        fade.m_CanvasGroup = fadeGroup;
        fadeGroup.gameObject.SetActive(true);
        GameObject book = new GameObject("Book");
        // Book is built inactive so StickersManager only wakes after its fade, unused holder and
        // image slots are assigned.
        book.SetActive(false);
        StickersManager manager = book.AddComponent<StickersManager>();
        manager.m_SceneFadeIn = fade;
        manager.m_UnusedImages = new GameObject("Unused");
        manager.m_Images = new Image[36];
        for (int i = 0; i < 36; i++)
        {
            // Image i sits at y = 300 - 100i, so image 0 covers y 250..350 and the rest run
            // downward. All are parented to the bin.
            manager.m_Images[i] = Ui<Image>("BinImage" + i, new Vector3(100f, 300f - 100f * i), new Vector2(100f, 100f), bin.transform);
            manager.m_Images[i].gameObject.SetActive(true);
        }
        book.SetActive(true);

        // Waits up to 20 frames for the bundles to finish loading.
        for (int i = 0; i < 20 && !StickerAssetBundleManager.m_Instance.m_AllAssetBundlesLoaded; i++) RunFrames(1);
        Assert.Equal("teststickerbundle2_05", StickerAssetBundleManager.m_Instance.GetStickerSprite(StickerAssetBundleManager.StickerAssetBundleNames.teststickerbundle2, 5).name);
        Assert.Equal(new[] { "teststickerbundle1" }, System.Array.ConvertAll(StickerCollection.m_Instance.m_CompleteStickerSets, s => s.name));
        Assert.Equal(new[] { "homestickerbundle", "teststickerbundle2", "teststickerbundle3" }, System.Array.ConvertAll(StickerCollection.m_Instance.m_IncompleteStickerSets, s => s.name));
        // One more frame lets the book fill its slots: the 32 stickers of teststickerbundle1 take
        // slots 0..31 and the two unlocked home stickers take 32 and 33.
        RunFrames(1);
        Assert.Equal("teststickerbundle1_31", manager.m_Images[31].sprite.name);
        Assert.Equal("homestickerbundle_00", manager.m_Images[32].sprite.name);
        Assert.Equal("homestickerbundle_02", manager.m_Images[33].sprite.name);
        // A slot left without a sticker (35 here) is moved under the unused holder and off screen.
        Assert.Equal(manager.m_UnusedImages.transform, manager.m_Images[35].transform.parent);
        Assert.Equal(grabber.m_OffscreenPosition, manager.m_Images[35].transform.position);
        // 70 frames let the fade run out and switch its object off.
        RunFrames(70);
        Assert.False(fade.gameObject.activeSelf);

        // A bin icon: a press that starts through the unusable area takes nothing.
        StickerBinIcon icon = manager.m_Images[0].gameObject.AddComponent<StickerBinIcon>();
        icon.m_Image = manager.m_Images[0];
        icon.m_BoxCollider2D = icon.GetComponent<BoxCollider2D>();
        // Point (100, 345) lies inside icon 0 (y 250..350) and also inside the unusable strip (y
        // 340..400).
        Touch(100f, 345f, TouchPhase.Began, 2);
        Release();
        Assert.False(sticker.m_Assigned);

        // Touching the icon spawns the sticker on the board; it follows the finger and stays where dropped.
        Touch(100f, 300f, TouchPhase.Began, 2);
        Assert.True(sticker.m_Assigned);
        Assert.Equal("teststickerbundle1_00", sticker.m_Image.sprite.name);
        Assert.Equal(board.transform, sticker.transform.parent);
        Touch(800f, 500f, TouchPhase.Moved, 2);
        Assert.Equal(new Vector3(800f, 500f), sticker.transform.position);
        Release();
        // With the sticker at (800, 500) and unrotated, the handle sits 140 to its right.
        Assert.Equal(new Vector3(940f, 500f), rotation.transform.position);

        // Held still, it grows to its maximum width, then goes back to its start size.
        Touch(800f, 500f, TouchPhase.Began);
        float widest = 0f;
        // Loops until the width has risen above 100 and come back down to 100, or 400 frames pass,
        // recording the widest value seen.
        for (int i = 0; i < 400 && (widest <= 100f || sticker.m_RectTransform.sizeDelta.x > 100f); i++)
        {
            Touch(800f, 500f, TouchPhase.Stationary);
            widest = Mathf.Max(widest, sticker.m_RectTransform.sizeDelta.x);
        }
        Assert.True(widest >= 499f);
        Assert.Equal(new Vector2(100f, 100f), sticker.m_RectTransform.sizeDelta);
        Release();

        // Dragging the rotation handle above the sticker turns it a quarter.
        Vector3 handle = rotation.transform.position;
        // Dragging from the handle to (800, 800), straight above the sticker's centre (800, 500),
        // sets the angle to 90 degrees.
        Touch(handle.x, handle.y, TouchPhase.Began);
        Touch(800f, 800f, TouchPhase.Moved, 2);
        Assert.Equal(90f, sticker.transform.eulerAngles.z, 2);
        // The handle keeps its 140 offset along the turned axis: (800, 500 + 140).
        Assert.Equal(new Vector3(800f, 640f), rotation.transform.position);
        Release();

        // The pool is used up: the icon spawns nothing.
        Touch(100f, 300f, TouchPhase.Began, 2);
        Release();
        Assert.Equal(new Vector3(800f, 500f), sticker.transform.position);
        Assert.False(grabber.m_IsHoldingSticker);

        // Dropped on the bin, the sticker goes back to the pool.
        Touch(800f, 500f, TouchPhase.Began);
        // Point (100, 600) is inside the bin (x 0..200), outside the board (x from 400) and
        // outside the unusable strip (y 340..400).
        Touch(100f, 600f, TouchPhase.Moved, 2);
        Release();
        Assert.False(sticker.m_Assigned);
        Assert.Null(sticker.transform.parent);
        Assert.Equal(grabber.m_OffscreenPosition, sticker.transform.position);
        Assert.Equal(new Vector2(100f, 100f), sticker.m_RectTransform.sizeDelta);
    }

    static TaskButton Task(string text)
    {
        GameObject go = new GameObject(text);
        go.SetActive(false);
        TaskButton button = go.AddComponent<TaskButton>();
        button.m_Button = go.AddComponent<Button>();
        button.m_ShapeImage = go.AddComponent<Image>();
        button.m_InstructionText = go.AddComponent<Text>();
        go.SetActive(true);
        button.SetUpButton(new TaskButtonManager.Task { stepIndex = 1, instructionText = text });
        return button;
    }

    [Fact]
    public void RewardUnlocksTheLowestLockedStickerAndTheQuestRunsInOrder()
    {
        // This saves bits 0..30 set except bit 2, with bit 31 clear, so the locked stickers are 2
        // and 31.
        Managers(("homestickerbundle", ~0b100 & int.MaxValue));
        QuestManager quest = new GameObject("Quest").AddComponent<QuestManager>();
        quest.SetNewQuest(new[] { new QuestManager.Step(0, "Congratulations"), new QuestManager.Step(1, "Circle"), new QuestManager.Step(2, "Square") });
        StickerReward reward = new GameObject("Reward").AddComponent<StickerReward>();
        reward.m_StickerName = reward.gameObject.AddComponent<Text>();
        reward.m_StickerImage = reward.gameObject.AddComponent<Image>();
        reward.m_StickerRewardCanvas = reward.gameObject.AddComponent<CanvasGroup>();
        // Alpha 0 keeps the reward from counting as shown until the test raises it.
        reward.m_StickerRewardCanvas.alpha = 0f;
        RunFrames(2);

        reward.SelectStickerToUnlock();
        RunFrames(3);
        // Lowest locked is bit 2. Once it is set, the saved value has bits 0..30 set, which is
        // int.MaxValue.
        Assert.Equal("homestickerbundle_02", reward.m_StickerImage.sprite.name);
        Assert.Equal(int.MaxValue, MonkeyLibrary.LoadSettings("saved", "settings.dat").GetIntSetting("homestickerbundle", 0));
        reward.SelectStickerToUnlock();
        RunFrames(3);
        // Then bit 31, the last one: all 32 bits give -1, and the set moves to the complete list.
        Assert.Equal("homestickerbundle_31", reward.m_StickerImage.sprite.name);
        Assert.Equal(-1, MonkeyLibrary.LoadSettings("saved", "settings.dat").GetIntSetting("homestickerbundle", 0));
        Assert.Equal(new[] { "homestickerbundle" }, System.Array.ConvertAll(StickerCollection.m_Instance.m_CompleteStickerSets, s => s.name));
        Assert.DoesNotContain(StickerCollection.m_Instance.m_IncompleteStickerSets, s => s.name == "homestickerbundle");
        // The next reward, from another set, shows nothing from the last set's bundle.
        reward.SelectStickerToUnlock();
        string seen = "";
        // Samples the shown sprite on each of three frames. The old sprite stays for two frames
        // before the new set's first sticker appears.
        for (int i = 0; i < 3; i++) { RunFrames(1); seen += reward.m_StickerImage.sprite.name + " "; }
        Assert.Equal("homestickerbundle_31 homestickerbundle_31 teststickerbundle3_00 ", seen);
        // With every set complete there is nothing to unlock and the shown sticker stays.
        StickerCollection.m_Instance.m_IncompleteStickerSets = null;
        reward.SelectStickerToUnlock();
        RunFrames(1);
        Assert.Equal("teststickerbundle3_00", reward.m_StickerImage.sprite.name);

        // Congratulations completes only after the reward has shown for five seconds.
        RunFrames(400);
        Assert.Equal("Congratulations", quest.GetCurrentStep().step);
        reward.m_StickerRewardCanvas.alpha = 1f;
        // The step stays after 290 frames at full alpha and advances within 20 more.
        RunFrames(290);
        Assert.Equal("Congratulations", quest.GetCurrentStep().step);
        RunFrames(20);
        Assert.Equal("Circle", quest.GetCurrentStep().step);

        // A task button completes the step only when its text is the current step's.
        TaskButton square = Task("Square"), circle = Task("Circle");
        // Square is not the current step, so the click leaves the quest on Circle.
        square.m_Button.onClick.Invoke();
        Assert.Equal("Circle", quest.GetCurrentStep().step);
        circle.m_Button.onClick.Invoke();
        Assert.False(quest.IsQuestComplete());
        square.m_Button.onClick.Invoke();
        Assert.True(quest.IsQuestComplete());
    }

    [Fact]
    public void StickerImageRenderTextureAndBundleContainerDoTheirParts()
    {
        GlobalManager global = new GameObject("Global").AddComponent<GlobalManager>();
        // 0b110 sets bits 1 and 2 only. Index 0 is therefore disabled and index 2 enabled.
        global.SaveStickerSet("test", 0b110);
        StickerImage image = new GameObject("StickerImage").AddComponent<StickerImage>();
        RunFrames(1);
        Assert.False(image.LoadIsStickerEnabled(new StickerImage.StickerImageInfo("a", "test", 0, true)));
        Assert.True(image.LoadIsStickerEnabled(new StickerImage.StickerImageInfo("b", "test", 2, false)));

        SetRenderTextureSize render = new GameObject("Render").AddComponent<SetRenderTextureSize>();
        render.m_Camera = render.gameObject.AddComponent<Camera>();
        render.m_MaskMaterial = new Material();
        try
        {
            // In the first frame the camera is on and a texture is made at the screen width and
            // shared with the camera and the mask material's _MainTex. In the next frame the
            // camera is switched off.
            RunFrames(1);
            Assert.True(render.m_Camera.enabled);
            Assert.Equal(1920, render.m_RenderTexture.width);
            Assert.Same(render.m_RenderTexture, render.m_Camera.targetTexture);
            Assert.Same(render.m_RenderTexture, render.m_MaskMaterial.GetTexture("_MainTex"));
            RunFrames(1);
            Assert.False(render.m_Camera.enabled);
            // Changing the resolution turns the camera back on for one frame and rebuilds the
            // texture at the new 720 height.
            Screen.SetResolution(1280, 720, true);
            RunFrames(1);
            Assert.True(render.m_Camera.enabled);
            Assert.Equal(720, ((RenderTexture)render.m_MaskMaterial.GetTexture("_MainTex")).height);
            RunFrames(1);
            Assert.False(render.m_Camera.enabled);
        }
        finally
        {
            // Restores the 1920x1080 resolution even when an assert fails, so later tests see the
            // usual screen.
            Screen.SetResolution(1920, 1080, true);
        }

        string path = Path.Combine(Application.persistentDataPath, "voices");
        Directory.CreateDirectory(Application.persistentDataPath);
        // The file holds one line, an asset path. The container is given this file as its bundle,
        // then asked for that path.
        File.WriteAllLines(path, new[] { "assets/audio/hello.wav" });
        AssetBundleContainer container = new GameObject("Container").AddComponent<AssetBundleContainer>();
        container.RequestAssetBundleLoad(path);
        RunFrames(1);
        container.RequestAssetLoad("assets/audio/hello.wav", container.m_Bundle);
        RunFrames(1);
        Assert.NotNull(container.m_Clip);
    }

    [Fact]
    public void CollectionAddedBeforeGlobalManagerWaitsForItsSavedBits()
    {
        Settings saved = new Settings();
        // Saved straight to the settings file, before any manager exists: all 32 bits of
        // teststickerbundle3 set.
        saved.AddIntSetting(-1, "teststickerbundle3");
        MonkeyLibrary.SaveSettings("saved", "settings.dat", saved);
        GameObject managers = new GameObject("Managers");
        // As in the entry scene: ManagerLoader adds the collection before GlobalManager exists.
        managers.AddComponent<ManagerLoader>();
        managers.AddComponent<GlobalManager>();
        // After two frames, the collection has picked up the saved bits even though GlobalManager
        // was added after it. The three other sets remain incomplete.
        RunFrames(2);
        Assert.True(StickerCollection.m_Instance.m_IsReady);
        Assert.Equal(new[] { "teststickerbundle3" }, System.Array.ConvertAll(StickerCollection.m_Instance.m_CompleteStickerSets, s => s.name));
        Assert.Equal(3, StickerCollection.m_Instance.m_IncompleteStickerSets.Length);
    }
}
