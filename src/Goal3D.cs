/*
 * Holds a 3D goal's match, activation and border-movement components. Start sizes its activation
 * target scale by the device scaling value, and CheckForMatch returns false when no Matchable is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class Goal3D : MonoBehaviour
{
    public Matchable m_Matchable;
    public ActivationTiming m_ActivationTiming;
    public BorderMovement3D m_BorderMovement3D;
    public MeshFilter m_MeshFilter;
    public MeshRenderer m_MeshRenderer;
    public GameObject m_MaskObject;
    public float m_TestDeviceSize;
    public float m_LerpValue;

    public TextureVariant m_CurrentTextureVariant;

    [HideInInspector]
    public bool m_Complete;

    public bool CheckForMatch(Matchable matchable)
    {
        return m_Matchable != null && Match.CheckForMatch(matchable, m_Matchable);
    }

    private float m_MaxDeviceInchesForScaling = 10f;

    private void Start()
    {
        m_ActivationTiming.m_TargetScale = Vector3.one * DeviceScaling.GetDeviceScalingValue();
    }
}
