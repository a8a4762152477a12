using UnityEngine;

/// <summary>
/// Lets a touch pick up, drag and drop a 2D object. (Skeleton: filled under issue 5.)
/// </summary>
public class Draggable : MonoBehaviour
{
	public delegate bool IsPickedUpDelegate();
	public delegate void DroppedDelegateType();

	public IsPickedUpDelegate IsPickedUp;
	public DroppedDelegateType Dropped;
	public bool m_IsBeingDragged = false;
	public bool m_WasSelected = false;

	public void ForceDropped()
	{
	}
}
