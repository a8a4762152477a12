/// <summary>
/// Toolbar placement for a web view, top or bottom; Top is the default.
/// </summary>
public enum UniWebViewToolbarPosition
{
    Top,
    Bottom
}
