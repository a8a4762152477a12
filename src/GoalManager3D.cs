/*
 * Tracks a 3D level's goals. A completed pair has its movement stopped and its colliders disabled.
 * Level completion is reported only once every goal object has left the hierarchy, which Update
 * polls for. RestartGoals rebuilds the goal and timer arrays from a new set of pairs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoalManager3D : MonoBehaviour
{
    public enum LevelType { Colour, Size, Mixed };
    private static LevelType m_CurrentLevelType;

    public static GoalManager3D m_Instance;

    public Goal3D[] m_AllLevelGoals;
    public int m_CurrentLevelIndex;
    public ActivationTiming[] m_ActivationTimings;
    public int m_NumberOfGoalsCompleted;
    private bool m_InEndlessMode;
    public bool m_WaitingToCompleteLevel;
    public bool m_TestingMode;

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
    }


    private void Update()
    {
        // Waits until every goal object is inactive in the hierarchy before reporting, then clears
        // the flag so the report happens once.
        if (m_WaitingToCompleteLevel)
        {
            bool levelComplete = true;
            foreach (Goal3D goal in m_AllLevelGoals)
            {
                if (goal.gameObject.activeInHierarchy)
                {
                    levelComplete = false;
                }
            }
            if (levelComplete)
            {
                m_WaitingToCompleteLevel = false;
                GameManager.LevelWasCompleted();
            }
        }
    }

    public void GoalComplete(Item3D itemCompleted, Goal3D goalCompleted)
    {
        bool levelCompleted = true;
        itemCompleted.m_Matchable.Matched();
        goalCompleted.m_Matchable.Matched();

        // Stops both sides, zeroes the item's velocity and disables both colliders so the pair
        // cannot collide again.
        goalCompleted.m_BorderMovement3D.m_Moving = false;
        itemCompleted.m_BorderMovement.m_Moving = false;

        itemCompleted.m_BorderMovement.m_Rigidbody2D.velocity = Vector3.zero;

        goalCompleted.m_BorderMovement3D.m_Finished = true;
        itemCompleted.m_BorderMovement.m_Finished = true;

        goalCompleted.m_BorderMovement3D.m_PolygonCollider.enabled = false;
        itemCompleted.m_BorderMovement.m_PolygonCollider.enabled = false;

        itemCompleted.MatchedWith(goalCompleted);

        if (!m_InEndlessMode)
        {
            foreach (Goal3D goal in m_AllLevelGoals)
            {
                if (!goal.m_Matchable.IsMatched())
                {
                    levelCompleted = false;
                }
            }

            // Only arms the wait; Update reports completion later.
            m_WaitingToCompleteLevel = levelCompleted;

            m_NumberOfGoalsCompleted++;
            UpdateActivations();
        }
    }

    public void PauseButtonPressed()
    {
        GameManager.GameWasPaused();
        LoadingManager.m_Instance.LoadScene("PauseMenu");
    }

    public void UpdateActivations()
    {

        foreach (ActivationTiming timer in m_ActivationTimings)
        {
            if (timer.m_ActivationTime == m_NumberOfGoalsCompleted)
            {
                timer.Activate();
            }
        }
    }

    public void RestartGoals(ItemGoalPair3D[] pairs)
    {
        m_NumberOfGoalsCompleted = 0;
        m_WaitingToCompleteLevel = false;

        m_AllLevelGoals = new Goal3D[pairs.Length];
        // Two timers per pair: the goal's at the even index and the item's at the odd one. Three
        // pairs give six timers, indices 0 to 5.
        m_ActivationTimings = new ActivationTiming[pairs.Length * 2];

        for (int i = 0; i < pairs.Length; i++)
        {
            m_AllLevelGoals[i] = pairs[i].m_Goal3D;
            m_ActivationTimings[i * 2] = pairs[i].m_Goal3D.m_ActivationTiming;
            m_ActivationTimings[(i * 2) + 1] = pairs[i].m_Item3D.m_ActivationTiming;
        }

        // With the count reset to 0, this activates the timers whose activation time is 0.
        UpdateActivations();
    }
}
