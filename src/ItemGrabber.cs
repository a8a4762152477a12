using UnityEngine;

public class ItemGrabber : MonoBehaviour
{
	public static ItemGrabber m_Instance;
	public bool m_IsHoldingItem = false;
	public Item m_ActiveItem;
	/// <summary>
	/// Far-off position, unused in this class.
	/// </summary>
	public Vector3 m_OffscreenPosition = new Vector3(9999.0f, 9999.0f, 9999.0f);
	public Vector3 m_CentreScreen;
	private Vector3 m_PickupPosition;

	/// <summary>
	/// Distance in world units within which a held item snaps to a matching goal.
	/// </summary>
	private float m_DistanceThreshold = 60.0f;

	private void Awake()
	{
		// Singleton Setup
		if (m_Instance == null)
		{
			m_Instance = this;
			m_CentreScreen = new Vector3(Screen.width / 2, Screen.height / 2, 0.0f);
		}
		else if (m_Instance != this)
		{
			Destroy(gameObject);
		}
	}

	public void Update()
	{
		// If we release the item, we need a way to notify the GameManager that it's been released.

		// This could be done through a delegate event

		if (m_ActiveItem != null && m_IsHoldingItem)
		{
			ResolveNewPosition(m_ActiveItem, false);
		}
	}

	/// <summary>
	/// Only one item can be held; a second pickup is refused while holding.
	/// </summary>
	public bool TryPickUpItem(Item item)
	{
		if (m_IsHoldingItem)
		{
			return false;
		}
		else
		{
			m_ActiveItem = item;
			m_IsHoldingItem = true;
			m_PickupPosition = item.transform.position;
			return true;
		}
	}

	public void ItemDropped(Item item)
	{
		m_IsHoldingItem = false;

		ResolveNewPosition(item, true);
	}

	public bool IsItemActive(Item item)
	{
		if (item == m_ActiveItem)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void ResolveNewPosition(Item item, bool dropped)
	{
		// Check to see if it's in the correct position
		bool foundGoal = false;

		Goal[] goals = GoalManager.m_Instance.m_AllLevelGoals;

		// Stops at the first close enough matching goal; later goals are not checked.
		foreach (Goal goal in goals)
		{
			if (!foundGoal)
			{
				if (Vector3.Distance(goal.transform.position, item.transform.position) < m_DistanceThreshold)
				{
					if (goal.CheckForMatch(item.m_Matchable))
					{
						foundGoal = true;
						GoalManager.m_Instance.GoalComplete(item, goal);

						// We don't want to run this when we actually dropped the item, we're effectively doing this as an automatic drag and drop
						if (!dropped)
						{
							item.ForceDropped();
							m_IsHoldingItem = false;
						}
					}
				}
			}
		}

		// A drop without a match returns the item to where it was picked up.
		if (dropped)
		{
			if (!foundGoal)
			{
				item.transform.position = m_PickupPosition;
			}
		}
	}
}
