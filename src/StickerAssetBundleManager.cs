/*
 * Loads sticker sprites from asset bundles in the streaming assets folder and keeps one shared
 * instance of this manager. LoadAllAssetBundles starts one asynchronous file load per enum value.
 * Update then takes the bundles in enum order and starts a sprite load for each asset, writing
 * into one flat sprite array. When the last slot of that array is filled, m_AllAssetBundlesLoaded
 * is set. A separate reward path loads one bundle and then one sprite from it by asset index, and
 * callers poll the two ready flags until each is set.
 */
using System.Collections;
using UnityEngine;

public class StickerAssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// The (int) value of each member is its slot in m_StickerAssetBundles and m_BundleLoaded, and
    /// it picks its 32-slot block in the sprite array. The member name is used as the bundle file
    /// name.
    /// </summary>
    public enum StickerAssetBundleNames
    {
        teststickerbundle1, // Needs to have all of the sticker sets as a name before it
        teststickerbundle2,
        teststickerbundle3,
        homestickerbundle
    }
    /// <summary>
    /// Set by the first Awake and read by other scripts through the class name.
    /// </summary>
    public static StickerAssetBundleManager m_Instance;

    //Loading bundles in at startup
    public AssetBundle[] m_StickerAssetBundles;
    /// <summary>
    /// Has 32 slots per enum value, and bundle k owns slots 32*k to 32*k+31 in GetStickerSprite.
    /// </summary>
    private Sprite[] m_AvailableStickerSprites;
    /// <summary>
    /// A write position that runs across all bundles and moves on by one for every asset. Sprites
    /// land in the block GetStickerSprite expects only when each earlier bundle holds exactly 32
    /// assets.
    /// </summary>
    private int m_SpriteToAddIndex;
    public bool[] m_BundleLoaded;
    private bool m_LoadingAllAssetBundles;
    public bool m_AllAssetBundlesLoaded;

    //For when a new sticker is rewarded
    private Sprite m_RewardStickerSprite;
    private AssetBundle m_RewardAssetBundle;
    [HideInInspector]
    public bool IsRewardAssetBundleReady;
    [HideInInspector]
    public bool IsRewardStickerSpriteReady;

    public void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            // One flag per bundle, set once sprite loads have been started for that bundle.
            m_BundleLoaded = new bool[System.Enum.GetValues(typeof(StickerAssetBundleNames)).Length];
            // With four enum values this is 128 slots.
            m_AvailableStickerSprites = new Sprite[System.Enum.GetValues(typeof(StickerAssetBundleNames)).Length * 32];
        }
        else
        {
            // A second manager removes itself, so only the first one keeps loading bundles.
            Destroy(gameObject);
        }
    }

    public void RequestAssetBundleLoad(string path, int bundleIndex)
    {
        StartCoroutine(LoadAssetBundle(path, bundleIndex));
    }

    // Only used when an asset bundle is activated because of a reward, and the player can apply the icon to their bin
    public void RequestAssetBundleLoadForActiveAssetBundle(StickerAssetBundleNames name)
    {
        // The last reward's bundle is unloaded, keeping the sprite it gave, and its bundle, sprite
        // and ready flags are cleared, so nothing is taken from the last set until the new bundle
        // has loaded.
        if (m_RewardAssetBundle != null)
        {
            m_RewardAssetBundle.Unload(false);
        }
        m_RewardAssetBundle = null;
        m_RewardStickerSprite = null;
        IsRewardAssetBundleReady = false;
        IsRewardStickerSpriteReady = false;
        // The path is streaming assets + "/AssetBundles/" + the enum name. For example,
        // homestickerbundle gives ".../AssetBundles/homestickerbundle".
        StartCoroutine(LoadAssetBundleForReward(Application.streamingAssetsPath + "/AssetBundles/" + name));
    }

    public void RequestSpriteAssetLoad(string assetName, AssetBundle bundle, int index)
    {
        StartCoroutine(LoadAssetFromBundleIntoSpriteArray(assetName, bundle, index));
    }

    public void RequestSpriteAssetLoadForReward(int assetIndex)
    {
        // Needs m_RewardAssetBundle to be loaded already, which IsRewardAssetBundleReady signals.
        // assetIndex picks by position in GetAllAssetNames, so 5 means the sixth name.
        StartCoroutine(LoadSpriteIntoActiveStickerSprite(m_RewardAssetBundle.GetAllAssetNames()[assetIndex]));
    }

    private IEnumerator LoadAssetBundle(string path, int bundleIndex)
    {
        AssetBundleCreateRequest createRequest = AssetBundle.LoadFromFileAsync(path);
        yield return createRequest;
        // The slot stays null until the file finishes loading, and Update waits on that null.
        m_StickerAssetBundles[bundleIndex] = createRequest.assetBundle;
    }

    private IEnumerator LoadAssetBundleForReward(string path)
    {
        AssetBundleCreateRequest createRequest = AssetBundle.LoadFromFileAsync(path);
        yield return createRequest;
        m_RewardAssetBundle = createRequest.assetBundle;
    }    

    private IEnumerator LoadAssetFromBundleIntoSpriteArray(string assetName, AssetBundle bundle, int index)
    {
        AssetBundleRequest request = bundle.LoadAssetAsync(assetName, typeof(UnityEngine.Sprite));
        yield return request;
        // The "as" cast leaves null if the asset is not a Sprite, and that slot then stays empty.
        m_AvailableStickerSprites[index] = request.asset as Sprite;
    }

    private IEnumerator LoadSpriteIntoActiveStickerSprite(string assetName)
    {
        AssetBundleRequest request = m_RewardAssetBundle.LoadAssetAsync(assetName, typeof(UnityEngine.Sprite));
        yield return request;
        m_RewardStickerSprite = request.asset as Sprite;
    }

    private void OnDestroy()
    {
        foreach(AssetBundle assetBundle in m_StickerAssetBundles)
        {
            if(assetBundle != null)
            {
                // Unload(true) also destroys the sprites already taken from the bundle.
                assetBundle.Unload(true);
            }
        }

        if (m_RewardAssetBundle != null)
        {
            m_RewardAssetBundle.Unload(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_LoadingAllAssetBundles)
        {
            int loadedBundles = 0;
            for (int i = 0; i < System.Enum.GetValues(typeof(StickerAssetBundleNames)).Length; i++)
            {
                // A bundle is handled once, as soon as its file has loaded and it has not yet been
                // marked.
                if (m_StickerAssetBundles[i] != null && !m_BundleLoaded[i])
                {
                    // Bundle i waits for bundle i-1 so that slots are handed out in enum order. If
                    // bundle 2 finishes first, it waits until bundles 0 and 1 have been handled.
                    if (i == 0 || m_BundleLoaded[i-1])
                    {
                        // Every sprite load for the bundle starts in the same frame. The bundle
                        // counts as loaded once the requests are started, before any sprite
                        // arrives.
                        for (int j = 0; j < m_StickerAssetBundles[i].GetAllAssetNames().Length; j++)
                        {
                            RequestSpriteAssetLoad(m_StickerAssetBundles[i].GetAllAssetNames()[j], m_StickerAssetBundles[i], m_SpriteToAddIndex);
                            m_SpriteToAddIndex++;
                        }
                        loadedBundles++;
                        m_BundleLoaded[i] = true;
                    }
                }
                else if (m_BundleLoaded[i])
                {
                    loadedBundles++;
                }
            }
            // Stops scanning once every enum value has been marked. It checks on later frames
            // until then.
            if (loadedBundles == System.Enum.GetValues(typeof(StickerAssetBundleNames)).Length)
            {
                m_LoadingAllAssetBundles = false;
            }
        }

        //The last sprite slot being filled means everything has been initialised
        else if (!m_AllAssetBundlesLoaded && m_AvailableStickerSprites[m_AvailableStickerSprites.Length - 1] != null)
        {
            // Only the final slot is checked, which is slot 127 with four bundles.
            m_AllAssetBundlesLoaded = true;
        }

        // The ready flags are set here and cleared by a new reward bundle request.
        if (m_RewardAssetBundle != null)
        {
            IsRewardAssetBundleReady = true;
        }

        if (m_RewardStickerSprite != null)
        {
            IsRewardStickerSpriteReady = true;
        }
    }

    /// <summary>
    /// Replaces m_StickerAssetBundles and starts a new load for every bundle, so it should run once
    /// the singleton exists.
    /// </summary>
    public void LoadAllAssetBundles()
    {
        m_LoadingAllAssetBundles = true;
        m_StickerAssetBundles = new AssetBundle[System.Enum.GetValues(typeof(StickerAssetBundleNames)).Length];
        for (int i = 0; i < System.Enum.GetValues(typeof(StickerAssetBundleNames)).Length; i++)
        {
            // Casting i to the enum turns, for example, 3 into homestickerbundle for the file
            // name.
            RequestAssetBundleLoad(Application.streamingAssetsPath + "/AssetBundles/" + (StickerAssetBundleNames)i, i);
        }        
    }

    public Sprite GetRewardSprite()
    {
        // Stays null until LoadSpriteIntoActiveStickerSprite finishes, and it is cleared by each
        // new reward request.
        return m_RewardStickerSprite;
    }

    public Sprite GetStickerSprite(StickerAssetBundleNames stickerAssetBundleName, int index)
    {
        // For example, teststickerbundle3 (value 2) with index 4 reads slot 68.
        return m_AvailableStickerSprites[32 * (int)stickerAssetBundleName + index];
    }
}
