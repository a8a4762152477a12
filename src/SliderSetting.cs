/*
 * Binds a slider to a named float in the player settings. Awake loads the stored value, or
 * m_DefaultValue if there is none, and UpdateSetting writes the slider's current value back and
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SliderSetting : MonoBehaviour
{
    public Slider m_Slider;

    public string m_SettingName;

    public float m_DefaultValue = 1.0f;

    private void Awake()
    {
        m_Slider.value = GlobalManager.m_Instance.m_PlayerSettings.GetFloatSetting(m_SettingName, m_DefaultValue);
    }

    public void UpdateSetting(float input)
    {
        GlobalManager.m_Instance.m_PlayerSettings.AddFloatSetting(m_Slider.value, m_SettingName);
        GlobalManager.m_Instance.SaveSettings();
    }
}
