using UnityEngine;

/// <summary>
/// Holds the main level's item/goal pairs and hands them to GoalManager3D, numbered with
/// ModeSelect's current level, when the level starts.
/// </summary>
public class LevelController : MonoBehaviour
{
	public static LevelController m_Instance = null;

	public ItemGoalPair3D[] m_Pairs;

	private void Awake()
	{
		m_Instance = this;
	}

	private void Start()
	{
		GoalManager3D.m_Instance.m_CurrentLevelIndex = ModeSelect.m_Instance.m_CurrentLevel;
		GoalManager3D.m_Instance.RestartGoals(m_Pairs);
	}

	/// <summary>
	/// Destroys each pair's object, with its item and goal beneath it, at the end of the frame. A 2D
	/// level has no main level pairs to clear.
	/// </summary>
	public static void ClearPairs()
	{
		if (m_Instance == null)
		{
			return;
		}
		foreach (ItemGoalPair3D pair in m_Instance.m_Pairs)
		{
			Destroy(pair.gameObject);
		}
		m_Instance.m_Pairs = new ItemGoalPair3D[0];
	}
}
