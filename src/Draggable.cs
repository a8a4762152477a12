using UnityEngine;

/// <summary>
/// Lets a touch that begins on the object's BoxCollider2D pick it up, drag it and drop it; the
/// owner decides through IsPickedUp and hears of the drop through Dropped.
/// </summary>
public class Draggable : MonoBehaviour
{
	public delegate bool IsPickedUpDelegate();
	public delegate void DroppedDelegateType();

	public IsPickedUpDelegate IsPickedUp;
	public DroppedDelegateType Dropped;
	public bool m_IsBeingDragged = false;
	public bool m_WasSelected = false;

	private BoxCollider2D m_BoxCollider2D;

	private void Start()
	{
		m_BoxCollider2D = GetComponent<BoxCollider2D>();
	}

	private void Update()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);

			// Only a touch that begins on the object picks it up, unless this press already selected
			// it, which lets a drag begun elsewhere carry on.
			if (!m_IsBeingDragged && (m_WasSelected || (touch.phase == TouchPhase.Began && m_BoxCollider2D.OverlapPoint(touch.position))))
			{
				if (IsPickedUp())
				{
					m_IsBeingDragged = true;
					m_WasSelected = true;
				}
			}

			if (m_IsBeingDragged)
			{
				transform.position = new Vector3(touch.position.x, touch.position.y, transform.position.z);
			}
		}
		else
		{
			m_WasSelected = false;
			if (m_IsBeingDragged)
			{
				m_IsBeingDragged = false;
				Dropped();
			}
		}
	}

	/// <summary>
	/// Ends the drag without calling Dropped, and the press can't pick the object up again.
	/// </summary>
	public void ForceDropped()
	{
		m_IsBeingDragged = false;
		m_WasSelected = false;
	}
}
