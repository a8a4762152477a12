/*
 * Tracks a 2D level's goals. On each completion it either hands off to EndlessModeManager or
 * checks whether every level goal is matched and activates timers keyed to the new completion
 * count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoalManager : MonoBehaviour
{
    public enum LevelType { Colour, Size, Mixed };
    private static LevelType m_CurrentLevelType;

    public static GoalManager m_Instance;

    public Goal[] m_AllLevelGoals;
    public int m_CurrentLevelIndex;
    public ActivationTiming[] m_ActivationTimings;
    public int m_NumberOfGoalsCompleted;
    private bool m_InEndlessMode;

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        if (EndlessModeManager.m_Instance != null)
        {
            m_InEndlessMode = true;
        }


        // Calls UpdateActivations once per timer, each call scanning all of them.
        foreach (ActivationTiming activationTiming in m_ActivationTimings)
        {
            UpdateActivations();
        }
    }

    public void GoalComplete(Item itemCompleted, Goal goalCompleted)
    {
        // Both sides are matched and deactivated before the branch, so endless mode receives them
        // already finished.
        bool levelCompleted = true;
        itemCompleted.m_Matchable.Matched();
        goalCompleted.m_Matchable.Matched();
        itemCompleted.m_ActivationTiming.Deactivate();
        goalCompleted.m_ActivationTiming.Deactivate();


        if (m_InEndlessMode)
        {
            EndlessModeManager.m_Instance.GoalCompleted(itemCompleted, goalCompleted);
        }
        else
        {
            // A level is complete only when every goal in m_AllLevelGoals reports matched.
            foreach (Goal goal in m_AllLevelGoals)
            {
                if (!goal.m_Matchable.IsMatched())
                {
                    levelCompleted = false;
                }
            }
            if (levelCompleted)
            {
                LevelComplete();
            }

            // The count rises after the completion check, so timers set to 1 activate after the
            // first completion.
            m_NumberOfGoalsCompleted++;
            UpdateActivations();
        }
    }

    /// <summary>
    /// Reported as GoalManager3D does. ModeSelect moves on from this level, which the level select
    /// may have picked.
    /// </summary>
    public void LevelComplete()
    {
        ModeSelect.m_Instance.SetCurrentLevel(m_CurrentLevelIndex);
        GameManager.LevelWasCompleted();
    }

    public void PauseButtonPressed()
    {
        GameManager.GameWasPaused();
        LoadingManager.m_Instance.LoadScene("PauseMenu");
    }

    public void LoadDifferentLevel(int levelIntToLoad, bool triggerFade)
    {
        // Destroys the parent object, then swaps scenes named "Level" plus the index.
        Destroy(transform.parent.gameObject);
        LoadingManager.m_Instance.UnloadScene("Level" + m_CurrentLevelIndex, triggerFade);
        LoadingManager.m_Instance.LoadScene("Level" + levelIntToLoad, triggerFade);
    }


    public void CloseLevel()
    {
        Destroy(transform.parent.gameObject);
    }


    public void UpdateActivations()
    {

        foreach (ActivationTiming timer in m_ActivationTimings)
        {
            // Activates only timers whose activation time equals the current completion count
            // exactly.
            if (timer.m_ActivationTime == m_NumberOfGoalsCompleted)
            {
                timer.Activate();
            }
        }
    }
}
