using UnityEngine;

/// <summary>
/// Single-instance component that keeps a screen-sized render texture wired to a camera and a mask
/// material.
/// </summary>
public class SetRenderTextureSize : MonoBehaviour
{
    public static SetRenderTextureSize s_Instance;

    public RenderTexture m_RenderTexture;

    public Material m_MaskMaterial;

    public Camera m_Camera;

    private Vector2 m_CurrentResolution;

    private bool m_DisableCamera = false;

    private int frameDelay = 0;

    private void Awake()
    {
        if(s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        m_CurrentResolution = new Vector2(Screen.width, Screen.height);

        UpdateRenderTexture();
    }

    // Update is called once per frame
    void Update()
    {
        // The texture is rebuilt whenever the screen size changes.
        if(m_CurrentResolution.x != Screen.width || m_CurrentResolution.y != Screen.height)
        {
            m_CurrentResolution = new Vector2(Screen.width, Screen.height);
            UpdateRenderTexture();
        }

        // For stickers, the camera needs to be enabled for one frame. This allows them to be made.
        if (m_DisableCamera)
        {
            // The camera is turned off on the second Update after a rebuild, which gives it at
            // least one rendered frame.
            if(frameDelay > 0)
            {
                s_Instance.m_Camera.enabled = false;
                m_DisableCamera = false;
                frameDelay = 0;
            }
            else
            {
                frameDelay++;
            }
        }
    }

    public static void UpdateRenderTexture()
    {
        s_Instance.m_Camera.enabled = true; // Render is disabled once sticker is made.

        // The texture being replaced is released, so each rebuild does not keep the last one.
        if (s_Instance.m_RenderTexture != null)
        {
            s_Instance.m_RenderTexture.Release();
        }

        //create render texture to show
        s_Instance.m_RenderTexture = new RenderTexture(Screen.width, Screen.height, 0);

        //assign to camera
        s_Instance.m_Camera.targetTexture = s_Instance.m_RenderTexture;

        //assign to mat
        s_Instance.m_MaskMaterial.SetTexture("_MainTex", s_Instance.m_RenderTexture);

        s_Instance.m_DisableCamera = true;
        s_Instance.frameDelay = 0;
    }
}
