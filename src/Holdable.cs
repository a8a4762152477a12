/*
 * Flags this element as held once a press has lasted longer than 0.2 seconds, stayed within 5
 * units of where it began and began inside this element's box collider; releasing or moving beyond
 * that distance clears the flag on the next Update.
 */
using Lift;
using Lift.Debugging;
using UnityEngine;

public class Holdable : MonoBehaviour
{
	public RectTransform m_RectTransform;
	public BoxCollider2D m_BoxCollider2D;
	public bool m_IsBeingHeld = false;

	private float m_TimeBeforeHeld = 0.2f;
	private float m_MovementDistanceThreshold = 5.0f;

	private void Start()
	{
		m_RectTransform = GetComponent<RectTransform>();
		m_BoxCollider2D = GetComponent<BoxCollider2D>();
	}

	private void Update()
	{
		if (InputManager.GetIsReceivingInput())
		{
			if (InputManager.GetCurrentInteractionLength() > m_TimeBeforeHeld &&
				Vector3.Distance(InputManager.GetCurrentInputPosition(), InputManager.GetInputStartPosition()) < m_MovementDistanceThreshold)
			{
				// Let's see if it overlaps with the raycast
				if (m_BoxCollider2D.OverlapPoint(InputManager.GetInputStartPosition()))
				{
					m_IsBeingHeld = true;
				}
			}
			else
			{
				m_IsBeingHeld = false;
			}
		}
		else
		{
			m_IsBeingHeld = false;
		}
	}
}
