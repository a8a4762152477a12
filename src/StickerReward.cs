/*
 * Shows a newly won sticker. SelectStickerToUnlock takes the first locked bit of the first
 * incomplete set, saves the new mask and starts loading that set's bundle. Update then asks for
 * the sprite once the bundle is ready and shows it once the sprite is ready. After the canvas has
 * been fully visible for more than 5 seconds, it completes the quest step if that step is
 * "Congratulations".
 */
using UnityEngine;
using UnityEngine.UI;

public class StickerReward : MonoBehaviour
{
    public Text m_StickerName;
    public Image m_StickerImage;
    public CanvasGroup m_StickerRewardCanvas;

    private float m_TimeBeforeFinished = 5f;
    private float m_TimeWaited;

    private bool m_WaitingToSetRewardSticker;
    private int m_RewardStickerInt;
    private StickerAssetBundleManager.StickerAssetBundleNames m_BundleName;

    public void Update()
    {
        // The timer runs only while alpha is exactly 1.
        if (m_StickerRewardCanvas.alpha == 1)
        {
            if (m_TimeWaited > m_TimeBeforeFinished)
            {
                if (QuestManager.m_Instance.GetCurrentStep().step == "Congratulations")
                {
                    QuestManager.m_Instance.StepComplete();
                }
            }
            else
            {
                m_TimeWaited += Time.deltaTime;
            }
        }

        if (m_WaitingToSetRewardSticker)
        {
            if (StickerAssetBundleManager.m_Instance.IsRewardAssetBundleReady)
            {
                // The bit index is reused as the position in the bundle's asset-name list, so bit
                // i shows the i-th name.
                StickerAssetBundleManager.m_Instance.RequestSpriteAssetLoadForReward(m_RewardStickerInt);
            }

            if (StickerAssetBundleManager.m_Instance.IsRewardStickerSpriteReady)
            {
                m_StickerImage.sprite = StickerAssetBundleManager.m_Instance.GetRewardSprite();
            }
        }
    }

    public void SelectStickerToUnlock()
    {
        // The reward always comes from the first incomplete set. Once every set is complete that
        // list is null and there is nothing left to unlock.
        if (StickerCollection.m_Instance.m_IncompleteStickerSets == null)
        {
            return;
        }
        // StickerSet is a struct, so this is a copy. The write-back below is what lets the
        // collection see the new bit.
        StickerImage.StickerSet set = StickerCollection.m_Instance.m_IncompleteStickerSets[0];
        bool success = false;
        
        StickerAssetBundleManager.m_Instance.RequestAssetBundleLoadForActiveAssetBundle(set.bundleName);

        // Picks the lowest bit index that is still off. If bits 0 to 2 are on and bit 3 is off, i
        // is 3. success stops any later bits from being unlocked.
        for (int i = 0; i < 32; i++)
        {
            if (!success && !BitManager.IsBitOn(set.unlockInt, i))
            {
                m_RewardStickerInt = i;
                m_WaitingToSetRewardSticker = true;
                set.unlockInt = BitManager.ToggleBit(set.unlockInt, i, true);

                StickerCollection.m_Instance.m_IncompleteStickerSets[0] = set;
                // The new mask is saved under the set's name at once, before the sprite appears.
                GlobalManager.m_Instance.SaveStickerSet(set.name, set.unlockInt);
                GlobalManager.m_Instance.SaveSettings();
                
                success = true;
                DebugManager.Log("int unlocked " + i, this);
                // Bit 31 is the last index, so setting it fills the mask and the set is moved to
                // the complete list.
                if (i == 31)
                {
                    StickerCollection.m_Instance.StickerSetComplete(StickerCollection.m_Instance.m_IncompleteStickerSets[0]);
                }
            }
        }
    }
}
