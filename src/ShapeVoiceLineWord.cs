/*
 * Words a shape voice line can name: five shapes, five colours, then three sizes.
 */
using UnityEngine;

public enum ShapeVoiceLineWord
{
    Triangle,
    Square,
    Pentagon,
    Star,
    Circle,
    BlueLight,
    OrangeLight,
    Pink,
    Green,
    VioletLight,
    Small,
    Medium,
    Large
}
