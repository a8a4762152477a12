using UnityEngine;

/// <summary>
/// Holds the chosen level type, the level being played and its difficulty, and starts play: the
/// main level is loaded for a new mode and reloaded for each level after that.
/// </summary>
public class ModeSelect : MonoBehaviour
{
	public static ModeSelect m_Instance = null;

	public enum LevelType { Colour, Size, Mixed };
	public enum DifficultySetting { Easy, Medium, Hard, Mixed };

	// Levels of each type and difficulty. A type's levels are numbered from 1 through its
	// difficulties in order: Easy, Medium, Hard, then Mixed.
	public const int MAX_LEVEL_COLOUR_EASY = 5;
	public const int MAX_LEVEL_COLOUR_MEDIUM = 5;
	public const int MAX_LEVEL_COLOUR_HARD = 5;
	public const int MAX_LEVEL_COLOUR_MIXED = 5;
	public const int MAX_LEVEL_SIZE_EASY = 5;
	public const int MAX_LEVEL_SIZE_MEDIUM = 5;
	public const int MAX_LEVEL_SIZE_HARD = 5;
	public const int MAX_LEVEL_SIZE_MIXED = 5;
	public const int MAX_LEVEL_MIXED_EASY = 5;
	public const int MAX_LEVEL_MIXED_MEDIUM = 5;
	public const int MAX_LEVEL_MIXED_HARD = 5;
	public const int MAX_LEVEL_MIXED_MIXED = 5;

	// The player setting, in minutes, that limits play; zero or less means no limit.
	public const string PLAYTIME_SETTING_NAME = "PlaytimeDuration";

	public LevelType m_CurrentLevelType = LevelType.Colour;
	public DifficultySetting m_CurrentDifficulty = DifficultySetting.Easy;
	public int m_CurrentLevel = 1;

	private void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		else if (m_Instance != this)
		{
			Destroy(this);
		}
	}

	/// <summary>
	/// Starts the type's first level: the menu gives way to the main level.
	/// </summary>
	public void SetMode(LevelType levelType)
	{
		m_CurrentLevelType = levelType;
		SetCurrentLevel(1);
		LoadingManager.m_Instance.UnloadScene("MainMenu", true);
		LoadingManager.m_Instance.LoadScene(LoadingManager.s_MainLevelScene, true);
	}

	/// <summary>
	/// Closes the pause menu and starts levelToStart: a 2D level scene is swapped for its level,
	/// the main level is reloaded.
	/// </summary>
	public void StartLevel(int currentLevelIndex, int levelToStart)
	{
		LoadingManager.m_Instance.UnloadScene("PauseMenu", false);
		LoadLevel(levelToStart);
	}

	public int MaxLevelForGameType()
	{
		int[] levelCounts = LevelCountsForType(m_CurrentLevelType);
		return levelCounts[0] + levelCounts[1] + levelCounts[2] + levelCounts[3];
	}

	/// <summary>
	/// The record name of the level being played, as LevelRecords names it, e.g. "ColourEasy1".
	/// </summary>
	public string GetCurrentLevelName()
	{
		int[] levelCounts = LevelCountsForType(m_CurrentLevelType);
		int levelInDifficulty = m_CurrentLevel;
		for (int i = 0; i < (int)m_CurrentDifficulty; i++)
		{
			levelInDifficulty -= levelCounts[i];
		}
		return m_CurrentLevelType.ToString() + m_CurrentDifficulty.ToString() + levelInDifficulty;
	}

	public static LevelType GetCurrentLevelType()
	{
		return m_Instance.m_CurrentLevelType;
	}

	public static float GetPlaytimeDuration()
	{
		return GlobalManager.m_Instance.m_PlayerSettings.GetFloatSetting(PLAYTIME_SETTING_NAME, 0f);
	}

	/// <summary>
	/// Moves on to the next level of the same type, back to the first after the last: a 2D level
	/// scene is swapped for it, the main level is reloaded.
	/// </summary>
	public static void RefreshMainLevel()
	{
		m_Instance.LoadLevel(m_Instance.m_CurrentLevel < m_Instance.MaxLevelForGameType() ? m_Instance.m_CurrentLevel + 1 : 1);
	}

	/// <summary>
	/// Makes level the current one: a 2D level scene is swapped for it, the main level is reloaded.
	/// </summary>
	private void LoadLevel(int level)
	{
		SetCurrentLevel(level);
		if (GoalManager.m_Instance != null)
		{
			GoalManager.m_Instance.LoadDifferentLevel(level, true);
		}
		else
		{
			LoadingManager.m_Instance.ReloadScene(LoadingManager.s_MainLevelScene, true);
		}
	}

	/// <summary>
	/// Sets the level being played and the difficulty it falls in.
	/// </summary>
	public void SetCurrentLevel(int level)
	{
		m_CurrentLevel = level;
		int[] levelCounts = LevelCountsForType(m_CurrentLevelType);
		int lastLevelOfDifficulty = 0;
		for (int i = 0; i < levelCounts.Length; i++)
		{
			lastLevelOfDifficulty += levelCounts[i];
			if (level <= lastLevelOfDifficulty || i == levelCounts.Length - 1)
			{
				m_CurrentDifficulty = (DifficultySetting)i;
				return;
			}
		}
	}

	private static int[] LevelCountsForType(LevelType levelType)
	{
		switch (levelType)
		{
			case LevelType.Size:
				return new int[] { MAX_LEVEL_SIZE_EASY, MAX_LEVEL_SIZE_MEDIUM, MAX_LEVEL_SIZE_HARD, MAX_LEVEL_SIZE_MIXED };
			case LevelType.Mixed:
				return new int[] { MAX_LEVEL_MIXED_EASY, MAX_LEVEL_MIXED_MEDIUM, MAX_LEVEL_MIXED_HARD, MAX_LEVEL_MIXED_MIXED };
			default:
				return new int[] { MAX_LEVEL_COLOUR_EASY, MAX_LEVEL_COLOUR_MEDIUM, MAX_LEVEL_COLOUR_HARD, MAX_LEVEL_COLOUR_MIXED };
		}
	}
}
