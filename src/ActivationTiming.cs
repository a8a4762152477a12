/*
 * Scales the object up from zero when shown, and back down before hiding it. Activate enables the
 * object and starts the scale-up. Deactivate starts a short wait, after which Update shrinks the
 * object and then disables it. Three flags and the shared timer m_CurrentLerpCount form one state
 * machine, and each phase resets the timer as it hands off.
 */
using UnityEngine;

public class ActivationTiming : MonoBehaviour
{
	[HideInInspector]
	public Vector3 m_TargetScale = Vector3.one;

	public int m_ActivationTime;

	public AnimationCurve m_Scalecurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

	private float m_LerpDuration = 0.25f;

	private float m_WaitDuration = 0.1f;

	private float m_CurrentLerpCount;

	private bool m_ScalingUp;

	private bool m_ScalingDown;

	private bool m_WaitingToScaleDown;

	public void Activate()
	{
		transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
		m_CurrentLerpCount = 0f;
		m_WaitingToScaleDown = false;
		m_ScalingUp = true;
		m_ScalingDown = false;
	}

	public void Deactivate()
	{
		m_CurrentLerpCount = 0f;
		m_ScalingUp = false;
		m_ScalingDown = false;
		m_WaitingToScaleDown = true;
	}

	private void Update()
	{
		if (m_WaitingToScaleDown)
		{
			m_CurrentLerpCount += Time.deltaTime;
			// Deactivate's wait shares the scaling timer. Once m_WaitDuration (0.1 s) has passed,
			// the scale-down begins from a timer of zero.
			if (m_CurrentLerpCount / m_WaitDuration >= 1f)
			{
				m_ScalingDown = true;
				m_WaitingToScaleDown = false;
				m_CurrentLerpCount = 0f;
			}
		}
		else if (m_ScalingUp)
		{
			m_CurrentLerpCount += Time.deltaTime;
			// The timer is divided by m_LerpDuration before the curve is read. With the default
			// linear curve, 0.125 s in gives progress 0.5, so the scale is halfway to
			// m_TargetScale.
			float scaleProgress = m_Scalecurve.Evaluate(m_CurrentLerpCount / m_LerpDuration);
			if (scaleProgress >= 1f)
			{
				m_ScalingUp = false;
				m_CurrentLerpCount = 0f;
				scaleProgress = 1f;
			}
			transform.localScale = Vector3.Lerp(Vector3.zero, m_TargetScale, scaleProgress);
		}
		else if (m_ScalingDown)
		{
			m_CurrentLerpCount += Time.deltaTime;
			float scaleProgress = m_Scalecurve.Evaluate(m_CurrentLerpCount / m_LerpDuration);
			if (scaleProgress >= 1f)
			{
				m_ScalingDown = false;
				m_CurrentLerpCount = 0f;
				gameObject.SetActive(false);
				scaleProgress = 1f;
			}
			transform.localScale = Vector3.Lerp(m_TargetScale, Vector3.zero, scaleProgress);
		}
		else
		{
			transform.localScale = m_TargetScale;
		}
	}
}
