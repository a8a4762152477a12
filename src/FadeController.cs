/*
 * Runs a fade state machine over one CanvasGroup's alpha, reached through static calls on a single
 * instance. TriggerFadeIn sets FadingIn and starts blocking raycasts, and Update then raises alpha
 * to 1 and settles at FadedIn. TriggerFadeOut sets FadingOut, and Update lowers alpha to 0, stops
 * blocking raycasts and returns to Disabled. With no instance, the triggers do nothing and the
 * state reads as Disabled.
 */
using UnityEngine;

/// <summary>
/// Darkens the screen by raising a full-screen CanvasGroup's alpha over m_FadeDuration, holds it
/// dark, and clears it again when the fade-out is triggered.
/// </summary>
public class FadeController : MonoBehaviour
{
	public static FadeController m_Instance = null;

	public CanvasGroup m_FadeCanvasGroup;
	public float m_FadeDuration = 0.5f;
	public FadeState m_FadeState = FadeState.Disabled;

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

	private void Update()
	{
		if (m_FadeCanvasGroup == null)
		{
			return;
		}
		if (m_FadeState == FadeState.FadingIn)
		{
			// Alpha steps by deltaTime divided by m_FadeDuration. With 0.5 seconds and 0.1-second
			// frames it gains 0.2 a frame, so it reaches 1 from 0 in five frames; Min stops it at
			// 1.
			m_FadeCanvasGroup.alpha = Mathf.Min(m_FadeCanvasGroup.alpha + Time.deltaTime / m_FadeDuration, 1f);
			if (m_FadeCanvasGroup.alpha >= 1f)
			{
				m_FadeState = FadeState.FadedIn;
			}
		}
		else if (m_FadeState == FadeState.FadingOut)
		{
			m_FadeCanvasGroup.alpha = Mathf.Max(m_FadeCanvasGroup.alpha - Time.deltaTime / m_FadeDuration, 0f);
			if (m_FadeCanvasGroup.alpha <= 0f)
			{
				m_FadeCanvasGroup.blocksRaycasts = false;
				m_FadeState = FadeState.Disabled;
			}
		}
	}

	public static bool IsCurrentlyFading()
	{
		return GetCurrentFadeState() == FadeState.FadingIn || GetCurrentFadeState() == FadeState.FadingOut;
	}

	public static FadeState GetCurrentFadeState()
	{
		return m_Instance == null ? FadeState.Disabled : m_Instance.m_FadeState;
	}

	public static void TriggerFadeIn()
	{
		if (m_Instance != null)
		{
			m_Instance.m_FadeState = FadeState.FadingIn;
			if (m_Instance.m_FadeCanvasGroup != null)
			{
				m_Instance.m_FadeCanvasGroup.blocksRaycasts = true;
			}
		}
	}

	public static void TriggerFadeOut()
	{
		if (m_Instance != null)
		{
			m_Instance.m_FadeState = FadeState.FadingOut;
		}
	}
}
