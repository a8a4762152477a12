/*
 * Queues scene loads and unloads by build index and runs them one at a time from Update, behind a
 * screen fade. Three fixed-size slot arrays, where -1 means empty, hold pending unloads, pending
 * loads, and loads that are ready but held before activation. m_AsyncOperations shares its slot
 * index with the load arrays. On each frame with no fade running, pending unloads are handled
 * first, then loads, then activation, so an unload queued after a load still runs before it. Ready
 * scenes stay held until every queued load is ready, then all are activated together and the fade
 * is taken out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    public static LoadingManager m_Instance = null;

    //Tracks if scenes are queued for loading or unloading
    public bool m_HasScenesToLoad = false;
    public bool m_HasScenesToUnload = false;

    /// <summary>
    /// Set by ReloadScene and read once the unload queue empties, when m_SceneToReload is queued
    /// for loading again without a fade.
    /// </summary>
    private bool m_ReloadingScenes = false;
    private string m_SceneToReload;

    /// <summary>
    /// These two flags act as locks, so at most one async load and one async unload are started at
    /// a time. The load lock opens when that load reaches its ready point; the unload lock opens in
    /// OnSceneUnloaded.
    /// </summary>
    public bool m_IsLoadingScene = false;
    public bool m_IsUnloadingScene = false;
    /// <summary>
    /// Set when a load reaches its ready point; cleared only after activation, once the fade has
    /// returned to Disabled.
    /// </summary>
    public bool m_HasScenesToFinishLoading = false;

    //Size of the scene queues
    public int m_SceneLoadCap = 10;

    //Tracks scenes for loading  
    public int m_SceneBeingLoaded = 0;

    //Queues of scenes to load, finish loading and unload
    public int[] m_ScenesIndexToBeLoaded;
    /// <summary>
    /// A slot here keeps the index of the m_ScenesIndexToBeLoaded slot it came from, so
    /// m_AsyncOperations at that index still holds its operation when activation is released.
    /// </summary>
    public int[] m_ScenesIndexToFinishLoading;
    public int[] m_ScenesIndexToBeUnloaded;

    //Load/Unload operations
    private AsyncOperation[] m_AsyncOperations;

    public static string s_MainLevelScene = "MainLevelScene";


    /// <summary>
    /// Only the first instance registers the unload callback and builds the buffers, and a later
    /// copy destroys its whole GameObject. The buffers take their size from m_SceneLoadCap as it
    /// stands at Awake.
    /// </summary>
    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            // The handler clears m_IsUnloadingScene, which is what lets the next queued unload
            // start.
            SceneManager.sceneUnloaded += OnSceneUnloaded;

            //Sets buffers for scenes
            m_ScenesIndexToBeLoaded = new int[m_SceneLoadCap];
            for (int i = 0; i < m_ScenesIndexToBeLoaded.Length; i++)
            {
                // -1 marks an empty slot in every queue of this class.
                m_ScenesIndexToBeLoaded[i] = -1;
            }

            m_ScenesIndexToBeUnloaded = new int[m_SceneLoadCap];
            for (int i = 0; i < m_ScenesIndexToBeUnloaded.Length; i++)
            {
                m_ScenesIndexToBeUnloaded[i] = -1;
            }

            m_ScenesIndexToFinishLoading = new int[m_SceneLoadCap];
            for (int i = 0; i < m_ScenesIndexToFinishLoading.Length; i++)
            {
                m_ScenesIndexToFinishLoading[i] = -1;
            }

            //Sets buffers for async operations
            m_AsyncOperations = new AsyncOperation[m_SceneLoadCap];
            for (int i = 0; i < m_AsyncOperations.Length; i++)
            {
                // Filled so that no slot of m_AsyncOperations is null before a load assigns its
                // own operation.
                m_AsyncOperations[i] = new AsyncOperation();
            }

        }
        else if (m_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // All queue work pauses while a fade runs, so with triggerFade the screen is covered
        // before anything is unloaded or loaded.
        if (!FadeController.IsCurrentlyFading())
        {
            //Scene unloading{
            if (m_HasScenesToUnload)
            {
                // Stays true only if this pass finds no still-loaded queued scene and no unload in
                // flight.
                bool noScenesLeftToUnload = true;

                for (int i = 0; i < m_ScenesIndexToBeUnloaded.Length; i++)
                {
                    // While one unload is in flight, every later slot counts as pending, so the
                    // queue is not declared empty until OnSceneUnloaded fires.
                    if (m_IsUnloadingScene == false)
                    {
                        if (m_ScenesIndexToBeUnloaded[i] != -1)
                        {
                            // A slot is cleared only when its scene is found no longer loaded,
                            // which for a scene being unloaded happens on a later pass. Example
                            // with queue [4, 6]: a pass starts unloading 4; after its callback,
                            // the next pass clears 4 and starts 6; after 6's callback a pass
                            // clears 6 and ends the stage.
                            if (SceneManager.GetSceneByBuildIndex(m_ScenesIndexToBeUnloaded[i]).isLoaded)
                            {
                                SceneManager.UnloadSceneAsync(m_ScenesIndexToBeUnloaded[i]);
                                m_IsUnloadingScene = true;
                                noScenesLeftToUnload = false;
                            }
                            else
                            {
                                m_ScenesIndexToBeUnloaded[i] = -1;
                            }
                        }
                    }
                    else
                    {
                        noScenesLeftToUnload = false;
                    }
                }

                //Once all scenes are unloaded
                if (noScenesLeftToUnload)
                {
                    // The reload is queued here, after the old copy is gone; while it is still
                    // loaded the load stage would find it loaded and drop it from the queue.
                    m_HasScenesToUnload = false;
                    // A reloaded scene is queued back once its unload has finished.
                    if (m_ReloadingScenes)
                    {
                        m_ReloadingScenes = false;
                        LoadScene(m_SceneToReload, false);
                    }
                }
            }
            //} Scene unloading

            //Scene loading{
            else if (m_HasScenesToLoad)
            {
                // Stays true only if no load is in flight and no new one starts during this pass.
                bool noScenesLeftToLoad = true;

                for (int i = 0; i < m_ScenesIndexToBeLoaded.Length; i++)
                {
                    //Checks if any scenes need to be loaded
                    if (m_IsLoadingScene == false)
                    {
                        if (m_ScenesIndexToBeLoaded[i] != -1)
                        {
                            // A scene that is already loaded is dropped from the queue instead of
                            // being loaded a second time.
                            if (!SceneManager.GetSceneByBuildIndex(m_ScenesIndexToBeLoaded[i]).isLoaded)
                            {
                                m_SceneBeingLoaded = m_ScenesIndexToBeLoaded[i];
                                // Loaded additively, with activation held so the scene stays
                                // inactive until the finish stage releases it.
                                m_AsyncOperations[i] = SceneManager.LoadSceneAsync(m_ScenesIndexToBeLoaded[i], LoadSceneMode.Additive);
                                m_AsyncOperations[i].allowSceneActivation = false;
                                m_IsLoadingScene = true;
                                noScenesLeftToLoad = false;
                            }
                            else
                            {
                                m_ScenesIndexToBeLoaded[i] = -1;
                            }

                        }
                    }
                    else
                    {
                        noScenesLeftToLoad = false;
                    }

                    //Once scene is ready, add to wait list and clear scene to be loaded
                    if (m_SceneBeingLoaded != -1)
                    {
                        if (m_ScenesIndexToBeLoaded[i] == m_SceneBeingLoaded)
                        {
                            if (m_AsyncOperations[i].progress == 0.9f)
                            {
                                m_ScenesIndexToBeLoaded[i] = -1;
                                AddIndexToWaitingToFinishLoading(m_SceneBeingLoaded, i);
                                m_SceneBeingLoaded = -1;
                                m_IsLoadingScene = false;
                            }
                        }
                    }
                }

                //Once all scenes are loaded
                if (noScenesLeftToLoad)
                {
                    // Reached only after every queued load has hit its ready point, which is what
                    // lets the finish stage below run.
                    m_HasScenesToLoad = false;
                }

            }
            //} Scene loading
            else if (m_HasScenesToFinishLoading)
            {
                // Activation waits while any waiting scene already reports isLoaded; scenes whose
                // activation is still held do not.
                bool finishedLoadingScenes = true;

                for (int i = 0; i < m_ScenesIndexToFinishLoading.Length; i++)
                {
                    if (m_ScenesIndexToFinishLoading[i] != -1)
                    {
                        if (SceneManager.GetSceneByBuildIndex(m_ScenesIndexToFinishLoading[i]).isLoaded)
                        {
                            finishedLoadingScenes = false;
                        }
                    }
                }

                if (finishedLoadingScenes)
                {
                    for (int i = 0; i < m_ScenesIndexToFinishLoading.Length; i++)
                    {
                        if (m_ScenesIndexToFinishLoading[i] != -1)
                        {
                            // Clearing each slot and releasing its activation in the same pass
                            // lets every ready scene activate together, and frees the slot for
                            // IsSafeToReplace.
                            m_ScenesIndexToFinishLoading[i] = -1;
                            if (!m_AsyncOperations[i].allowSceneActivation)
                            {
                                m_AsyncOperations[i].allowSceneActivation = true;
                            }
                        }
                    }
                    // Later frames find the slots empty and only step the fade: any state other
                    // than FadingOut or Disabled is sent out, and the stage ends once the fade
                    // reports Disabled.
                    if (FadeController.GetCurrentFadeState() != FadeState.FadingOut && FadeController.GetCurrentFadeState() != FadeState.Disabled)
                    {
                        FadeController.TriggerFadeOut();
                    }
                    else if (FadeController.GetCurrentFadeState() == FadeState.Disabled)
                    {
                        m_HasScenesToFinishLoading = false;
                    }
                }
            }
        }
    }

    //Once scene is ready to be activated, 
    //add it to list to indicate that is was loaded into waiting area,
    //and save its index position
    private void AddIndexToWaitingToFinishLoading(int indexToFinishLoading, int indexPositionToAddTo)
    {
        m_HasScenesToFinishLoading = true;
        m_ScenesIndexToFinishLoading[indexPositionToAddTo] = indexToFinishLoading;
    }

    //Scene Loading
    public void LoadScenes(int[] newSceneIndicesToLoad, bool triggerFade)
    {
        m_HasScenesToLoad = true;

        for (int i = 0; i < newSceneIndicesToLoad.Length; i++)
        {
            LoadScene(newSceneIndicesToLoad[i], triggerFade);
        }
    }

    /// <summary>
    /// Takes the lowest slot that is free in both the load and finish queues, and duplicate
    /// requests each take their own slot. When every slot is busy the request is not queued, though
    /// m_HasScenesToLoad is still set.
    /// </summary>
    public void LoadScene(int newSceneIndexToLoad, bool triggerFade = false)
    {
        m_HasScenesToLoad = true;
        bool alreadyQueued = false;

        for (int i = 0; i < m_ScenesIndexToBeLoaded.Length; i++)
        {
            if (!alreadyQueued)
            {
                if (IsSafeToReplace(i))
                {
                    m_ScenesIndexToBeLoaded[i] = newSceneIndexToLoad;
                    alreadyQueued = true;
                }
            }
        }

        // A fade starts only from rest; one already under way or held dark is left to run.
        if (triggerFade && FadeController.GetCurrentFadeState() == FadeState.Disabled)
        {
            FadeController.TriggerFadeIn();
        }
    }

    public void LoadScenes(string[] newSceneNamesToLoad, bool triggerFade)
    {
        for (int i = 0; i < newSceneNamesToLoad.Length; i++)
        {
            LoadScene(BuildNames.GetBuildIndex(newSceneNamesToLoad[i]), triggerFade);
        }
    }

    public void LoadScene(string newSceneNameToLoad, bool triggerFade = false)
    {
        LoadScene(BuildNames.GetBuildIndex(newSceneNameToLoad), triggerFade);
    }


    //Scene Unloading
    public void UnloadScenes(int[] newSceneIndicesToUnload, bool triggerFade = false)
    {
        m_HasScenesToUnload = true;

        for (int i = 0; i < newSceneIndicesToUnload.Length; i++)
        {
            UnloadScene(newSceneIndicesToUnload[i], triggerFade);
        }
    }

    /// <summary>
    /// Unlike LoadScene, the fade starts before queuing, and a slot counts as free when only the
    /// unload queue has -1 there. With every slot full the request is not queued.
    /// </summary>
    public void UnloadScene(int newSceneIndexToUnload, bool triggerFade)
    {
        if (triggerFade && FadeController.GetCurrentFadeState() == FadeState.Disabled)
        {
            FadeController.TriggerFadeIn();
        }
        m_HasScenesToUnload = true;
        bool alreadyQueued = false;

        for (int i = 0; i < m_ScenesIndexToBeUnloaded.Length; i++)
        {
            if (!alreadyQueued)
            {
                if (m_ScenesIndexToBeUnloaded[i] == -1)
                {
                    m_ScenesIndexToBeUnloaded[i] = newSceneIndexToUnload;
                    alreadyQueued = true;
                }
            }
        }
    }

    public void UnloadScenes(string[] newSceneNamesToUnload, bool triggerFade)
    {
        m_HasScenesToUnload = true;

        for (int i = 0; i < newSceneNamesToUnload.Length; i++)
        {
            UnloadScene(BuildNames.GetBuildIndex(newSceneNamesToUnload[i]), triggerFade);
        }
    }

    public void UnloadScene(string newSceneNameToUnload, bool triggerFade = false)
    {
        UnloadScene(BuildNames.GetBuildIndex(newSceneNameToUnload), triggerFade);
    }

    //Made to ensure scenes are finished loading by checking in memory and the await list
    private bool IsSafeToReplace(int index)
    {
        // A load slot is reused only when it is empty in both queues, because a scene waiting for
        // activation still owns m_AsyncOperations at that index.
        return m_ScenesIndexToBeLoaded[index] == -1 && m_ScenesIndexToFinishLoading[index] == -1;
    }

    private void OnSceneUnloaded(Scene current)
    {
        // Fires for every scene unload, including ones started outside this queue, and opens the
        // unload lock either way.
        m_IsUnloadingScene = false;
    }


    //Reloading a scene
    public void ReloadScene(string sceneName, bool triggerFade)
    {
        // The unload is queued first, and the flag makes Update queue a plain load of the same
        // name once every pending unload has finished. A second ReloadScene before then replaces
        // m_SceneToReload, so only the last name is loaded back.
        m_Instance.UnloadScene(sceneName, triggerFade);
        m_ReloadingScenes = true;
        m_SceneToReload = sceneName;
    }
}
