/*
 * Hides itself on wake, moves its border every frame while its matchable is unmatched, and reports
 * whether another matchable matches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Goal : MonoBehaviour
{
    [HideInInspector] public RectTransform m_RectTransform;
    [HideInInspector] public Image m_Image;
    [HideInInspector] public Matchable m_Matchable;
    [HideInInspector] public ActivationTiming m_ActivationTiming;
    [HideInInspector] public bool m_Complete;
    [HideInInspector] public BorderMovement m_BorderMovement;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Update()
    {
        if (!m_Matchable.IsMatched())
        {
            m_BorderMovement.Move();
        }
    }

    public bool CheckForMatch(Matchable matchable)
    {
        // Returns false when no matchable has been assigned, so Match.CheckForMatch is never
        // called with a null target.
        return m_Matchable != null && Match.CheckForMatch(matchable, m_Matchable);
    }
}
