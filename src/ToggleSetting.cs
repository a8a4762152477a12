/*
 * Binds a toggle to a named bool in the player settings. Awake loads the stored value, or
 * m_DefaultValue if there is none, and UpdateSetting writes the toggle's current state back and
 * saves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ToggleSetting : MonoBehaviour
{
    public Toggle m_Toggle;

    public string m_SettingName;

    public bool m_DefaultValue = true;

    private void Awake()
    {
        m_Toggle.isOn = GlobalManager.m_Instance.m_PlayerSettings.GetBoolSetting(m_SettingName, m_DefaultValue);
    }

    public void UpdateSetting(bool input)
    {
        GlobalManager.m_Instance.m_PlayerSettings.AddBoolSetting(m_Toggle.isOn, m_SettingName);
        GlobalManager.m_Instance.SaveSettings();
    }
}
