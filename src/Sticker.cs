/*
 * Links a sticker's Draggable and Rotatable to the StickerGrabber singleton, which decides whether
 * the sticker is picked up, whether it can rotate, what its angle is, and how drops are handled.
 * While the sticker is held as the grabber's active sticker, did not come from the bin and is not
 * rotatable, Update grows it a little each frame and reports a drop at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Sticker : MonoBehaviour
{
    public Draggable m_Draggable;
    public Holdable m_Holdable;
    public Rotatable m_Rotatable;
    public Image m_Image;
    public RectTransform m_RectTransform;
    public BoxCollider2D m_BoxCollider2D;
    public bool m_Assigned = false;
    [HideInInspector]
    public float m_StartWidth;
    [HideInInspector]
    public Vector2 m_StartSize;
    [HideInInspector]
    public float m_MaxWidth;

    public bool m_IsRotating = false;
    private float m_SizeIncreaseSpeed = 80.0f;
    [HideInInspector]
    public float m_MaxIncreaseMultiplier = 5.0f;

    private float m_RotationSpeed = 100.0f;

    [HideInInspector]
    public int m_RotationDirection = 1;

    public Vector3 m_RotationObjectDirection = new Vector3(-1.0f, -1.0f, -1.0f);
    public Vector3 m_InitialVector = new Vector3(-1.0f, -1.0f, -1.0f);

    private void Start()
    {
        m_Draggable.IsPickedUp = IsStickerPickedUp;
        m_Draggable.Dropped = StickerDropped;
        m_Rotatable.IsRotatable = IsRotatable;
        m_Rotatable.GetRotationAngle = GetRotationAngle;
        // The size limits come from the rect at Start: a start width of 100 with a multiplier of 5
        // caps growth at 500.
        m_StartSize = m_RectTransform.rect.size;
        m_StartWidth = m_RectTransform.rect.width;
        m_MaxWidth = m_StartWidth * m_MaxIncreaseMultiplier;
    }

    private void Update()
    {
        if (m_Holdable.m_IsBeingHeld && StickerGrabber.m_Instance.m_ActiveSticker == this && !StickerGrabber.m_Instance.m_IsStickerFromStickerBin && !IsRotatable())
        {
            // Growth adds 80 units a second to both axes, about 1.33 per frame at 60 fps. Once the
            // width reaches the cap, the next held frame snaps back to the start size, so a long
            // hold cycles.
            if (m_RectTransform.rect.width < m_MaxWidth)
            {
                float sizeIncrease = Time.deltaTime * m_SizeIncreaseSpeed;
                m_RectTransform.sizeDelta = new Vector2(m_RectTransform.sizeDelta.x + sizeIncrease, m_RectTransform.sizeDelta.y + sizeIncrease);
                m_BoxCollider2D.size = m_RectTransform.rect.size;
            }
            else
            {
                m_RectTransform.sizeDelta = m_StartSize;
                m_BoxCollider2D.size = m_RectTransform.rect.size;
            }

            // Every held frame also reports a drop and clears the drag flag, so a held sticker is
            // not dragged.
            StickerDropped();
            m_Draggable.m_IsBeingDragged = false;
        }
    }

    public bool IsStickerPickedUp()
    {
        return StickerGrabber.m_Instance.IsStickerPickedUp(this);
    }

    public void StickerDropped()
    {
        StickerGrabber.m_Instance.StickerDropped(this);
    }

    public bool IsRotatable()
    {
        return StickerGrabber.m_Instance.IsStickerRotatable(this);
    }

    public float GetRotationAngle()
    {
        return StickerGrabber.m_Instance.GetRotationAngle(this);
    }
}
