/// <summary>
/// Shared depths of the 3D level.
/// </summary>
public static class DepthSettings
{
	public const float ITEM_POSITION_DEPTH = 0f;
}
