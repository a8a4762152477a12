/*
 * Manages the sticker being moved, a fixed pool of Sticker objects and a rotation handle. A
 * sticker comes from the pool through AssignSticker when a bin icon is pressed, or is taken up
 * again through IsStickerPickedUp. When a sticker is dropped, ResolveNewPosition returns it to the
 * pool if it lies over an unusable or bin area. Otherwise it places the handle beside the sticker.
 * While a press that began on the rotation area is held, Update keeps the handle circling the
 * active sticker toward the pointer. On release it stores the direction from handle to sticker,
 * and GetRotationAngle turns the handle position into an angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickerGrabber : MonoBehaviour
{
    public static StickerGrabber m_Instance;

    public bool m_IsHoldingSticker;
    public Sticker m_ActiveSticker;
    public bool m_IsStickerFromStickerBin;
    public Vector3 m_CentreScreen;
    /// <summary>
    /// Pooled stickers and the handle are parked at this point to hide them.
    /// </summary>
    public Vector3 m_OffscreenPosition = new Vector3(9999, 9999, 9999);
    public Sticker[] m_StickerPool;
    public RectTransform m_RotationObject;
    private bool m_WasHoldingRotationObject;
    private bool m_HoldingRotationObject;

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            // Integer division, so a 1080x1920 screen gives (540, 960).
            m_CentreScreen = new Vector3(Screen.width / 2, Screen.height / 2);
        }
        else if (m_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void Update()
    {
        if (InputManager.GetIsReceivingInput())
        {
            // Only the press start is tested, so the hold goes on wherever the pointer moves until
            // release.
            if (StickerAreaManager.m_Instance.m_RotationArea.m_BoxCollider2D.OverlapPoint(InputManager.GetInputStartPosition()))
            {
                m_HoldingRotationObject = true;
            }

            if (m_HoldingRotationObject)
            {
                // Places the handle on a ring around the sticker, at a radius of sticker width
                // plus handle width, in the direction of the pointer. For example, widths 100 and
                // 40 with the pointer straight right put it 140 units right. Needs m_ActiveSticker
                // to be set.
                m_RotationObject.transform.position = m_ActiveSticker.transform.position + new Vector3(InputManager.GetCurrentInputPosition().x - m_ActiveSticker.m_RectTransform.position.x,
                    InputManager.GetCurrentInputPosition().y - m_ActiveSticker.m_RectTransform.position.y).normalized * (m_ActiveSticker.m_RectTransform.rect.width + m_RotationObject.rect.width);
            }
        }
        else
        {
            m_HoldingRotationObject = false;
        }

        // True only on the frame the hold ends. The stored vector points from the handle toward
        // the sticker.
        if (!m_HoldingRotationObject && m_WasHoldingRotationObject)
        {
            m_ActiveSticker.m_RotationObjectDirection = new Vector3(m_ActiveSticker.transform.position.x - m_RotationObject.transform.position.x,
                m_ActiveSticker.transform.position.y - m_RotationObject.transform.position.y, m_ActiveSticker.transform.position.z - m_RotationObject.transform.position.z).normalized;
        }
        // Remembers this frame's hold state so the next frame can detect a release.
        m_WasHoldingRotationObject = m_HoldingRotationObject;
    }

    public void RotateActiveSticker(int rotationDirection)
    {
        if (m_ActiveSticker != null)
        {
            m_ActiveSticker.m_RotationDirection = rotationDirection;
            m_ActiveSticker.m_IsRotating = true;
        }
    }

    public void StopRotatingActiveSticker()
    {
        if (m_ActiveSticker != null)
        {
            m_ActiveSticker.m_IsRotating = false;
        }
    }

    public bool IsStickerPickedUp(Sticker sticker)
    {
        // Refuses a pickup while another sticker or the rotation handle is held.
        if (!m_IsHoldingSticker && !m_HoldingRotationObject)
        {
            m_IsStickerFromStickerBin = false;
            sticker.transform.SetParent(StickerAreaManager.m_Instance.m_ActiveStickerBoard.transform);
            // Being the last sibling draws the sticker above the others on the board.
            sticker.transform.SetAsLastSibling();
            m_ActiveSticker = sticker;
            m_IsHoldingSticker = true;
            return true;
        }
        return false;
    }
    public void StickerDropped(Sticker sticker)
    {
        m_IsHoldingSticker = false;
        ResolveNewPosition(sticker);
    }

    public bool IsStickerRotatable(Sticker sticker)
    {
        if (sticker == m_ActiveSticker && m_HoldingRotationObject)
        {
            return true;
        }
        return false;
    }

    public bool IsStickerActive(Sticker sticker)
    {
        if (sticker == m_ActiveSticker)
        {
            return true;
        }
        return false;
    }

    // Checks if in unsuable region, if it is reset location, if not leave aside from vector size changes
    public void ResolveNewPosition(Sticker sticker)
    {
        bool returnToPool = false;
        // Tests the sticker's centre point, first against unusable areas and then against bin
        // areas. A hit in either sends the sticker back to the pool.
        foreach (StickerArea stickerArea in StickerAreaManager.m_Instance.m_UnusableStickerAreas)
        {
            if (!returnToPool && stickerArea.m_BoxCollider2D.OverlapPoint(sticker.m_RectTransform.position))
            {
                returnToPool = true;
            }
        }

        if (!returnToPool)
        {
            foreach (StickerArea stickerArea in StickerAreaManager.m_Instance.m_BinStickerAreas)
            {
                if (!returnToPool && stickerArea.m_BoxCollider2D.OverlapPoint(sticker.m_RectTransform.position))
                {
                    returnToPool = true;
                }
            }
        }

        if (returnToPool)
        {
            ResetSticker(sticker);
            // The handle is hidden with the sticker that was returned.
            m_RotationObject.transform.position = m_OffscreenPosition;
        }
        else
        {
            // When the stored direction still equals m_InitialVector, the handle goes along the
            // sticker's local right axis and a direction is derived from that. Otherwise the
            // stored direction is reused.
            if (m_ActiveSticker.m_RotationObjectDirection == m_ActiveSticker.m_InitialVector)
            {
                m_RotationObject.transform.position = m_ActiveSticker.transform.position + (m_ActiveSticker.transform.right * (m_ActiveSticker.m_RectTransform.rect.width + m_RotationObject.rect.width));
                m_ActiveSticker.m_RotationObjectDirection = new Vector3(m_ActiveSticker.transform.position.x - m_RotationObject.transform.position.x,
                m_ActiveSticker.transform.position.y - m_RotationObject.transform.position.y, m_ActiveSticker.transform.position.z - m_RotationObject.transform.position.z).normalized;
            }
            else
            {
                // The stored direction points from handle to sticker, so it is subtracted. For
                // example, (-1,0,0) puts the handle to the right of the sticker.
                m_RotationObject.transform.position = m_ActiveSticker.transform.position - (m_ActiveSticker.m_RotationObjectDirection * (m_ActiveSticker.m_RectTransform.rect.width + m_RotationObject.rect.width));
            }
        }
    }

    /// <summary>
    /// Returns the first unassigned sticker. When all are assigned it logs and returns null.
    /// </summary>
    public Sticker GetNextStickerFromPool()
    {
        for (int i = 0; i < m_StickerPool.Length; i++)
        {
            if (!m_StickerPool[i].m_Assigned)
            {
                return m_StickerPool[i];
            }
        }

        DebugManager.Log("Sticker limit reached", this);
        return null;
    }
    // Only used on pressing icon on sticker bin
    public void AssignSticker(Image image, Vector3 centrePostion)
    {
        // Nothing changes between the two GetNextStickerFromPool calls, so both return the same
        // sticker. A full pool makes this method do nothing.
        if (GetNextStickerFromPool() != null)
        {
            m_IsStickerFromStickerBin = true;
            m_ActiveSticker = GetNextStickerFromPool();
            // A pooled sticker may have been resized or rotated before, so its size, collider and
            // rotation are reset first.
            m_ActiveSticker.m_RectTransform.sizeDelta = m_ActiveSticker.m_StartSize;
            m_ActiveSticker.m_BoxCollider2D.size = m_ActiveSticker.m_StartSize;
            m_ActiveSticker.transform.rotation = Quaternion.identity;
            m_ActiveSticker.transform.SetParent(StickerAreaManager.m_Instance.m_ActiveStickerBoard.transform);
            m_ActiveSticker.transform.SetAsLastSibling();
            m_ActiveSticker.m_Assigned = true;
            m_ActiveSticker.m_Image.sprite = image.sprite;
            m_ActiveSticker.transform.position = centrePostion;
            m_ActiveSticker.m_Draggable.m_WasSelected = true;
            m_ActiveSticker.m_Draggable.m_IsBeingDragged = true;
            m_IsHoldingSticker = true;
        }
    }
    public void ResetStickerPool()
    {
        for (int i = 0; i < m_StickerPool.Length; i++)
        {
            ResetSticker(m_StickerPool[i]);
        }
        m_RotationObject.transform.position = m_OffscreenPosition;
    }
    public void ResetSticker(Sticker stickerToReset)
    {
        stickerToReset.transform.position = m_OffscreenPosition;
        // Detaching removes the sticker from the board until it is assigned again.
        stickerToReset.transform.SetParent(null);
        stickerToReset.m_Assigned = false;
        stickerToReset.m_RotationObjectDirection = new Vector3(-1, -1, -1);
    }

    public float GetRotationAngle(Sticker sticker)
    {
        // Atan2 of the offset from sticker to handle gives a value from -180 to 180 degrees. A
        // handle straight above gives 90, and one straight to the left gives 180.
        float angleRadians = Mathf.Atan2(m_RotationObject.transform.position.y - sticker.transform.position.y, m_RotationObject.transform.position.x - sticker.transform.position.x);
        float angleDegrees = (180 / Mathf.PI) * angleRadians;
        return angleDegrees;
    }
}
