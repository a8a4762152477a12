/// <summary>
/// Kinds of input gesture; Swipe is zero, so a default value is Swipe, not None.
/// </summary>
public enum InputType
{
    Swipe,
    Tap,
    Drag,
    None
}
