using UnityEngine;

/// <summary>
/// Lets a touch pick up and drag a 3D level item. (Skeleton: filled under issue 4.)
/// </summary>
public class Draggable3D : MonoBehaviour
{
	public delegate void PickupDelegate();
	public delegate void DropDelegate();

	public PickupDelegate AddItemToPickupList;
	public DropDelegate DroppedDelegate;

	public void DraggableSelected()
	{
	}

	public void DroppedInternal()
	{
	}
}
