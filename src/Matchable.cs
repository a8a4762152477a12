using UnityEngine;

public class Matchable : MonoBehaviour
{
    public Match.MatchShape m_MatchShape;
    public Match.MatchColour m_MatchColour;
    public Match.MatchSize m_MatchSize;

    [HideInInspector]
    private bool m_Matched = false;


    /// <summary>
    /// One-way: nothing resets m_Matched, so a matched piece never passes CheckForMatch again.
    /// </summary>
    public void Matched()
    {
        m_Matched = true;
    }

    public bool IsMatched()
    {
        return m_Matched;
    }

}
