using UnityEngine;

/// <summary>
/// Offers its item for pickup while a touch is down and nothing is held; once selected, carries it
/// with the touch on the item plane until the finger lifts.
/// </summary>
public class Draggable3D : MonoBehaviour
{
	public delegate void PickupDelegate();
	public delegate void DropDelegate();

	public PickupDelegate AddItemToPickupList;
	public DropDelegate DroppedDelegate;

	private BorderMovement3D m_BorderMovement;
	private bool m_Selected = false;
	private Plane m_DepthPlane = new Plane(Vector3.back, DepthSettings.ITEM_POSITION_DEPTH);

	private void Awake()
	{
		m_BorderMovement = GetComponent<BorderMovement3D>();
	}

	private void Update()
	{
		if (m_Selected)
		{
			if (InputManager.IsReceivingInputFromID(InputManager.GetCurrentInputID()))
			{
				Ray ray = Camera.main.ScreenPointToRay(InputManager.GetCurrentInputPosition());
				float enter;
				if (m_DepthPlane.Raycast(ray, out enter))
				{
					// The body covers the gap to the finger over the next frame, so on release its
					// velocity is the speed of the drag.
					m_BorderMovement.m_Rigidbody2D.velocity = (ray.GetPoint(enter) - transform.position) / Time.deltaTime;
				}
			}
			else
			{
				DroppedInternal();
			}
		}
		else if (Input.touchCount > 0 && !ItemGrabber3D.m_Instance.m_IsHoldingItem)
		{
			AddItemToPickupList();
		}
	}

	public void DraggableSelected()
	{
		m_Selected = true;
		m_BorderMovement.m_Moving = false;
	}

	/// <summary>
	/// The drop is reported while the body still has the drag's velocity, which is then cleared so
	/// that only the border movement carries the item on.
	/// </summary>
	public void DroppedInternal()
	{
		m_Selected = false;
		m_BorderMovement.m_Moving = true;
		DroppedDelegate();
		m_BorderMovement.m_Rigidbody2D.velocity = Vector2.zero;
	}
}
