using UnityEngine;

/// <summary>
/// Single-instance registry of sticker areas, grouped by type.
/// </summary>
public class StickerAreaManager : MonoBehaviour
{
    public static StickerAreaManager m_Instance;

    //An array of useable areas
    public StickerArea[] m_UsableStickerAreas;

    //Array of unusuable stickerAreas
    public StickerArea[] m_UnusableStickerAreas;

    //The bin for stickers
    public StickerArea[] m_BinStickerAreas;

    public StickerArea[] m_NewStickerAreas;

    public StickerArea[] m_UnclickableAreas;

    public StickerArea m_RotationArea;

    //Active sticker board (used when we have multiple useable areas)
    public StickerArea m_ActiveStickerBoard;

    //Used exclusively on the level building side of things
    public GameObject m_BinContainer;
    
    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else if (m_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Each call grows its array by one. Registering the same area twice stores it twice. Useable
    /// and Rotation keep only the most recently added area.
    /// </summary>
    public void AddStickerArea(StickerArea stickerAreaToAdd)
    {
        switch (stickerAreaToAdd.m_StickerAreaType)
        {
            case StickerArea.StickerAreaType.Useable:

                m_ActiveStickerBoard = stickerAreaToAdd;

                break;
            case StickerArea.StickerAreaType.Unuseable:

                //If this is the first unuseable sticker area we add we need to create a new array
                if (m_UnusableStickerAreas.Length <= 0)
                {
                    m_UnusableStickerAreas = new StickerArea[1];
                    m_UnusableStickerAreas[0] = stickerAreaToAdd;
                }
                else
                {
                    //Create a new array that is 1 bigger than the array currently contains
                    StickerArea[] tempArea = new StickerArea[m_UnusableStickerAreas.Length + 1];

                    //Transfer original data to the temp array
                    for (int i = 0; i < m_UnusableStickerAreas.Length; i++)
                    {
                        tempArea[i] = m_UnusableStickerAreas[i];
                    }

                    //Assign new data to the last slot
                    int lastIndex = tempArea.Length - 1;
                    tempArea[lastIndex] = stickerAreaToAdd;

                    //transfer tempArea to the original array
                    m_UnusableStickerAreas = tempArea;
                }

                break;
            case StickerArea.StickerAreaType.Bin:

                //If this is the first bin sticker area we add we need to create a new array
                if (m_BinStickerAreas.Length <= 0)
                {
                    m_BinStickerAreas = new StickerArea[1];
                    m_BinStickerAreas[0] = stickerAreaToAdd;
                }
                else
                {
                    //Create a new array that is 1 bigger than the array currently contains
                    StickerArea[] tempArea = new StickerArea[m_BinStickerAreas.Length + 1];

                    //Transfer original data to the temp array
                    for (int i = 0; i < m_BinStickerAreas.Length; i++)
                    {
                        tempArea[i] = m_BinStickerAreas[i];
                    }

                    //Assign new data to the last slot
                    int lastIndex = tempArea.Length - 1;
                    tempArea[lastIndex] = stickerAreaToAdd;

                    //transfer tempArea to the original array
                    m_BinStickerAreas = tempArea;
                }

                break;
            case StickerArea.StickerAreaType.NewSticker:

                //If this is the first newsticker sticker area we add we need to create a new array
                if (m_NewStickerAreas.Length <= 0)
                {
                    m_NewStickerAreas = new StickerArea[1];
                    m_NewStickerAreas[0] = stickerAreaToAdd;
                }
                else
                {
                    //Create a new array that is 1 bigger than the array currently contains
                    StickerArea[] tempArea = new StickerArea[m_NewStickerAreas.Length + 1];

                    //Transfer original data to the temp array
                    for (int i = 0; i < m_NewStickerAreas.Length; i++)
                    {
                        tempArea[i] = m_NewStickerAreas[i];
                    }

                    //Assign new data to the last slot
                    int lastIndex = tempArea.Length - 1;
                    tempArea[lastIndex] = stickerAreaToAdd;

                    //transfer tempArea to the original array
                    m_NewStickerAreas = tempArea;
                }

                break;
            case StickerArea.StickerAreaType.Unclickable:

                //If this is the first unclickable sticker area we add, we need to create a new array
                if (m_UnclickableAreas.Length <= 0)
                {
                    m_UnclickableAreas = new StickerArea[1];
                    m_UnclickableAreas[0] = stickerAreaToAdd;
                }
                else
                {
                    //Create a new array that is 1 bigger than the array currently contains
                    StickerArea[] tempArea = new StickerArea[m_UnclickableAreas.Length + 1];

                    //Transfer original data to the temp array
                    for (int i = 0; i < m_UnclickableAreas.Length; i++)
                    {
                        tempArea[i] = m_UnclickableAreas[i];
                    }

                    //Assign new data to the last slot
                    int lastIndex = tempArea.Length - 1;
                    tempArea[lastIndex] = stickerAreaToAdd;

                    //transfer tempArea to the original array
                    m_UnclickableAreas = tempArea;
                }
                break;
            case StickerArea.StickerAreaType.Rotation:
                m_RotationArea = stickerAreaToAdd;
                break;
            default:
                break;
        }
    }
}
