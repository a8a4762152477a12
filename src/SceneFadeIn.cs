using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts fully opaque, drawn above its siblings, and fades out over about one second when m_FadeIn
/// is false, then switches itself off.
/// </summary>
public class SceneFadeIn : MonoBehaviour
{
    public CanvasGroup m_CanvasGroup;
    public bool m_FadeIn;

    void Awake()
    {
        m_CanvasGroup.alpha = 1.0f;
        transform.SetAsLastSibling();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!m_FadeIn) {
            if (m_CanvasGroup.alpha >= 0.01f)
            {
                // Alpha drops by deltaTime each frame, so going from 1 to 0 takes about a second.
                m_CanvasGroup.alpha -= Time.deltaTime;
            }
            else {
                gameObject.SetActive(false);
            }
        }
    }
}
