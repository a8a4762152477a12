/*
 * Keeps one quest as an ordered array of steps and a counter into it. SetNewQuest copies the steps
 * and starts at step 0. Each StepComplete advances the counter, and reaching the array length
 * marks the quest complete and clears the steps. GetCurrentStep returns the step at the counter,
 * or an ID -1 placeholder when no step remains.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    public static QuestManager m_Instance;

    public int m_StepNumber;

    public struct Step
    {
        public int ID;
        public string step;

        public Step(int newID, string newStep)
        {
            ID = newID;
            step = newStep;
        }
    }

    Step[] m_QuestSteps;

    private bool m_IsQuestComplete = false;

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else if (m_Instance != this)
        {
            // A second instance removes its whole GameObject, and the first instance stays
            // registered.
            Destroy(gameObject);
        }
    }

    public void SetNewQuest(Step[] steps)
    {
        // Start new quest
        m_IsQuestComplete = false;

        m_StepNumber = 0; // Reset step number to 0

        // Store steps
        m_QuestSteps = new Step[steps.Length];
        for(int i = 0; i < steps.Length; i++)
        {
            m_QuestSteps[i] = steps[i];
        }
    }

    public void StepComplete()
    {
        m_StepNumber++;

        // Example: with 3 steps, the third StepComplete brings the counter to 3 and completes the
        // quest. Later calls just raise the counter from -1 while the steps stay null.
        if (m_QuestSteps != null && m_StepNumber == m_QuestSteps.Length)
        {
            QuestCompleted();

            // Reset Quest Values. Just in case another step it completed
            m_StepNumber = -1;
            m_QuestSteps = null;
        }
    }

    public void QuestCompleted()
    {
        m_IsQuestComplete = true;
        DebugManager.Log("quest completed", this);
    }

    public Step GetCurrentStep()
    {
        if(m_QuestSteps != null && m_StepNumber < m_QuestSteps.Length)
        {
            return m_QuestSteps[m_StepNumber];
        }
        else
        {
            return new QuestManager.Step(-1, "");
        }
    }

    public bool IsQuestComplete()
    {
        return m_IsQuestComplete;
    }
}
