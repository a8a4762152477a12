using UnityEngine;

/// <summary>
/// The 2D play area: shapes drift inside its rect, and endless mode drops items through it.
/// </summary>
public class Border : MonoBehaviour
{
	public static Border m_Instance = null;
	public RectTransform m_RectTransform;

	private void Awake()
	{
		// Each level scene has its own border, so the newest one is the play area.
		m_Instance = this;
	}
}
