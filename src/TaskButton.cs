/*
 * A quest button that completes the current quest step when its text equals the step's name.
 * SetUpButton copies a Task's step index, sprite and text into the button. Awake registers the
 * click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskButton : MonoBehaviour
{
    [HideInInspector]
    public int m_StepIndex; 
    [HideInInspector]
    public Image m_ShapeImage;
    [HideInInspector]
    public Text m_InstructionText;
    [HideInInspector]
    public Button m_Button;

    public void Awake()
    {
        m_Button.onClick.AddListener(ButtonPressed);
    }

    public void SetUpButton(TaskButtonManager.Task task)
    {
        m_StepIndex = task.stepIndex;
        m_ShapeImage.sprite = task.shapeSprite;
        m_InstructionText.text = task.instructionText;
    }

    public void ButtonPressed()
    {
        // The match is made on the displayed text, not on m_StepIndex, so two buttons with the
        // same text act the same.
        if (m_InstructionText.text == QuestManager.m_Instance.GetCurrentStep().step)
        {
            QuestManager.m_Instance.StepComplete();
            DebugManager.Log("Success in here ", this);
        }
        else
        {
            DebugManager.Log("Failed in here ", this);
        }
    }
}
