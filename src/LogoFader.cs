/*
 * Steps through m_LogosToCycle one image at a time, fading each one's alpha in, holding it, then
 * fading it out, and then hands over to the landing page. Cycling runs only while m_IsCyclingLogos
 * is set. It moves through fade-in, a wait of m_TimeBeforeFadeOut seconds and fade-out, driven by
 * the m_FadingIn, m_WaitingToFadeOut and m_FadingOut flags. After the last logo fades out,
 * LogoScene is queued for unloading and LandingPage for loading, both with a fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoFader : MonoBehaviour
{
    public Image[] m_LogosToCycle;
    public int m_ActiveImageIndex = 0;
    public bool m_IsCyclingLogos = false;
    public bool m_FadingIn = false;
    public bool m_FadingOut = false;


    private Color m_TempColor;
    public float m_TempAlpha = 1;

    private float m_FadeTime = 1f;
    private float m_TimeBeforeFadeOut = 1f;


    private bool m_WaitingToFadeOut = false;
    private float m_TimeWaitedForFadeOut = 0;

    // Start is called before the first frame update
    void Start()
    {
        m_TempColor = m_LogosToCycle[m_ActiveImageIndex].color;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_IsCyclingLogos)
        {
            // m_TempColor carries the working alpha between frames. Alpha changes by
            // Time.deltaTime / m_FadeTime, so with m_FadeTime 1 a full fade takes about one second
            // and may end one step past 0.01 or 0.99.
            m_TempAlpha = m_TempColor.a;
            if (m_FadingOut)
            {
                if (m_TempAlpha > .01f)
                {
                    m_TempAlpha -= Time.deltaTime / m_FadeTime;
                    m_TempColor.a = m_TempAlpha;
                    m_LogosToCycle[m_ActiveImageIndex].color = m_TempColor;
                }
                else
                {
                    if(m_ActiveImageIndex + 1 < m_LogosToCycle.Length)
                    {
                        m_LogosToCycle[m_ActiveImageIndex].gameObject.SetActive(false);
                        m_ActiveImageIndex++;
                        m_LogosToCycle[m_ActiveImageIndex].gameObject.SetActive(true);
                        // Only m_TempColor comes from the new logo; m_TempAlpha still holds the
                        // old logo's faded value. The fade-in block below then runs in this same
                        // frame, so it starts the new logo from near zero whatever its own alpha.
                        m_TempColor = m_LogosToCycle[m_ActiveImageIndex].color;
                        m_FadingIn = true;
                        m_FadingOut = false;
                    }
                    else
                    {
                        m_IsCyclingLogos = false;
                        LoadingManager.m_Instance.UnloadScene("LogoScene", true);
                        LoadingManager.m_Instance.LoadScene("LandingPage", true);
                    }
                }
            }

            if(m_FadingIn)
            {
                if (m_TempAlpha < .99f)
                {
                    m_TempAlpha += Time.deltaTime / m_FadeTime;
                    m_TempColor.a = m_TempAlpha;
                    m_LogosToCycle[m_ActiveImageIndex].color = m_TempColor;
                }
                else
                {
                    m_FadingIn = false;
                    m_FadingOut = false;
                    m_WaitingToFadeOut = true;
                }
            }

            if(m_WaitingToFadeOut)
            {

                m_TimeWaitedForFadeOut += Time.deltaTime;
                // The timer is reset as it fires, so the next logo gets the full wait.
                if(m_TimeWaitedForFadeOut >= m_TimeBeforeFadeOut)
                {
                    m_FadingOut = true;
                    m_WaitingToFadeOut = false;
                    m_TimeWaitedForFadeOut = 0;
                }
            }
        }
    }
}
