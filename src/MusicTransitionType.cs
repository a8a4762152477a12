/// <summary>
/// Two music transition choices; PlayAfter is zero and so the default value.
/// </summary>
public enum MusicTransitionType
{
	PlayAfter,
	FadeImmediately
}
