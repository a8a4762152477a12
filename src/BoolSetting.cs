/*
 * One named bool of the player's Settings, kept in m_BoolSettings.
 */
using System;
[Serializable]
public struct BoolSetting
{
	public string m_Name;
	public bool m_Value;
}
