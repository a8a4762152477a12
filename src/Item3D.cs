using Lift.Debugging;
using UnityEngine;

/// <summary>
/// Floating item that is dragged, bounces on borders and, once matched, slides over then drops into
/// its goal.
/// </summary>
public class Item3D : MonoBehaviour
{
	public BorderMovement3D m_BorderMovement;
	public Draggable3D m_Draggable;
	public Matchable m_Matchable;
	public ActivationTiming m_ActivationTiming;

	public MeshFilter m_MeshFilter;
	public MeshRenderer m_MeshRenderer;

	public GameObject m_InteriorShadowObject;
	public GameObject m_ExteriorShadowObject;

	public float m_OverscaleValue = 1.05f;
	private Collider2D[] m_Collisions = new Collider2D[8];
	private ContactFilter2D m_ContactFilter;

	public PolygonCollider2D m_OverlapCollider;

	public TextureVariant m_CurrentTextureVariant;

	[HideInInspector]
	public QuadShadows m_QuadShadows;

	public float m_TestDeviceSize;

	private float m_FallDuration = 0.2f;

	private Goal3D m_GoalMatchedWith;

	public float m_LerpValue = 0.0f;

	public bool m_IsBeingHeld;
	public bool m_IsOverlappingGeometry;

	private void Awake()
	{
		// Only colliders on the "Goals" layer count for drop overlap checks.
		m_ContactFilter.layerMask = LayerMask.GetMask("Goals");
		m_ContactFilter.useLayerMask = true;

		// Draggable reports pickup candidates and drops back through these callbacks.
		m_Draggable.AddItemToPickupList = AddItemToPickupList;
		m_Draggable.DroppedDelegate = ItemDropped;

		m_ActivationTiming.m_TargetScale = Vector3.one * DeviceScaling.GetDeviceScalingValue() * m_OverscaleValue;
	}

	public void AddItemToPickupList()
	{
		// Items already animating or matched are kept off the pickup list.
		if (!m_Lerping && !m_Matchable.IsMatched())
		{
			ItemGrabber3D.m_Instance.AddItemToPickupList(this);
		}
	}

	public void ItemDropped()
	{
		ItemGrabber3D.m_Instance.ItemDropped(this);

		if (m_IsOverlappingGeometry)
		{
			// raycast to find the geometry we're overlapping with
			int numColliders = m_OverlapCollider.OverlapCollider(m_ContactFilter, m_Collisions);

			Vector3 sharedEdgePos = transform.position;			// Default to the middle of the item if we can't resolve
			float minDistance = -1.0f;
			bool foundGoal = false;

			// Only the first eight overlaps fit in m_Collisions; any more are ignored.
			for (int i = 0; i < numColliders; i++)
			{
				// Is the collision the goal we're trying to match with? If so, resolve that!
				if (m_Collisions[i].gameObject == m_BorderMovement.m_GoalPair.m_Goal3D.gameObject)
				{
					foundGoal = true;
					GoalManager3D.m_Instance.GoalComplete(this, m_BorderMovement.m_GoalPair.m_Goal3D);
				}
				else
				{
					// Check the distance to the borders overlap!
					float distance = (transform.position - m_Collisions[i].transform.position).magnitude;

					// A negative minimum marks that no candidate has been taken yet.
					if (minDistance < 0.0f || distance < minDistance)
					{
						minDistance = distance;
						sharedEdgePos = m_Collisions[i].transform.position;
					}
				}
			}

			if (!foundGoal)
			{
				// if we found the goal don't do anything. Phew.
				// otherwise work out where the shared edge position is and point it at the colour of whichever one we overlapped
				Vector3 awayVector = transform.position - sharedEdgePos;
				// Z is flattened so the push-away stays in the play plane.
				awayVector.z = 0.0f;
				awayVector.Normalize();

				// Pushed off the wrong goal at half maximum speed.
				m_BorderMovement.m_CurrentSpeed = m_BorderMovement.m_MaxSpeed / 2.0f;
				m_BorderMovement.m_MovementDirection = awayVector;
			}
		}
		else
		{
			gameObject.layer = 9;
		}

		// We did not collide with the VisualBorder, so treat this like we are just holding something generally
		m_IsBeingHeld = true;
	}

	public void ForceDropped()
	{
		m_Draggable.DroppedInternal();
	}

	/// <summary>
	/// Restarting a lerp keeps m_CurrentLerpCount, which is only reset when a lerp finishes.
	/// </summary>
	public void StartLerpTowards(Vector3 positionToLerpTo, float lerpDuration)
	{
		m_StartLerpPosition = transform.position;
		m_EndLerpPosition = positionToLerpTo;
		m_Lerping = true;
		m_CurrentLerpDuration = lerpDuration;
	}

	public void MatchedWith(Goal3D goal)
	{
		// Keeps the item's own depth so the first leg moves only in XY; the fall leg follows.
		StartLerpTowards(new Vector3(goal.transform.position.x, goal.transform.position.y, transform.position.z), 0.3f);
		m_GoalMatchedWith = goal;
	}

	public void SelectItem()
	{
		gameObject.layer = 11;

		m_Draggable.DraggableSelected();

		m_IsBeingHeld = false;
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		m_IsOverlappingGeometry = true;
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		// Need to differentiate the OnTriggerExit when we leave the screen
		// We can do this by raycasting:
		// Work out if we're overlapping with something around us

		// We need to use a separate layer for both the Outer border and the goal areas
			
		if (m_BorderMovement.m_PolygonCollider.IsTouchingLayers(LayerMask.GetMask("Goals")))
		{
			// Check if we're overlapping with a goal, and not just an item
			bool foundGoal = false;
			int numColliders = m_OverlapCollider.OverlapCollider(m_ContactFilter, m_Collisions);
			for (int i = 0; i < numColliders; i++)
			{
				// This compares a GameObject with a Goal3D component.
				if (m_Collisions[i].gameObject != m_BorderMovement.m_GoalPair.m_Goal3D)
				{
					foundGoal = true;
				}
			}

			if (!foundGoal)
			{
				// We're leaving the visual borders
				m_IsOverlappingGeometry = false;
			}
		}
		else
		{
			// We're no longer touching the goal!
			m_IsOverlappingGeometry = false;
		}

		// Items still overlapping geometry keep their selected layer until they leave it.
		if (!m_IsOverlappingGeometry && m_IsBeingHeld)
		{
			// We can pick this up from anywhere rn
			gameObject.layer = 9;
		}
	}

	private bool m_Lerping = false;
	private Vector3 m_EndLerpPosition;
	private Vector3 m_StartLerpPosition;
	private float m_CurrentLerpCount = 0.0f;
	private float m_CurrentLerpDuration = 0.0f;
	private bool m_Falling = false;

	private void Update()
	{
		if (m_Lerping)
		{
			m_CurrentLerpCount += Time.deltaTime;

			// A zero duration gives an infinite ratio, but the branch below then snaps straight to
			// the end.
			float lerpVal = m_CurrentLerpCount / m_CurrentLerpDuration;

			if (m_CurrentLerpCount >= m_CurrentLerpDuration)
			{
				lerpVal = 1.0f;
				m_CurrentLerpCount = 0.0f;
				m_Lerping = false;

				transform.position = m_EndLerpPosition;

				// First leg ends over the goal; a matched item then falls, and the fall leg ends
				// by playing audio and deactivating both item and goal.
				if (!m_Falling)
				{
					if (m_Matchable.IsMatched())
					{
						// We've hit our position, now fall to our goals position
						m_Falling = true;

						// Shrink it's exterior shadow
						m_QuadShadows.ShrinkExtShadow(m_FallDuration);

						StartLerpTowards(m_GoalMatchedWith.transform.position, m_FallDuration);
					}
				}
				else
				{
					LevelAudioManager.PlayGoalCompleteAudio(m_Matchable);

					m_ActivationTiming.Deactivate();
					m_GoalMatchedWith.m_ActivationTiming.Deactivate();
				}
			}
			else
			{
				transform.position = Vector3.Lerp(m_StartLerpPosition, m_EndLerpPosition, lerpVal);
			}
		}
	}
}
