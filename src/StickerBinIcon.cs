/*
 * Each icon in the sticker bin watches the current press. When the press began inside the icon's
 * collider and outside every unusable sticker area, the icon hands its image and position to
 * StickerGrabber once. Letting go of the input lets it trigger again.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickerBinIcon : MonoBehaviour
{
    [HideInInspector]
    public RectTransform m_RectTransform;
    [HideInInspector]
    public Image m_Image;
    [HideInInspector]
    public BoxCollider2D m_BoxCollider2D;

    private bool m_CanSelect;

    private bool m_Selected;

    // Update is called once per frame
    void Update()
    {
        if (InputManager.GetIsReceivingInput())
        {
            // Only the press start point is tested, so dragging across the icon later does not
            // select it.
            if (m_BoxCollider2D.OverlapPoint(InputManager.GetInputStartPosition()) && !m_Selected)
            {
                m_CanSelect = true;
                foreach (StickerArea stickerArea in StickerAreaManager.m_Instance.m_UnusableStickerAreas)
                {
                    if (stickerArea.m_BoxCollider2D.OverlapPoint(InputManager.GetInputStartPosition()))
                    {
                        // A start point inside any unusable area blocks selection, even though it
                        // also lies on this icon.
                        m_CanSelect = false;
                    }
                }

                if (m_CanSelect)
                {
                    StickerGrabber.m_Instance.AssignSticker(m_Image, this.transform.position);
                    // Stops AssignSticker from taking another pooled sticker every frame while the
                    // press is held.
                    m_Selected = true;
                }
            }
        }
        else
        {
            m_Selected = false;
        }
    }
}
