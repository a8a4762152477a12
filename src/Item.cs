/*
 * Binds a UI item to the shared ItemGrabber. Start routes the Draggable's pick-up and drop
 * callbacks to the grabber, and each frame the item moves along the border unless it is the held
 * item or already matched.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    [HideInInspector]
    public BorderMovement m_BorderMovement = null;
    [HideInInspector]
    public Draggable m_Draggable = null;
    [HideInInspector]
    public Image m_Image = null;
    [HideInInspector]
    public RectTransform m_RectTransform = null;
    [HideInInspector]
    public BoxCollider2D m_BoxCollider2D = null;
    [HideInInspector]
    public Matchable m_Matchable = null;
    [HideInInspector]
    public ActivationTiming m_ActivationTiming = null;

    void Awake()
    {
        // The item starts inactive and does nothing until enabled.
        gameObject.SetActive(false);
    }

    void Start()
    {
        m_Draggable.IsPickedUp = IsItemPickedUp;
        m_Draggable.Dropped = ItemDropped;
    }

    void Update()
    {
        // Movement pauses only while this item is both the grabber's active item and being held.
        if (ItemGrabber.m_Instance.m_ActiveItem != this || ItemGrabber.m_Instance.m_IsHoldingItem == false)
        {
            if (m_Matchable.IsMatched() == false)
            {
                m_BorderMovement.Move();
            }
        }
    }

    public bool IsItemPickedUp()
    {
        // The grabber decides whether the pick-up succeeds.
        return ItemGrabber.m_Instance.TryPickUpItem(this);
    }

    public void ItemDropped()
    {
        ItemGrabber.m_Instance.ItemDropped(this);
    }

    public void ForceDropped()
    {
        m_Draggable.ForceDropped();
    }

    float m_Speed = 1.5f;
}
