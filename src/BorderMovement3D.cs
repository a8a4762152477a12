using UnityEngine;

/// <summary>
/// Moves a 3D level shape along m_MovementDirection at m_CurrentSpeed, turning it back at the edges
/// of the camera's view, while it is moving and not finished.
/// </summary>
public class BorderMovement3D : MonoBehaviour
{
	public ItemGoalPair3D m_GoalPair;
	public float m_CurrentSpeed;
	public float m_MaxSpeed;
	public float m_MinimumSpeed;
	public Vector3 m_MovementDirection;
	public bool m_Moving;
	public bool m_Finished;
	public PolygonCollider2D m_PolygonCollider;
	public Rigidbody2D m_Rigidbody2D;

	private void Update()
	{
		if (m_Moving && !m_Finished)
		{
			Vector3 viewportPoint = Camera.main.WorldToViewportPoint(transform.position);

			// Only a direction heading further out is turned, so a shape past an edge comes back
			// rather than turning every frame.
			if ((viewportPoint.x < 0.0f && m_MovementDirection.x < 0.0f) || (viewportPoint.x > 1.0f && m_MovementDirection.x > 0.0f))
			{
				m_MovementDirection.x = -m_MovementDirection.x;
			}
			if ((viewportPoint.y < 0.0f && m_MovementDirection.y < 0.0f) || (viewportPoint.y > 1.0f && m_MovementDirection.y > 0.0f))
			{
				m_MovementDirection.y = -m_MovementDirection.y;
			}

			transform.position += m_MovementDirection * m_CurrentSpeed * Time.deltaTime;
		}
	}
}
