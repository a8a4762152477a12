using UnityEngine;

/// <summary>
/// Drifts a 2D shape in a random direction at m_Speed units a second, turning it back from the
/// Border's edges so it stays inside. A speed of zero keeps the shape still.
/// </summary>
public class BorderMovement : MonoBehaviour
{
	public float m_Speed = 50.0f;

	private Vector3 m_Direction;
	private RectTransform m_RectTransform;

	private void Awake()
	{
		m_RectTransform = GetComponent<RectTransform>();
		m_Direction = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f).normalized;
	}

	public void Move()
	{
		// Worked out in the border's own space, where its rect is centred on it. A shape past an
		// edge only turns back, so one placed outside (endless mode's drops) is not pulled in.
		RectTransform border = Border.m_Instance.m_RectTransform;
		Vector3 position = border.InverseTransformPoint(transform.position);
		Vector2 limit = (border.rect.size - m_RectTransform.rect.size) / 2.0f;
		if ((position.x > limit.x && m_Direction.x > 0.0f) || (position.x < -limit.x && m_Direction.x < 0.0f))
		{
			m_Direction.x = -m_Direction.x;
		}
		if ((position.y > limit.y && m_Direction.y > 0.0f) || (position.y < -limit.y && m_Direction.y < 0.0f))
		{
			m_Direction.y = -m_Direction.y;
		}
		transform.position += m_Direction * m_Speed * Time.deltaTime;
	}
}
