/*
 * Declares StickerSet, which pairs a bundle and a save-key name with a 32-bit unlock mask, and
 * StickerImageInfo. On Start it builds 32 entries for a set named "test". It reads each entry's
 * enabled bit from GlobalManager's saved mask and folds the bits into a new int through
 * BitManager.ToggleBit, logging after each bit. It then logs the saved value.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickerImage : MonoBehaviour
{
    [System.Serializable]
    public struct StickerSet
    {
        public StickerAssetBundleManager.StickerAssetBundleNames bundleName;
        public string name;
        /// <summary>
        /// Bit i marks sticker i, so -1 means all 32 are unlocked. Only bits 0 to 31 are used
        /// anywhere.
        /// </summary>
        public int unlockInt;

        public StickerSet(StickerAssetBundleManager.StickerAssetBundleNames newBundleName, string newName, int newUnlockInt)
        {
            bundleName = newBundleName;
            name = newName;
            unlockInt = newUnlockInt;
        }
    }

    public struct StickerImageInfo
    {
        public string imageName;
        public bool isEnabled;
        public string stickerSetName;
        public int indexInStickerSet;

        public StickerImageInfo(string newImageName, string newStickerSetName, int newIndexInStickerSet, bool newIsEnabled)
        {
            imageName = newImageName;
            stickerSetName = newStickerSetName;
            indexInStickerSet = newIndexInStickerSet;
            isEnabled = newIsEnabled;
        }
    }

    /// <summary>
    /// 32 entries, one for each bit of an int mask.
    /// </summary>
    private StickerImageInfo[] stickers = new StickerImageInfo[32];
    private StickerImageInfo hello = new StickerImageInfo("a", "b", 0, false);
    private StickerSet test;

    private void Start()
    {
        test = new StickerSet(StickerAssetBundleManager.StickerAssetBundleNames.homestickerbundle, "test", 0);

        for (int i = 0; i < 32; i++)
        {
            stickers[i] = new StickerImageInfo("ImageTest " + i, test.name, i, false);
        }

        // Starts from 0 and takes each of the 32 bits in turn.
        int rebuiltSet = 0;
        for (int i = 0; i < 32; i++)
        {
            stickers[i].isEnabled = LoadIsStickerEnabled(stickers[i]);
            rebuiltSet = BitManager.ToggleBit(rebuiltSet, i, stickers[i].isEnabled);
            DebugManager.Log("int number " + rebuiltSet + " binary " + BitManager.GetIntBinaryString(rebuiltSet), this);
        }
        int savedSet = GlobalManager.m_Instance.GetStickerSet(test.name);
        DebugManager.Log("int number " + savedSet + " binary " + BitManager.GetIntBinaryString(savedSet), this);
    }

    public bool LoadIsStickerEnabled(StickerImageInfo sticker)
    {
        // Reads bit indexInStickerSet of the mask saved under stickerSetName.
        return BitManager.IsBitOn(GlobalManager.m_Instance.GetStickerSet(sticker.stickerSetName), sticker.indexInStickerSet);
    }
    public void StickerUnlocked(StickerImageInfo sticker)
    {
    }
}
