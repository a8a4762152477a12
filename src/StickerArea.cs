/*
 * Tags a UI area with one of the area types and registers it in Start with the StickerAreaManager
 * singleton, which files it by type; the manager must already exist by then.
 */
using UnityEngine;

public class StickerArea : MonoBehaviour
{
    public enum StickerAreaType
    {
        Useable,
        Unuseable,
        Bin,
        NewSticker,
        Unclickable,
        Rotation,
    }

    public RectTransform m_RectTransform;
    public BoxCollider2D m_BoxCollider2D;
    public StickerAreaType m_StickerAreaType;

    private void Start()
    {
        StickerAreaManager.m_Instance.AddStickerArea(this);
    }
}
