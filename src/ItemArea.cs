/*
 * Describes a screen area by its type and an optional Matchable; CheckForMatch returns false when
 * no Matchable is assigned and otherwise defers to Match.CheckForMatch.
 */
using Lift.Debugging;
using UnityEngine;

public class ItemArea : MonoBehaviour
{
	public enum ItemAreaType
	{
		Useable,
		Goal,
		Unclickable,

	};

	public RectTransform m_RectTransform;
	public BoxCollider2D m_BoxCollider2D;

	public ItemAreaType m_ItemAreaType;

	public Matchable m_Matchable;
	
	private void Start()
	{
		
	}

	public bool CheckForMatch(Matchable matchable)
	{
		if (m_Matchable != null)
		{
			return Match.CheckForMatch(matchable, m_Matchable);
		}

		return false;
	}
}
