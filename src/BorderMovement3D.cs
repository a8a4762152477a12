using UnityEngine;

/// <summary>
/// Moves a 3D level shape and bounces it inside the camera's view. (Skeleton: filled under issue 4.)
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
}
