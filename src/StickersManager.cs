/*
 * Runs the sticker bin scene. Awake starts a fade-in and asks for all bundles when the collection
 * is ready and the manager exists. Otherwise the request is put off until the first Update. Once
 * the collection is ready and every sprite has loaded, each unlocked sprite goes into a free image
 * slot, complete sets first. Slots left empty are moved off-screen under m_UnusedImages, and the
 * fade flag is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickersManager : MonoBehaviour
{
    public Image[] m_Images;
    private bool m_WaitingToAssignStickerImages;
    private bool m_WaitingToLoadInBundles;
    public GameObject m_UnusedImages; 

    public SceneFadeIn m_SceneFadeIn;

    private void Awake()
    {
        m_SceneFadeIn.m_FadeIn = true;
        m_SceneFadeIn.m_CanvasGroup.alpha = 1.0f;
        // Both singletons must exist here, because m_Instance is read without a null check on
        // StickerCollection.
        if (StickerCollection.m_Instance.m_IsReady && StickerAssetBundleManager.m_Instance != null)
        {
            StickerAssetBundleManager.m_Instance.LoadAllAssetBundles();
            m_WaitingToAssignStickerImages = true;
        }
        else
        {
            m_WaitingToLoadInBundles = true;
        }

    }

    void Update()
    {
        if (m_WaitingToLoadInBundles)
        {
            StickerAssetBundleManager.m_Instance.LoadAllAssetBundles();
            m_WaitingToLoadInBundles = false;
            m_WaitingToAssignStickerImages = true;
        }
        // Waits until both the sorted set lists and the full sprite array are in place, since
        // sprites are looked up by set and bit.
        if (m_WaitingToAssignStickerImages && StickerCollection.m_Instance.m_IsReady && StickerAssetBundleManager.m_Instance.m_AllAssetBundlesLoaded)
        {
            AddUnlockedStickersToBin();
            m_WaitingToAssignStickerImages = false;
            m_SceneFadeIn.m_FadeIn = false;
        }
    }

    public void AddUnlockedStickersToBin()
    {
        if (StickerCollection.m_Instance.m_CompleteStickerSets != null)
        {
            for (int i = 0; i < StickerCollection.m_Instance.m_CompleteStickerSets.Length; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    // Bit j of a set's mask selects sprite 32 * bundle + j.
                    if (BitManager.IsBitOn(StickerCollection.m_Instance.m_CompleteStickerSets[i].unlockInt, j))
                    {
                        CreateImageWithSprite(StickerAssetBundleManager.m_Instance.GetStickerSprite(StickerCollection.m_Instance.m_CompleteStickerSets[i].bundleName, j));
                    }
                }
            }
        }
        if (StickerCollection.m_Instance.m_IncompleteStickerSets != null)
        {
            for (int i = 0; i < StickerCollection.m_Instance.m_IncompleteStickerSets.Length; i++)
            {
                for (int j = 0; j < 32; j++)
                {
                    if (BitManager.IsBitOn(StickerCollection.m_Instance.m_IncompleteStickerSets[i].unlockInt, j))
                    {
                        CreateImageWithSprite(StickerAssetBundleManager.m_Instance.GetStickerSprite(StickerCollection.m_Instance.m_IncompleteStickerSets[i].bundleName, j));
                    }
                }
            }
        }

        foreach (Image image in m_Images)
        {
            if (image.sprite == null)
            {
                // Empty slots are reparented under m_UnusedImages and parked at the off-screen
                // point.
                image.transform.SetParent(null);
                image.transform.SetParent(m_UnusedImages.transform);
                image.transform.position = StickerGrabber.m_Instance.m_OffscreenPosition;
            }
        }
    }

    /// <summary>
    /// Fills the first image with no sprite. If every slot is full the sprite is not shown.
    /// </summary>
    public void CreateImageWithSprite(Sprite sprite)
    {
        bool success = false;
        for (int i = 0; i < m_Images.Length; i++)
        {
            if (!success && m_Images[i].sprite == null)
            {
                m_Images[i].sprite = sprite;
                success = true;
            }
        }
    }
}
