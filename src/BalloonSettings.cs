using UnityEngine;

/// <summary>
/// What BalloonGenerator picks for one balloon's flight.
/// </summary>
public struct BalloonSettings
{
	public float m_Speed;
	public float m_Sway;
	public float m_Size;
	public float m_SwayFrequency;
	public float m_StringAcceleration;
	public Vector3 m_StartingPosition;
	public Vector3 m_EndingPosition;
	public bool m_UseMip;
}
