using UnityEngine;

/// <summary>
/// The shapes' scale for this screen: 1 on screens of 10 inches or more, larger on smaller screens
/// so the shapes stay big enough for small fingers.
/// </summary>
public static class DeviceScaling
{
	private const float MAX_DEVICE_INCHES_FOR_SCALING = 10f;

	public static float GetDeviceScalingValue()
	{
		float deviceInches = new Vector2(Screen.width, Screen.height).magnitude / Screen.dpi;
		return Mathf.Max(1f, MAX_DEVICE_INCHES_FOR_SCALING / deviceInches);
	}
}
