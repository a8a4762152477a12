/*
 * The 3D counterpart of ItemGoalPair, with both references visible in the Inspector.
 */
using UnityEngine;

public class ItemGoalPair3D : MonoBehaviour
{
	public Item3D m_Item3D;
	public Goal3D m_Goal3D;

	public Match.MatchColour m_MatchColour;
	public Match.MatchShape m_MatchShape;
	public Match.MatchSize m_MatchSize;
}
