/// <summary>
/// Disabled is the fader at rest with a clear screen; FadedIn holds the screen dark until the
/// fade-out is triggered.
/// </summary>
public enum FadeState
{
	Disabled,
	FadingIn,
	FadedIn,
	FadingOut
}
