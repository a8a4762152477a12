/*
 * Holds the editable limits for spawning balloons, mostly as minimum and maximum pairs, plus
 * single values for sway frequency and string acceleration. Being serializable, it can be set in
 * the Inspector.
 */
using System;

/// <summary>
/// The ranges and timings that BalloonGenerator draws each balloon's settings from.
/// </summary>
[Serializable]
public class BalloonGenerationSettings
{
	public int m_NumberOfPrewarmBalloons = 0;
	public float m_StartingOffsetFromBottom = 0f;
	public float m_EndingOffsetFromTop = 0f;
	public float m_MinimumTimeBeforeDeployingNewBalloon = 1f;
	public float m_MaximumTimeBeforeDeployingNewBalloon = 2f;
	public float m_MinimumDistanceBetweenSpawns = 0f;
	/// <summary>
	/// Speed and size default to equal minimum and maximum, so each range starts as one value: 1
	/// for speed, 0.3 for size.
	/// </summary>
	public float m_MinimumSpeed = 1f;
	public float m_MaximumSpeed = 1f;
	public float m_MinimumSway = 0f;
	public float m_MaximumSway = 0f;
	public float m_MinimumBalloonSize = 0.3f;
	public float m_MaximumBalloonSize = 0.3f;
	public float m_SwayFrequency = 1f;
	public float m_StringAcceleration = 1f;
}
