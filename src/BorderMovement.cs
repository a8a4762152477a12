using UnityEngine;

/// <summary>
/// Drifts a 2D shape and keeps it inside the Border. (Skeleton: filled under issue 5.)
/// </summary>
public class BorderMovement : MonoBehaviour
{
	public void Move()
	{
	}
}
