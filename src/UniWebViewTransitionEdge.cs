/// <summary>
/// Edges for a web view transition; None is zero and so the default.
/// </summary>
public enum UniWebViewTransitionEdge
{
	None,
	Top,
	Left,
	Bottom,
	Right
}
