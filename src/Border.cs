using UnityEngine;

/// <summary>
/// The 2D play area. (Skeleton: filled under issue 5.)
/// </summary>
public class Border : MonoBehaviour
{
	public static Border m_Instance = null;
	public RectTransform m_RectTransform;
}
