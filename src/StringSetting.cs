/*
 * Serializable pair of a setting name and its string value, as public fields.
 */
using System;
[Serializable]
public struct StringSetting
{
	public string m_Name;
	public string m_Value;
}
