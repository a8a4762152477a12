using UnityEngine;

/// <summary>
/// The shapes' scale for this screen. (Skeleton: filled under issue 4.)
/// </summary>
public static class DeviceScaling
{
	public static float GetDeviceScalingValue()
	{
		return 1f;
	}
}
