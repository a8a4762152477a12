/*
 * Holds the four sticker sets and their 32-bit unlock masks, which are read from GlobalManager
 * under each set's name. LoadSticker data is retried every frame until GlobalManager exists. On
 * the next frame the sets are split into complete sets (mask -1) and incomplete sets, and
 * m_IsReady is set. StickerSetComplete later moves a set from one list to the other. Both lists
 * are arrays that are copied to grow or shrink, and null stands for empty.
 */
using UnityEngine;

public class StickerCollection : MonoBehaviour
{
    public static StickerCollection m_Instance;

    [HideInInspector]
    public StickerImage.StickerSet[] m_AllStickerSets = new StickerImage.StickerSet[4];
    [HideInInspector]
    public StickerImage.StickerSet[] m_CompleteStickerSets;
    [HideInInspector]
    public StickerImage.StickerSet[] m_IncompleteStickerSets;

    public bool swappedOnce;
    public bool m_IsReady;

    private bool m_WaitingToLoad = true;
    private bool m_WaitingForSetup;

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;

            // Home comes first, so when every set is incomplete it is element 0 of the incomplete
            // list, the set StickerReward unlocks from. The name strings are the save keys passed
            // to GlobalManager.
            m_AllStickerSets[0] = new StickerImage.StickerSet(StickerAssetBundleManager.StickerAssetBundleNames.homestickerbundle, "homestickerbundle", 0);
            m_AllStickerSets[1] = new StickerImage.StickerSet(StickerAssetBundleManager.StickerAssetBundleNames.teststickerbundle1, "teststickerbundle1", 0);
            m_AllStickerSets[2] = new StickerImage.StickerSet(StickerAssetBundleManager.StickerAssetBundleNames.teststickerbundle2, "teststickerbundle2", 0);
            m_AllStickerSets[3] = new StickerImage.StickerSet(StickerAssetBundleManager.StickerAssetBundleNames.teststickerbundle3, "teststickerbundle3", 0);

            LoadStickerData();
        }
        else if (m_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_WaitingToLoad)
        {
            LoadStickerData();
        }
        else
        {
            // SortStickerCollection appends to whatever the two arrays already hold, so it runs
            // only once here, guarded by m_WaitingForSetup.
            if (m_WaitingForSetup && m_AllStickerSets != null)
            {
                SortStickerCollection();
                m_WaitingForSetup = false;
                m_IsReady = true;
            }
        }
    }
    //Has to be non dynamic, no lists :)
    public StickerImage.StickerSet[] AddStickerSetToArray(StickerImage.StickerSet setToAdd, StickerImage.StickerSet[] arrayToAddTo)
    {
        // A null array stands for an empty one, so the first add returns a new array of length 1.
        if(arrayToAddTo == null)
        {
            arrayToAddTo = new StickerImage.StickerSet[1];
            arrayToAddTo[0] = setToAdd;
            return arrayToAddTo;
        }

        // Each add copies everything into an array one longer, so three adds give lengths 1, 2 and
        // 3.
        StickerImage.StickerSet[] newArray = new StickerImage.StickerSet[arrayToAddTo.Length + 1];
        for (int i = 0; i < arrayToAddTo.Length; i++)
        {
            newArray[i] = arrayToAddTo[i];
        }
        newArray[newArray.Length - 1] = setToAdd;
        return newArray;
    }

    public void SortStickerCollection()
    {
        if (m_AllStickerSets != null)
        {
            foreach (StickerImage.StickerSet set in m_AllStickerSets)
            {
                // -1 has all 32 bits set, so a set counts as complete only when every sticker in
                // it is unlocked.
                if (set.unlockInt == -1)
                {
                    m_CompleteStickerSets = AddStickerSetToArray(set, m_CompleteStickerSets);
                }
                else
                {
                    m_IncompleteStickerSets = AddStickerSetToArray(set, m_IncompleteStickerSets);
                }
            }
        }

    }

    public void LoadStickerData()
    {
        if (m_AllStickerSets != null && GlobalManager.m_Instance != null)
        {
            for (int i = 0; i < m_AllStickerSets.Length; i++)
            {
                // StickerSet is a struct, but writing through the array index changes the stored
                // element itself, not a copy.
                m_AllStickerSets[i].unlockInt = GlobalManager.m_Instance.GetStickerSet(m_AllStickerSets[i].name);
            }
            m_WaitingToLoad = false;
            m_WaitingForSetup = true;
        }
        else
        {
            m_WaitingToLoad = true;
        }
    }

    public void StickerSetComplete(StickerImage.StickerSet set)
    {
        bool success = false;
        // With no incomplete sets the loop does not run. The success flag limits the move to the
        // first set whose name matches.
        for (int i = 0; m_IncompleteStickerSets != null && i < m_IncompleteStickerSets.Length; i++)
        {
            if (!success && set.name == m_IncompleteStickerSets[i].name)
            {
                // RemoveStickerSet moves the last element into the gap. For example, removing
                // index 0 from [A,B,C] gives [C,B], and removing index 2 gives [A,B].
                m_IncompleteStickerSets = RemoveStickerSet(m_IncompleteStickerSets, i);

                m_CompleteStickerSets = AddStickerSetToArray(set, m_CompleteStickerSets);
                success = true;
            }
        }
    }
    public StickerImage.StickerSet[] RemoveStickerSet(StickerImage.StickerSet[] sets, int indexToRemove)
    {
        StickerImage.StickerSet[] newArray = new StickerImage.StickerSet[sets.Length - 1];
        // Removing the only element returns null, which matches the null-means-empty rule that the
        // callers test.
        if (sets.Length - 1 == 0)
        {
            return null;
        }
        for (int i = 0; i < newArray.Length; i++)
        {
            newArray[i] = sets[i];
        }
        if (indexToRemove < newArray.Length)
        {
            newArray[indexToRemove] = sets[sets.Length - 1];
        }

        return newArray;
    }
}
