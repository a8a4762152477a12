/// <summary>
/// Eight directions listed counterclockwise from Right, so Up is 2, Left 4, Down 6.
/// </summary>
public enum SwipeDirection
{
    Right,
    UpRight,
    Up,
    UpLeft,
    Left,
    DownLeft,
    Down,
    DownRight
}
