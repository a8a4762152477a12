/*
 * Exposes a shared reference resolution of 2732 by 2048 as a static field.
 */
using UnityEngine;

public class ScreenSizer : MonoBehaviour
{
    public static Vector2 REFERENCE_RESOLUTION = new Vector2(2732.0f, 2048.0f);

}
