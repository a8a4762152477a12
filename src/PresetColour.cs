/// <summary>
/// Preset colour choices; None is zero, so an unset field holds None.
/// </summary>
public enum PresetColour
{
	None,
	Home,
	StandardBlue
}
