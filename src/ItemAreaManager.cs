/*
 * Holds the goal areas in a scene-wide singleton; a later duplicate destroys its whole GameObject.
 */
using Lift.Debugging;
using UnityEngine;

public class ItemAreaManager : MonoBehaviour
{
	public static ItemAreaManager m_Instance;
	public ItemArea[] m_GoalAreas;

	private void Awake()
	{
		// Singleton Setup
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		else if (m_Instance != this)
		{
			Destroy(gameObject);
		}
	}
}
