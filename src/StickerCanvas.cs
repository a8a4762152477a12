/*
 * Keeps one static instance, and any later copy destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickerCanvas : MonoBehaviour
{
    public static StickerCanvas m_Instance;

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else if(m_Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
