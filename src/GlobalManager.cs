/*
 * Keeps player settings in a singleton, loaded from the save file once in Awake, and offers typed
 * getters and setters over named keys. Level records are stored as one comma-joined string per
 * level name. Only SaveLevelInfo, SaveEndlessHighscore and SaveSettings write to disk; the other
 * setters change the in-memory settings only.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour
{
    public static float m_LargeShapeUnitSize = 3.4f;
    public static float m_MediumShapeUnitSize = 2.7f;
    public static float m_SmallShapeUnitSize = 2f;
    public Camera m_Camera;
    public string m_SaveFolderPath = "saved";
    public string m_SaveFileName = "settings.dat";
    public Settings m_PlayerSettings;
    public GlobalColours m_CurrentUIColour = GlobalColours.White;

    public static GlobalManager m_Instance;

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            // The flag prevents reloading when settings are already initialised.
            if(m_PlayerSettings.m_IsInitialised == false)
            {
                m_PlayerSettings = MonkeyLibrary.LoadSettings(m_SaveFolderPath, m_SaveFileName);
                m_PlayerSettings.m_IsInitialised = true;
            }
        }
        else if (m_Instance != this)
            Destroy(gameObject);
    }

    public void SaveLevelInfo(LevelInfo level)
    {
        // Field order is difficulty, type, last play time, total, consecutive and successful
        // plays, then level number; GetLevelInfo reads the same positions.
        m_PlayerSettings.AddStringSetting(level.m_Difficulty + "," + level.m_Type + "," + level.m_DateOfLastPlay.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + level.m_TotalPlays + "," + level.m_ConsecutivePlays + "," + level.m_SuccessfulPlays + "," + level.m_LevelNumber, level.m_LevelName);
        MonkeyLibrary.SaveSettings(m_SaveFolderPath, m_SaveFileName, m_PlayerSettings);
    }

    public void SaveEndlessHighscore(int endlessHighScore)
    {
        m_PlayerSettings.AddIntSetting(endlessHighScore, "EndlessHighScore");
        MonkeyLibrary.SaveSettings(m_SaveFolderPath, m_SaveFileName, m_PlayerSettings);
    }

    public LevelInfo GetLevelInfo(string levelName)
    {
        string levelInfo = m_PlayerSettings.GetStringSetting(levelName, "");
        string[] levelStrings = levelInfo.Split(',');
        // A level with no stored string yields a LevelInfo named "error" with -1 counts.
        if (levelInfo != "")
            return new LevelInfo(levelName, levelStrings[0], levelStrings[1], ConvertToDateTime(levelStrings[2]), int.Parse(levelStrings[3]), int.Parse(levelStrings[4]), int.Parse(levelStrings[5]), int.Parse(levelStrings[6]));

        return new LevelInfo("error", "error", "error", System.DateTime.Now, -1, -1, -1, -1);
    }

    public string GetLastPlayedLevelName()
    {
        return m_PlayerSettings.GetStringSetting("GetLastPlayedLevelName", "");
    }

    public void SetLastPlayedLevelName(string levelName)
    {
        m_PlayerSettings.AddStringSetting(levelName, "GetLastPlayedLevelName");
    }


    public void SetMusicVolume(float musicVolume)
    {
        m_PlayerSettings.AddFloatSetting(musicVolume, "MusicVolume");
    }

    public float GetMusicVolume()
    {
        return m_PlayerSettings.GetFloatSetting("MusicVolume", 1f);
    }

    public void SetSFXVolume(float SFXVolume)
    {
        m_PlayerSettings.AddFloatSetting(SFXVolume, "EffectsVolume");
    }

    public float GetSFXVolume()
    {
        return m_PlayerSettings.GetFloatSetting("EffectsVolume", 1f);
    }

    public int GetEndlessHighScore()
    {
        return m_PlayerSettings.GetIntSetting("EndlessHighScore", 0);
    }

    public System.DateTime ConvertToDateTime(string timeString)
    {
        // Expects the invariant-culture layout written by SaveLevelInfo: month/day/year, a space,
        // then hour:minute:second.
        string dateString = timeString.Split(' ')[0];
        string timeOfDayString = timeString.Split(' ')[1];

        // Parts after splitting on '/' are month, day, year, so the year is index 2 and the month
        // index 0.
        return new System.DateTime(int.Parse(dateString.Split('/')[2]), int.Parse(dateString.Split('/')[0]), int.Parse(dateString.Split('/')[1]),
                                    int.Parse(timeOfDayString.Split(':')[0]), int.Parse(timeOfDayString.Split(':')[1]), int.Parse(timeOfDayString.Split(':')[2]));
    }

    public void SaveSettings()
    {
        MonkeyLibrary.SaveSettings(m_SaveFolderPath, m_SaveFileName, m_PlayerSettings);
    }

    public void SaveStickerSet(string stickerSetName, int unlockInt)
    {
        m_PlayerSettings.AddIntSetting(unlockInt, stickerSetName);
    }

    public int GetStickerSet(string stickerSetName)
    {
        return m_PlayerSettings.GetIntSetting(stickerSetName, 0);
    }

}
