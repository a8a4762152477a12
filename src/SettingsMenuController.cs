/*
 * Moves the settings menu through timed states, running in edit mode as well as play. It starts in
 * Appearing with every slider and toggle non-interactable and enables them after
 * m_TransitionLength seconds. CloseMenu switches to Disappearing, which after the same length
 * unloads SettingsScene and then parks in Unloading.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SettingsMenuController : MonoBehaviour
{
    // Used to determine what the settings menu is doing.
    private enum SettingsMenuState
    {
        Appearing,
        WaitingForInput,
        Disappearing,
        Unloading
    }

    private SettingsMenuState m_MenuState = SettingsMenuState.Appearing;

    public float m_TransitionLength = 0.2f;

    private float m_CurrentTransitionCount = 0.0f;

    public SliderSetting[] m_SliderSettings;
    public ToggleSetting[] m_ToggleSettings;

    public void CloseMenu()
    {
        // The counter is not reset here, so closing during Appearing counts the time already
        // spent, while closing from WaitingForInput starts from zero. The controls stay
        // interactable while the menu disappears.
        m_MenuState = SettingsMenuState.Disappearing;
    }

    private void Awake()
    {
        SetInteractable(false);
    }

    private void Update()
    {
        switch (m_MenuState)
        {
            case SettingsMenuState.Appearing:
                m_CurrentTransitionCount += Time.deltaTime;
                if (m_CurrentTransitionCount >= m_TransitionLength)
                {
                    m_CurrentTransitionCount = 0.0f;
                    SetInteractable(true);
                    m_MenuState = SettingsMenuState.WaitingForInput;
                }
                break;
            case SettingsMenuState.Disappearing:
                m_CurrentTransitionCount += Time.deltaTime;
                if (m_CurrentTransitionCount >= m_TransitionLength)
                {
                    LoadingManager.m_Instance.UnloadScene("SettingsScene", false);
                    // Moving to Unloading makes the switch fall to its default branch, so the
                    // unload is requested only once.
                    m_MenuState = SettingsMenuState.Unloading;
                }
                break;
            default:
                break;
        }
    }

    private void SetInteractable(bool interactableValue)
    {
        // Every entry in both arrays needs its control assigned, because each one is dereferenced.
        for (int i = 0; i < m_SliderSettings.Length; i++)
        {
            m_SliderSettings[i].m_Slider.interactable = interactableValue;
        }

        for (int i = 0; i < m_ToggleSettings.Length; i++)
        {
            m_ToggleSettings[i].m_Toggle.interactable = interactableValue;
        }
    }
}
