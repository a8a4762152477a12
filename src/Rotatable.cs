/*
 * While input is being received, sets the object's z rotation each frame to the angle from
 * GetRotationAngle whenever IsRotatable returns true. Both delegates must be assigned by another
 * component, as Sticker does in its Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rotatable : MonoBehaviour
{
    [HideInInspector]
    public RectTransform m_RectTransform;

    private void Update()
    {
        if (InputManager.GetIsReceivingInput())
        {
            if (IsRotatable())
            {
                transform.eulerAngles = new Vector3(0.0f, 0.0f, GetRotationAngle());
            }
        }
    }

    public delegate bool IsRotatableDelegate();
    public IsRotatableDelegate IsRotatable;

    public delegate float GetRotationAngleDelegate();
    public GetRotationAngleDelegate GetRotationAngle;
}
