/*
 * Plays the assigned clip once through AudioManager as an Effect sound when the object starts.
 */
using UnityEngine;

public class PlayAudioOnStart : MonoBehaviour
{
    public AudioClip m_AudioClip;

    private void Start()
    {
        AudioManager.PlaySound(m_AudioClip, false, 0.0f, SoundType.Effect, 1.0f);
    }
}
