/*
 * Serializable set of five GlobalColours: primary and secondary for item and goal, plus interior
 * shadow.
 */
using System;
[Serializable]
public struct ShapeColours
{
	public GlobalColours m_ItemPrimaryColour;
	public GlobalColours m_ItemSecondaryColour;
	public GlobalColours m_GoalPrimaryColour;
	public GlobalColours m_GoalSecondaryColour;
	public GlobalColours m_InteriorShadowColour;
}
