/*
 * Runs the pause and level-picker menu for both 2D and 3D play. When it is enabled while the game
 * is paused, it seeds a chosen level index from the goal manager that matches m_DimensionSetting,
 * and shows that index and the current difficulty marker. The arrow buttons step the index between
 * 1 and the game type's maximum, and the first press swaps the visible buttons to the change-level
 * set. Change Level starts the chosen level through ModeSelect. If the index is unchanged, it
 * resumes instead by setting the game to playing and unloading the PauseMenu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public enum Dimensions
    {
        Two,
        Three,
    }

    /// <summary>
    /// Picks whether every level lookup reads GoalManager or GoalManager3D, so it must match the
    /// kind of level the menu is paused over.
    /// </summary>
    public Dimensions m_DimensionSetting;

    private int m_LevelToChangeTo;

    public Text m_LevelText;

    public Text m_CentreText;

    public GameObject m_ChangeLevelButton;
    public GameObject m_StartNextLevelButton;
    public GameObject m_RestartLevelButton;
    public GameObject m_ResumeButton;
    public CanvasGroup m_CanvasGroup;

    public Image m_EasyDifficultyImage;
    public Image m_MediumDifficultyImage;
    public Image m_HardDifficultyImage;

    private void OnEnable()
    {
        // Outside the paused state nothing is seeded: the index keeps its previous value, and no
        // difficulty image is shown.
        if (GameManager.GetGameState() == GameManager.GameState.Paused)
        {
            if (m_DimensionSetting == Dimensions.Two)
            {
                // The level picker starts at the level being played, so pressing change level
                // without stepping the index resumes play.
                m_LevelToChangeTo = GoalManager.m_Instance.m_CurrentLevelIndex;
            }
            else
            {
                m_LevelToChangeTo = GoalManager3D.m_Instance.m_CurrentLevelIndex;
            }
            m_LevelText.text = m_LevelToChangeTo.ToString();

            // Only the matching image is switched on and none is switched off here, so all three
            // depend on starting inactive.
            switch (ModeSelect.m_Instance.m_CurrentDifficulty)
            {
                case ModeSelect.DifficultySetting.Easy:
                    m_EasyDifficultyImage.gameObject.SetActive(true);
                    break;
                case ModeSelect.DifficultySetting.Medium:
                    m_MediumDifficultyImage.gameObject.SetActive(true);
                    break;
                case ModeSelect.DifficultySetting.Hard:
                    m_HardDifficultyImage.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    public void PreviousLevelIndexButtonPressed()
    {
        DebugManager.Log("PreviousLevelIndexButtonPressed", this);
        SwapToChangeLevelButtons();
        // The lower bound is 1: from 2 one press gives 1, and later presses leave it at 1 while
        // still swapping the buttons.
        if (m_LevelToChangeTo > 1)
        {
            m_LevelToChangeTo--;
            m_LevelText.text = m_LevelToChangeTo.ToString();
        }
    }

    public void NextLevelIndexButtonPressed()
    {
        DebugManager.Log("NextLevelIndexButtonPressed", this);
        SwapToChangeLevelButtons();
        // The maximum is inclusive: with a maximum of 10, the index can reach 10 and then stays
        // there.
        if (m_LevelToChangeTo < ModeSelect.m_Instance.MaxLevelForGameType())
        {
            m_LevelToChangeTo++;
            m_LevelText.text = m_LevelToChangeTo.ToString();
        }
    }

    public void ResumeButtonPressed()
    {
        DebugManager.Log("ResumeButtonPressed", this);
        GameManager.PlayingGame();
        LoadingManager.m_Instance.UnloadScene("PauseMenu", false);
    }

    public void MainMenuButtonPressed()
    {
        GameManager.ReturnToMainMenu();
    }

    /// <summary>
    /// Compares against and passes the current level of the menu's dimension. If the index is
    /// unchanged, play resumes as with Resume.
    /// </summary>
    public void ChangeLevelButtonPressed()
    {
        int currentLevelIndex = m_DimensionSetting == Dimensions.Two ? GoalManager.m_Instance.m_CurrentLevelIndex : GoalManager3D.m_Instance.m_CurrentLevelIndex;
        if (currentLevelIndex != m_LevelToChangeTo)
        {
            // The menu is hidden before StartLevel is given the current index first and the target
            // second.
            m_CanvasGroup.alpha = 0.0f;
            DebugManager.Log("Change level button pressed", this);
            ModeSelect.m_Instance.StartLevel(currentLevelIndex, m_LevelToChangeTo);
        }
        else
        {
            GameManager.PlayingGame();
            LoadingManager.m_Instance.UnloadScene("PauseMenu", false);
        }
    }

    public void StartNextLevelButtonPressed()
    {
        //UnPause the game without completing it, so top UI elements appear
        GameManager.PlayingGame();
        m_CanvasGroup.alpha = 0.0f;
        // The LevelComplete scene is unloaded here, not PauseMenu, before ModeSelect refreshes the
        // main level.
        LoadingManager.m_Instance.UnloadScene("LevelComplete", false);

        ModeSelect.RefreshMainLevel();

        DebugManager.Log("StartNextLevelButtonPressed", this);
    }

    public void RestartLevelButtonPressed()
    {
        m_CanvasGroup.alpha = 0.0f;
        DebugManager.Log("RestartLevelButtonPressed", this);
        if (m_DimensionSetting == Dimensions.Two)
        {
            // The same index is passed as both source and target, so StartLevel reloads the level
            // being played.
            ModeSelect.m_Instance.StartLevel(GoalManager.m_Instance.m_CurrentLevelIndex, GoalManager.m_Instance.m_CurrentLevelIndex);
        }
        else
        {
            ModeSelect.m_Instance.StartLevel(GoalManager3D.m_Instance.m_CurrentLevelIndex, GoalManager3D.m_Instance.m_CurrentLevelIndex);
        }
    }

    public void SwapToChangeLevelButtons()
    {
        // Because of the activeInHierarchy check, only the first arrow press swaps buttons; the
        // restart button is left untouched either way.
        if (!m_ChangeLevelButton.activeInHierarchy)
        {
            m_ChangeLevelButton.SetActive(true);
            m_StartNextLevelButton.SetActive(false);
            m_ResumeButton.SetActive(false);
        }
    }

    public void SettingsButtonPressed()
    {
        LoadingManager.m_Instance.LoadScene("SettingsScene", false);
    }
}
