/*
 * Defines the shapes, colours and sizes a matchable piece can take, and the test that decides
 * whether two pieces match.
 */
using UnityEngine;

public class Match : MonoBehaviour
{ 

    public enum MatchShape
    {
        Star,
        Square,
        Circle,
        Triangle,
        Pentagon
    };

    public enum MatchColour
    {
        BlueLight,
        OrangeLight,
        Pink,
        Green,
        VioletLight
    };

    public enum MatchSize
    {
        Small,
        Medium,
        Large
    };

    public static int SMALL_SIZE = 100;
    public static int MEDIUM_SIZE = 150;
    public static int LARGE_SIZE = 200;

    /// <summary>
    /// True only when both pieces are active and enabled, neither has been marked matched, and
    /// shape, colour and size are all equal. A difference in any one of these gives false.
    /// </summary>
    public static bool CheckForMatch(Matchable matchableObject1, Matchable matchableObject2)
    {
        if (matchableObject1.isActiveAndEnabled && matchableObject2.isActiveAndEnabled && !matchableObject1.IsMatched() 
            && !matchableObject2.IsMatched() && matchableObject1.m_MatchShape == matchableObject2.m_MatchShape 
            && matchableObject1.m_MatchColour == matchableObject2.m_MatchColour 
            && matchableObject1.m_MatchSize == matchableObject2.m_MatchSize)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
