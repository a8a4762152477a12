using Lift.Debugging;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;

public class ItemGrabber3D : MonoBehaviour
{
	public static ItemGrabber3D m_Instance;
	public bool m_IsHoldingItem = false;
	public Item3D m_ActiveItem;
	public Vector3 m_OffscreenPosition = new Vector3(9999.0f, 9999.0f, 9999.0f);
	public Vector3 m_CentreScreen;
	private Vector3 m_PickupPosition;

	private float m_GoalDistanceThreshold = 1.5f;
	public float m_ItemPickupDistanceThreshold = 5.0f;
	public Image[] m_ImagesToBlockGrabs = new Image[0];

	public List<Item3D> m_ItemList;

	/// <summary>
	/// Plane facing the camera at item depth, used to turn screen touches into world points.
	/// </summary>
	private Plane m_DepthPlane = new Plane(Vector3.back, DepthSettings.ITEM_POSITION_DEPTH);

	private Ray m_Ray;
	private Vector3 m_PointAlongRay;

	private float m_Enter;
	private int m_ItemIndex;
	private int m_ClosestItemIndex;

	private float m_ClosestItemDistance;

	private Vector3 m_PreviousPosition;

	private bool m_WasReceivingInput;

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
		else if (m_ActiveItem == null && m_IsHoldingItem)
		{
			// Cancel holding if we lost our active item
			m_IsHoldingItem = false;
		}
	}

	/// <summary>
	/// Runs after Update so every Draggable has added itself to m_ItemList this frame before it is
	/// read and cleared.
	/// </summary>
	public void LateUpdate()
	{
		// Only actually try to pick up the item if:
		// 1. We're in the Playing game state
		// 2. We have an item to pick up
		// 3. We're not already holding something
		if (GameManager.GetGameState() == GameManager.GameState.InGame && m_ItemList.Count > 0 && !m_IsHoldingItem)
		{
			m_ClosestItemIndex = 0;
			m_ClosestItemDistance = float.MaxValue;

			// Check to see if we released the screen last frame, and further if we started holding it this frame
			if (InputManager.GetIsReceivingInput() && !m_WasReceivingInput)
			{
				// Find the first available input of a id we can pick up
				Vector3[] inputPositions = InputManager.GetCurrentInputPositions();

				// We need to run this logic for each input, and grab the id for the closest
				Vector3 matchingInput = Vector3.zero;
				for (int i = 0; i < inputPositions.Length; i++)
				{
					m_ItemIndex = 0;
					bool blockedInput = false;

					// 1. Run a raycast to check if we can grab anything

					// raycast into the world from the finger press location
					m_Ray = Camera.main.ScreenPointToRay(inputPositions[i]);

					m_Enter = 0.0f;

					// If the ray misses the plane, m_PointAlongRay keeps its value from an earlier
					// touch.
					if (m_DepthPlane.Raycast(m_Ray, out m_Enter))
					{
						// Now we convert it into a point along the ray
						m_PointAlongRay = m_Ray.GetPoint(m_Enter);
					}

					// 2. Work out if any of the m_ItemList are withing m_ItemPickupDistanceThreshold of it (this is set when using the Match depth)

					foreach (Image image in m_ImagesToBlockGrabs)
					{
						// Touches over blocking UI images, such as the pause button, are skipped
						// for that touch.
						if (RectTransformUtility.RectangleContainsScreenPoint(image.rectTransform, inputPositions[i], Camera.main))
						{
							blockedInput = true;
						}
					}

					// If we were overlapping something (like the pause button) just cancel the input, basically.
					if (!blockedInput)
					{
						DebugManager.Log("Input wasn't blocked", this);
						foreach (Item3D item in m_ItemList)
						{
							// Closest item is tracked across all touches, and matchingInput
							// remembers which touch found it.
							if (Vector3.Distance(m_PointAlongRay, item.transform.position) < m_ClosestItemDistance)
							{
								m_ClosestItemDistance = Vector3.Distance(m_PointAlongRay, item.transform.position);
								m_ClosestItemIndex = m_ItemIndex;
								matchingInput = inputPositions[i];

								DebugManager.Log("index of input that was closest was " + i, m_Instance);
							}
							m_ItemIndex++;
						}
					}
				}

				// float.MaxValue remains when every touch was blocked, so nothing is picked up.
				if (m_ClosestItemDistance < m_ItemPickupDistanceThreshold)
				{
					// Binds InputManager to the finger that found the item, so later positions
					// follow that finger.
					InputManager.SetTouchAtPositionToCurrentID(matchingInput);

					// 3. If so, complete the normal routine for an Item Pickup
					m_ActiveItem = m_ItemList.ToArray()[m_ClosestItemIndex];

					m_IsHoldingItem = true;
					m_PickupPosition = m_ActiveItem.transform.position;
					m_PreviousPosition = m_PickupPosition;

					m_ActiveItem.SelectItem();

					// Audio Stuff
					LevelAudioManager.QueueAudioVoices(m_ActiveItem.m_Matchable);
				}
			}
		}

		// Reset this list every frame
		m_ItemList.Clear();
		m_WasReceivingInput = InputManager.GetIsReceivingInput();
	}

	public void AddItemToPickupList(Item3D item)
	{
		// Candidates are only collected during Playing.
		if (GameManager.GetGameState() == GameManager.GameState.InGame)
		{
			m_ItemList.Add(item);
		}
	}

	public void ItemDropped(Item3D item)
	{
		m_IsHoldingItem = false;

		ResolveNewPosition(item, true);
	}

	public bool IsItemActive(Item3D item)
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

	public void ResolveNewPosition(Item3D item, bool dropped)
	{
		// NOTE: updated to work on XY plane only
		// So calculate the distance with m_Z = 0.0f

		if (!item.m_Matchable.IsMatched())
		{
			bool foundGoal = false;

			Goal3D[] goals = GoalManager3D.m_Instance.m_AllLevelGoals;

			foreach (Goal3D goal in goals)
			{
				if (!foundGoal)
				{
					Vector3 tempGoalVector = goal.transform.position - item.transform.position;

					tempGoalVector.z = 0.0f;

					if (tempGoalVector.magnitude < m_GoalDistanceThreshold)
					{
						if (goal.CheckForMatch(item.m_Matchable))
						{
							foundGoal = true;
							GoalManager3D.m_Instance.GoalComplete(item, goal);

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

			if (dropped)
			{
				// Alright, so at this point, let's update the BorderMovement to take the new velocity direction and speed!
				Vector3 newDirection = m_ActiveItem.m_BorderMovement.m_Rigidbody2D.velocity;
				newDirection.z = 0.0f;
				// A still release keeps the direction the item had.
				if (newDirection != Vector3.zero)
				{
					m_ActiveItem.m_BorderMovement.m_MovementDirection = newDirection.normalized;
				}
				// Carries the release velocity into border movement, never slower than
				// m_MinimumSpeed.
				m_ActiveItem.m_BorderMovement.m_CurrentSpeed = Mathf.Max(m_ActiveItem.m_BorderMovement.m_Rigidbody2D.velocity.magnitude, m_ActiveItem.m_BorderMovement.m_MinimumSpeed);
			}
		}
	}
}
