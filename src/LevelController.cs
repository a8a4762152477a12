using UnityEngine;

/// <summary>
/// Holds the main level's item/goal pairs. (Skeleton: filled under issue 4.)
/// </summary>
public class LevelController : MonoBehaviour
{
	public static LevelController m_Instance = null;

	public static void ClearPairs()
	{
	}
}
