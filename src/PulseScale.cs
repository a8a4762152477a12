/*
 * Pulses the object's uniform local scale between m_MinScale and m_MaxScale, taking
 * m_ScaleDuration seconds each way. A 0 to 1 progress value rises or falls by deltaTime over the
 * duration each frame and reverses at either end. It then passes through an ease-in-out curve
 * before it drives the lerp.
 */
using UnityEngine;
using UnityEngine.UI;

public class PulseScale : MonoBehaviour
{
    public float m_MinScale = 1.0f;
    public float m_MaxScale = 1.05f;
    public float m_ScaleDuration = 1.0f;
    private bool m_Increasing = true;
    private float m_ScaleLerpValue = 0.0f;

    private AnimationCurve m_AnimationCurve;
    private Vector3 m_MinScaleVector;
    private Vector3 m_MaxScaleVector;

    /// <summary>
    /// The limits are read once here, so changing m_MinScale or m_MaxScale at runtime has no
    /// effect.
    /// </summary>
    private void Awake()
    {
        // These vectors don't change so no need to calculate in update.
        m_MinScaleVector = new Vector3(m_MinScale, m_MinScale, m_MinScale);
        m_MaxScaleVector = new Vector3(m_MaxScale, m_MaxScale, m_MaxScale);
        m_AnimationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    }

    void Update()
    {
        if (m_Increasing) // Increasing the scale
        {
            // With a duration of 1 at 60 fps, each frame adds about 0.0167. A duration of 0 gives
            // infinity, which is clamped and flips direction every frame.
            m_ScaleLerpValue += Time.deltaTime / m_ScaleDuration;

            if (m_ScaleLerpValue > 1.0f)
            {
                m_ScaleLerpValue = 1.0f;
                m_Increasing = false; // Start decreasing
            }
        }
        else // decreasing the scale
        {
            m_ScaleLerpValue -= Time.deltaTime / m_ScaleDuration;

            if (m_ScaleLerpValue < 0.0f)
            {
                m_ScaleLerpValue = 0.0f;
                m_Increasing = true; // start increasing
            }
        }

        // Adjust scale.
        transform.localScale = Vector3.Lerp(m_MinScaleVector, m_MaxScaleVector, m_AnimationCurve.Evaluate(m_ScaleLerpValue));
    }
}
