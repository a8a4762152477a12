/*
 * Keeps one array per value type and passes every add and read to MonkeyLibrary, which does the
 * lookup by name. Each add stores back the array that MonkeyLibrary returns. The fields are public
 * and the class is serializable, so the whole object can be written out and read back as JSON.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's named settings, saved as JSON by MonkeyLibrary.SaveSettings. Values are added
/// value first, name second, and read by name with a default.
/// </summary>
[Serializable]
public class Settings
{
	public bool m_IsInitialised = false;
	public BoolSetting[] m_BoolSettings;
	public FloatSetting[] m_FloatSettings;
	public IntSetting[] m_IntSettings;
	public StringSetting[] m_StringSettings;
	public VectorSetting[] m_VectorSettings;

	public void AddBoolSetting(bool value, string settingName)
	{
		// The field is replaced by the array MonkeyLibrary returns, rather than being changed in
		// place here.
		m_BoolSettings = MonkeyLibrary.AddBoolSetting(m_BoolSettings, value, settingName);
	}
	public void AddFloatSetting(float value, string settingName)
	{
		m_FloatSettings = MonkeyLibrary.AddFloatSetting(m_FloatSettings, value, settingName);
	}
	public void AddIntSetting(int value, string settingName)
	{
		m_IntSettings = MonkeyLibrary.AddIntSetting(m_IntSettings, value, settingName);
	}
	public void AddStringSetting(string value, string settingName)
	{
		m_StringSettings = MonkeyLibrary.AddStringSetting(m_StringSettings, value, settingName);
	}
	public bool GetBoolSetting(string settingName, bool defaultValue)
	{
		return MonkeyLibrary.GetBoolSetting(m_BoolSettings, settingName, defaultValue);
	}
	/// <summary>
	/// The caller's default covers a name that was never saved. GetPlaytimeDuration passes 0, which
	/// means no play limit.
	/// </summary>
	public float GetFloatSetting(string settingName, float defaultValue)
	{
		return MonkeyLibrary.GetFloatSetting(m_FloatSettings, settingName, defaultValue);
	}
	public int GetIntSetting(string settingName, int defaultValue)
	{
		return MonkeyLibrary.GetIntSetting(m_IntSettings, settingName, defaultValue);
	}
	public string GetStringSetting(string settingName, string defaultValue)
	{
		return MonkeyLibrary.GetStringSetting(m_StringSettings, settingName, defaultValue);
	}
}
