/*
 * Starts the chosen level: stores it in ModeSelect, then queues "Level" plus the index for loading
 * and LevelSelect for unloading, both with a fade.
 */
using UnityEngine;

public class LevelSelectManager : MonoBehaviour
{
    public void ChangeLevel(int indexOfLevelToLoad)
    {
        ModeSelect.m_Instance.SetCurrentLevel(indexOfLevelToLoad);
        // Load Level
        LoadingManager.m_Instance.LoadScene("Level" + indexOfLevelToLoad, true);
        // Close LevelSelect Scene
        LoadingManager.m_Instance.UnloadScene("LevelSelect", true);
    }

}
