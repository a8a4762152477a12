using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Adds each missing manager as a component on this object, which persists across scene loads.
/// </summary>
public class ManagerLoader : MonoBehaviour
{
    public static ManagerLoader m_Instance = null;

    private GlobalManager m_GlobalManager;
    private InputManager m_InputManager;
    private LoadingManager m_LoadingManager;
    private AudioManager m_AudioManager;
    private StickerCollection m_StickerCollection;
    private LevelRecords m_LevelRecords;

    void Awake()
    {
        //If there is nothing in the Instance variable then load this object
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        //Else destroy this object
        else
        {
            // Destroy takes effect at end of frame, so the rest of Awake still runs here. The null
            // checks stop it adding second managers.
            Destroy(gameObject);
        }

        // Add InputManager to scene
        if (InputManager.Instance == null)
        {
            // AddComponent runs the new component's Awake immediately, so its instance is set
            // before the next check.
            m_InputManager = gameObject.AddComponent<InputManager>();
        }

        // Add LoadingManager to scene
        if (LoadingManager.m_Instance == null)
        {
            m_LoadingManager = gameObject.AddComponent<LoadingManager>();
        }

        if (StickerCollection.m_Instance == null)
        {
            m_StickerCollection = gameObject.AddComponent<StickerCollection>();
        }

        // UI input needs an EventSystem and an input module. Both are added only when no
        // EventSystem exists.
        if (EventSystem.current == null)
        {
            gameObject.AddComponent<EventSystem>();
            gameObject.AddComponent<StandaloneInputModule>();
        }

        if (LevelRecords.m_Instance == null)
        {
            m_LevelRecords = gameObject.AddComponent<LevelRecords>();
        }

        //Makes this the piece that exists forever
        DontDestroyOnLoad(gameObject);
    }

}
