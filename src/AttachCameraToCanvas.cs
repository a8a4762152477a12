/*
 * Points the canvas at the GlobalManager camera when it starts.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AttachCameraToCanvas : MonoBehaviour
{
	public Canvas m_Canvas;

	private void Start()
	{
		m_Canvas.worldCamera = GlobalManager.m_Instance.m_Camera;
	}
}
