/*
 * Shifts an interior and an exterior shadow around a block according to where the block sits in
 * the main camera's viewport, so the offsets grow toward the screen edges. Each frame, the
 * viewport x and y (0 at left or bottom, 1 at right or top) lerp between minus and plus each
 * offset. The result is divided by the block's x scale, and y adds the interior shadow's starting
 * height. ShrinkExtShadow can also shrink the exterior shadow to nothing over a given time.
 */
using UnityEngine;

public class QuadShadows : MonoBehaviour
{
    public GameObject m_MainBlock;

    [RangeAttribute(0.0f, 1.0f)]
    public float m_IntHorizontalOffset = 0.1f;

    [RangeAttribute(0.0f, 1.0f)]
    public float m_IntVerticalOffset = 0.1f;

    [RangeAttribute(0.0f, 1.0f)]
    public float m_ExtHorizontalOffset = 0.4f;

    [RangeAttribute(0.0f, 1.0f)]
    public float m_ExtVerticalOffset = 0.4f;

    [HideInInspector]
    public GameObject m_ExtShadow;

    [HideInInspector]
    public GameObject m_IntShadow;

    Vector3 m_ViewportPoint;
    Vector3 m_NewShadowPositionExt;
    Vector3 m_NewShadowPositionInt;

    /// Shrink Quad Shadow
    public bool m_ShrinkExtShadow; // If the shadow is currently shrinking
    [HideInInspector]
    public float m_ShrinkExtLerpValue; // The progress of the shrink
    [HideInInspector]
    public float m_ShrinkExtLerpDuration; // The time over which the shadow needs to shrink

    private float m_StartingYOffset;

    private void Awake()
    {
        // Both shadows take the interior shadow's starting y as their base height, and each keeps
        // its own editor z from then on.
        m_StartingYOffset = m_IntShadow.transform.localPosition.y;
        m_NewShadowPositionExt.z = m_ExtShadow.transform.localPosition.z;
        m_NewShadowPositionInt.z = m_IntShadow.transform.localPosition.z;
    }

    void Update()
    {
        m_ViewportPoint = Camera.main.WorldToViewportPoint(m_MainBlock.transform.position);

        // If the x scale is zero or negative, the shadows stay where they were. Example: viewport
        // x 0.75 with offset 0.1 lerps to 0.05, and a scale of 2 makes that 0.025; Mathf.Lerp
        // clamps, so an off-screen block holds the edge offset.
        if (m_MainBlock.transform.localScale.x > 0.0f) // Prevent dividing by 0
        {
            m_NewShadowPositionInt.x = Mathf.Lerp(-m_IntHorizontalOffset, m_IntHorizontalOffset, m_ViewportPoint.x) / m_MainBlock.transform.localScale.x;

            // interior model
            m_NewShadowPositionInt.y = Mathf.Lerp(-m_IntVerticalOffset, m_IntVerticalOffset, m_ViewportPoint.y) / m_MainBlock.transform.localScale.x + m_StartingYOffset;

            // exterior model
            m_NewShadowPositionExt.x = Mathf.Lerp(-m_ExtHorizontalOffset, m_ExtHorizontalOffset, m_ViewportPoint.x) / m_MainBlock.transform.localScale.x;
            m_NewShadowPositionExt.y = Mathf.Lerp(-m_ExtVerticalOffset, m_ExtVerticalOffset, m_ViewportPoint.y) / m_MainBlock.transform.localScale.x + m_StartingYOffset;

            // Apply new position
            m_IntShadow.transform.localPosition = m_NewShadowPositionInt;
            m_ExtShadow.transform.localPosition = m_NewShadowPositionExt;
        }

        // Shrink quad if enabled
        if (m_ShrinkExtShadow)
        {
            // Vector3.Lerp clamps, so an overshoot on the last frame still gives zero scale. After
            // the shrink the shadow stays at zero, because only the progress is reset.
            m_ShrinkExtLerpValue += Time.deltaTime / m_ShrinkExtLerpDuration;
            m_ExtShadow.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_ShrinkExtLerpValue);
            if (m_ShrinkExtLerpValue >= 1.0f)
            {
                m_ShrinkExtLerpValue = 0.0f;
                m_ShrinkExtShadow = false;
            }
        }
    }

    // Used to start the shrink effect
    public void ShrinkExtShadow(float lerpDuration)
    {
        // Progress is not reset here, so a call made mid-shrink continues from the current
        // progress at the new duration.
        m_ShrinkExtShadow = true;
        m_ShrinkExtLerpDuration = lerpDuration;
    }
}
