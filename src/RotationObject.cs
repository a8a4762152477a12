/*
 * Declares a Sticker field alongside Start and Update methods whose bodies are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RotationObject : MonoBehaviour
{
    Sticker m_LastStickerAttached;

    private void Start()
    {
        
    }
    private void Update()
    {
       
    }
}
