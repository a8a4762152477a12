/*
 * Serializable pair of a setting name and its integer value, as public fields.
 */
using System;
[Serializable]
public struct IntSetting
{
	public string m_Name;
	public int m_Value;
}
