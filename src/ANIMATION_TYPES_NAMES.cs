/// <summary>
/// Indices of a balloon's animations in its AnimatedSprite.
/// </summary>
public enum ANIMATION_TYPES_NAMES
{
	Idle,
	Pop
}
