/*
 * Sets the title text to "Level " plus GoalManager's current level index on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTitle : MonoBehaviour
{
    public Text m_TitleText;

    public void Awake()
    {
        m_TitleText.text = "Level " + GoalManager.m_Instance.m_CurrentLevelIndex;
    }
}
