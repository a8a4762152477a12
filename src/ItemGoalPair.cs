/*
 * Pairs an item with a goal under one colour, shape and size; only those three show in the
 * Inspector.
 */
using UnityEngine;

public class ItemGoalPair : MonoBehaviour
{
	[HideInInspector]
	public RectTransform m_RectTransform;
	[HideInInspector]
	public Item m_Item;
	[HideInInspector]
	public Goal m_Goal;

	public Match.MatchColour m_MatchColour;
	public Match.MatchShape m_MatchShape;
	public Match.MatchSize m_MatchSize;
}
