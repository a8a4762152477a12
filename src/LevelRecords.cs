/*
 * Keeps an in-memory list of per-level play records in step with the records saved through
 * GlobalManager. LevelInfo is a value type, so every read from GlobalManager or m_Levels is a
 * copy, and a change only counts once it is written back. At Start the class walks every type and
 * difficulty group. For any level whose stored record comes back named "error" it saves a zeroed
 * record, then appends the stored record to m_Levels. LevelComplete later updates one record's
 * counters, saves it, and replaces or appends the matching entry in m_Levels.
 */
using UnityEngine;

[System.Serializable]
public struct LevelInfo
{
    /// <summary>
    /// Used both as the save key and as the lookup name. LoadAllSavedLevelData builds it from type,
    /// difficulty and level number, for example "SizeHard3", and LevelComplete finds records by it.
    /// </summary>
    public string m_LevelName;
    public string m_Difficulty;
    public string m_Type;
    /// <summary>
    /// Set to the current time both when a default record is created and on each completion.
    /// </summary>
    public System.DateTime m_DateOfLastPlay;
    public int m_TotalPlays;
    /// <summary>
    /// Completions in a row of this level; LevelComplete resets it to 1 when a different level was
    /// completed last.
    /// </summary>
    public int m_ConsecutivePlays;
    public int m_SuccessfulPlays;
    /// <summary>
    /// 1-based position of the level inside its type and difficulty group.
    /// </summary>
    public int m_LevelNumber;

    public LevelInfo(string levelName, string difficulty, string type, System.DateTime dateOfLastPlay,
                    int totalPlays, int consecutivePlays, int successfulPlays, int levelNumber)
    {
        m_LevelName = levelName;
        m_Difficulty = difficulty;
        m_Type = type;
        m_DateOfLastPlay = dateOfLastPlay;
        m_TotalPlays = totalPlays;
        m_ConsecutivePlays = consecutivePlays;
        m_SuccessfulPlays = successfulPlays;
        m_LevelNumber = levelNumber;
    }
}

public class LevelRecords : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject in Awake.
    /// </summary>
    public static LevelRecords m_Instance = null;

    /// <summary>
    /// Values count up from Home = 0, so Travel is 7.
    /// </summary>
    public enum Locations
    {
        Home = 0,
        Community,
        Emergency,
        Medical,
        Playtime,
        GoingOut,
        Animals,
        Travel,
    };

    /// <summary>
    /// Filled in group order: Colour, then Size, then Mixed types, each in Easy, Medium, Hard,
    /// Mixed order, with levels from 1 upward inside each group.
    /// </summary>
    public LevelInfo[] m_Levels = new LevelInfo[0];

    private LevelInfo m_Level1;
    private LevelInfo m_TestLevel;


    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else if (m_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // LoadAllSavedLevelData reads GlobalManager.m_Instance with no null check, so that
        // instance has to be set before this Start runs.
        LoadAllSavedLevelData();
    }

    private bool doOnce = false;
    void Update()
    {
        if (!doOnce)
        {
            doOnce = true;
        }
    }


    /// <summary>
    /// Grows the array by one on every call, copying each existing entry into a new array. m_Levels
    /// is replaced, so an array reference taken earlier does not see the new entry.
    /// </summary>
    public void AddNewLevel(LevelInfo newLevel)
    {
        LevelInfo[] TmpLevelArray = new LevelInfo[m_Levels.Length + 1];

        for (int i = 0; i < m_Levels.Length; i++)
        {
            TmpLevelArray[i] = m_Levels[i];
        }

        TmpLevelArray[TmpLevelArray.Length - 1] = newLevel;

        m_Levels = TmpLevelArray;
    }

    /// <summary>
    /// Every call appends all levels again, so a second call would leave each record in m_Levels
    /// twice. Group sizes come from ModeSelect's MAX_LEVEL_* constants, and a group of size zero
    /// adds nothing.
    /// </summary>
    public void LoadAllSavedLevelData()
    {
        for (int i = 0; i < ModeSelect.MAX_LEVEL_COLOUR_EASY; i++)
        {
            // A stored record named "error" is handled as no record: a default with zero plays is
            // saved, then read back so m_Levels holds what storage holds. Example: i = 0 gives key
            // "ColourEasy1", difficulty "Easy", type "Colour", level number 1.
            if(GlobalManager.m_Instance.GetLevelInfo("ColourEasy" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("ColourEasy" + (i + 1), "Easy", "Colour", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("ColourEasy" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_COLOUR_MEDIUM; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("ColourMedium" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("ColourMedium" + (i + 1), "Medium", "Colour", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("ColourMedium" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_COLOUR_HARD; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("ColourHard" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("ColourHard" + (i + 1), "Hard", "Colour", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("ColourHard" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_COLOUR_MIXED; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("ColourMixed" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("ColourMixed" + (i + 1), "Mixed", "Colour", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("ColourMixed" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_SIZE_EASY; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("SizeEasy" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("SizeEasy" + (i + 1), "Easy", "Size", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("SizeEasy" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_SIZE_MEDIUM; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("SizeMedium" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("SizeMedium" + (i + 1), "Medium", "Size", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("SizeMedium" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_SIZE_HARD; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("SizeHard" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("SizeHard" + (i + 1), "Hard", "Size", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("SizeHard" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_SIZE_MIXED; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("SizeMixed" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("SizeMixed" + (i + 1), "Mixed", "Size", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("SizeMixed" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_MIXED_EASY; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("MixedEasy" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("MixedEasy" + (i + 1), "Easy", "Mixed", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("MixedEasy" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_MIXED_MEDIUM; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("MixedMedium" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("MixedMedium" + (i + 1), "Medium", "Mixed", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("MixedMedium" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_MIXED_HARD; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("MixedHard" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("MixedHard" + (i + 1), "Hard", "Mixed", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("MixedHard" + (i + 1)));
        }
        for (int i = 0; i < ModeSelect.MAX_LEVEL_MIXED_MIXED; i++)
        {
            if (GlobalManager.m_Instance.GetLevelInfo("MixedMixed" + (i + 1)).m_LevelName == "error")
            {
                GlobalManager.m_Instance.SaveLevelInfo(new LevelInfo("MixedMixed"+ (i + 1), "Mixed", "Mixed", System.DateTime.Now, 0, 0, 0,i + 1));
            }
            AddNewLevel(GlobalManager.m_Instance.GetLevelInfo("MixedMixed" + (i + 1)));
        }
    }

    public void TestLevelComplete()
    {
        DebugManager.Log("button pressed", this);

        // Records a successful play of "BrushTeeth" through the normal completion path, including
        // the save.
        LevelComplete("BrushTeeth", true);
    }

    //Must be called when level completed
    public void LevelComplete(string levelName, bool Success)
    {
        LevelInfo level = new LevelInfo();
        // A copy of the stored record; the changes below stay local until SaveLevelInfo and the
        // array swap.
        level = GlobalManager.m_Instance.GetLevelInfo(levelName);

        level.m_DateOfLastPlay = System.DateTime.Now;
        level.m_TotalPlays++;

        if (Success)
        {
            level.m_SuccessfulPlays++;
        }

        // Example: completing A, A, then B gives A consecutive counts of 1 and then 2, and B a
        // count of 1. The last-played name is stored only when it changes.
        if (GlobalManager.m_Instance.GetLastPlayedLevelName() == levelName)
        {
            level.m_ConsecutivePlays++;
        }
        else
        {
            level.m_ConsecutivePlays = 1;
            GlobalManager.m_Instance.SetLastPlayedLevelName(levelName);
        }

        // Saved before m_Levels is touched, so storage holds the new counts even when no array
        // entry matches.
        GlobalManager.m_Instance.SaveLevelInfo(level);

        bool completedSwap = false;

        // Only the first entry with this name is replaced; the flag stops any later duplicates
        // from being overwritten.
        for (int i = 0; i < m_Levels.Length; i++)
        {
            if (completedSwap == false)
            {
                if (m_Levels[i].m_LevelName == levelName)
                {
                    m_Levels[i] = level;
                    completedSwap = true;
                }
            }
        }

        // A name with no entry in m_Levels, such as one outside the loaded groups, is appended
        // instead.
        if (completedSwap == false)
        {
            AddNewLevel(level);
        }
    }

}
