/*
 * One named float of the player's Settings, kept in m_FloatSettings.
 */
using System;
[Serializable]
public struct FloatSetting
{
	public string m_Name;
	public float m_Value;
}
