using UnityEngine;

/// <summary>
/// Holds the chosen game mode and difficulty and starts play. (Skeleton: filled under issues 3 and 4.)
/// </summary>
public class ModeSelect : MonoBehaviour
{
	public static ModeSelect m_Instance = null;

	public enum LevelType { Colour, Size, Mixed };
	public enum DifficultySetting { Easy, Medium, Hard, Mixed };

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

	public LevelType m_CurrentLevelType = LevelType.Colour;
	public DifficultySetting m_CurrentDifficulty = DifficultySetting.Easy;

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

	public void SetMode(LevelType levelType)
	{
		m_CurrentLevelType = levelType;
	}

	public void StartLevel(int currentLevelIndex, int levelToStart)
	{
	}

	public int MaxLevelForGameType()
	{
		return 1;
	}

	public static LevelType GetCurrentLevelType()
	{
		return m_Instance == null ? LevelType.Colour : m_Instance.m_CurrentLevelType;
	}

	public static float GetPlaytimeDuration()
	{
		return 0f;
	}

	public static void RefreshMainLevel()
	{
	}
}
