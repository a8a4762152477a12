/*
 * Exit panel buttons: one fades into the menu lead clip with the looping clip queued after it, the
 * other returns the game state to InGame.
 */
using UnityEngine;

public class ExitPanel : MonoBehaviour
{
    public CanvasGroup m_ExitPanel;
    public AudioClip m_MainMenuLead;

    public AudioClip m_MainMenuLoop;

    public void BackToMainMenuAudio()
    {
        AudioManager.QueueMusic(m_MainMenuLead, MusicTransitionType.FadeImmediately, false, true, 0.5f);
        AudioManager.QueueMusic(m_MainMenuLoop, MusicTransitionType.PlayAfter, true, false, 0.5f);
    }

    public void BackToGameButtonPressed()
    {
        GameManager.PlayingGame();
    }
}
