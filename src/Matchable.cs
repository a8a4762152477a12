using UnityEngine;

public class Matchable : MonoBehaviour
{
    public Match.MatchShape m_MatchShape;
    public Match.MatchColour m_MatchColour;
    public Match.MatchSize m_MatchSize;

    [HideInInspector]
    private bool m_Matched = false;


    /// <summary>
    /// A matched piece never passes CheckForMatch again until ResetMatch, which endless mode calls
    /// when it puts the piece back into play.
    /// </summary>
    public void Matched()
    {
        m_Matched = true;
    }

    public void ResetMatch()
    {
        m_Matched = false;
    }

    public bool IsMatched()
    {
        return m_Matched;
    }

}
