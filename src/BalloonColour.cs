/// <summary>
/// Balloon colours in spawning order; BalloonGenerator wraps from Green back to Red.
/// </summary>
public enum BalloonColour
{
	Red,
	Yellow,
	Green
}
