/// <summary>
/// Splits sounds into effects and voice; Effect is zero and the default.
/// </summary>
public enum SoundType
{
    Effect,
    Voice
}
