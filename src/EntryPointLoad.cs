using UnityEngine;

public class EntryPointLoad : MonoBehaviour
{
    private bool doOnce;
    public bool load;

    public bool unload;
    // Start is called before the first frame update
    void Start()
    {
        // UnloadTest runs once, ten seconds after Start.
        Invoke("UnloadTest", 10f);
    }

    // Update is called once per frame
    void Update()
    {
        // doOnce keeps LogoScene from loading every frame while load stays true.
        if (load && !doOnce)
        {
            LoadingManager.m_Instance.LoadScene("LogoScene");
            doOnce = true;
        }
    }

    void UnloadTest()
    {
        if (unload)
        {
            // Scenes are unloaded by build index: 1, 2 and 3.
            LoadingManager.m_Instance.UnloadScenes(new int[] { 1, 2, 3 });
        }
    }
}
