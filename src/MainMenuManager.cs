using UnityEngine;

/// <summary>
/// Only the first instance is kept. Any later one destroys its whole GameObject.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    public static MainMenuManager m_Instance = null;

    public CanvasGroup m_MenuUI;

    public CanvasGroup m_ParentalLock;


    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        
    }

    /// <summary>
    /// The menu is hidden through its CanvasGroup rather than deactivated, so RestoreMenu can bring
    /// it back without reloading.
    /// </summary>
    public void ParentsButtonPressed()
    {
        //Disable main menu
        m_MenuUI.alpha = 0f; //this makes everything transparent
        m_MenuUI.interactable = false; //this prevents the user from interacting with your UI
        m_MenuUI.blocksRaycasts = false; //this prevents your UI elements from producing raycast hits

        // Show Parental Lock
        m_ParentalLock.alpha = 1f; //this makes everything visible
        m_ParentalLock.interactable = true; //this makes your UI interactive
        m_ParentalLock.blocksRaycasts = true; //this allows your UI to produce raycast hits
        LoadingManager.m_Instance.LoadScene("ParentLock");
    }

    /// <summary>
    /// The reverse of ParentsButtonPressed: the menu is shown and m_ParentalLock hidden again.
    /// </summary>
    public void RestoreMenu()
    {
        m_ParentalLock.alpha = 0f;
        m_ParentalLock.interactable = false;
        m_ParentalLock.blocksRaycasts = false;
        m_MenuUI.alpha = 1f; //this makes everything visible
        m_MenuUI.interactable = true; //this makes your UI interactive
        m_MenuUI.blocksRaycasts = true; //this allows your UI to produce raycast hits
    }

    public void ParentalLockComplete()
    {
        //unload menu and lock, load parental section
        LoadingManager.m_Instance.UnloadScene("MainMenu", true);
        // Each request takes its own slot. Both unloads are processed before the load starts.
        LoadingManager.m_Instance.UnloadScene("ParentLock", true);
        LoadingManager.m_Instance.LoadScene("ParentalSection", true);


    }

    /// <summary>
    /// For the buttons that lead to LevelSelect, EndlessLevel and MoreApps.
    /// </summary>
    public void OpenScene(string sceneName)
    {
        LoadingManager.m_Instance.UnloadScene("MainMenu", true);
        LoadingManager.m_Instance.LoadScene(sceneName, true);
    }

    public void SetMode(string Mode)
    {
        // Strings must match exactly. Any other value leaves the mode unchanged.
        switch(Mode)
        {
            case "Colour":
                {
                    ModeSelect.m_Instance.SetMode(ModeSelect.LevelType.Colour);
                    break;
                }
            case "Size":
                {
                    ModeSelect.m_Instance.SetMode(ModeSelect.LevelType.Size);
                    break;
                }
            case "Mixed":
                {
                    ModeSelect.m_Instance.SetMode(ModeSelect.LevelType.Mixed);
                    break;
                }
        }
    }

}
