using UnityEngine;

/// <summary>
/// Sits on the main camera and moves its background colour to a new colour over a given time.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public static CameraManager m_Instance = null;

	public Camera m_Camera;

	private Color m_StartColour;
	private Color m_TargetColour;
	private float m_TransitionDuration;
	private float m_TransitionTime;
	private bool m_Transitioning = false;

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
		if (m_Camera == null)
		{
			m_Camera = GetComponent<Camera>();
		}
	}

	private void Update()
	{
		if (m_Transitioning)
		{
			m_TransitionTime += Time.deltaTime;
			float t = m_TransitionDuration > 0f ? m_TransitionTime / m_TransitionDuration : 1f;
			m_Camera.backgroundColor = Color.Lerp(m_StartColour, m_TargetColour, t);
			m_Transitioning = t < 1f;
		}
	}

	/// <summary>
	/// A duration of zero or less sets the colour at once.
	/// </summary>
	public static void TriggerColourTransition(Color colour, float duration)
	{
		if (m_Instance == null || m_Instance.m_Camera == null)
		{
			return;
		}
		m_Instance.m_StartColour = m_Instance.m_Camera.backgroundColor;
		m_Instance.m_TargetColour = colour;
		m_Instance.m_TransitionDuration = duration;
		m_Instance.m_TransitionTime = 0f;
		m_Instance.m_Transitioning = duration > 0f;
		if (duration <= 0f)
		{
			m_Instance.m_Camera.backgroundColor = colour;
		}
	}
}
