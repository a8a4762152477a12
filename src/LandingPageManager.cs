/*
 * Sets the camera colour with a zero duration on Awake, queues an intro track followed by a
 * looping one in Start, and on the play button swaps the landing page scene for the main menu.
 */
using UnityEngine;

public class LandingPageManager : MonoBehaviour
{
	public AudioClip m_IntroMusic;
	public AudioClip m_LoopingMusic;

	private void Awake()
	{
		// Set the camera colour to cream
		CameraManager.TriggerColourTransition(new Color(1.0f, 0.9254f, 0.7568f), 0.0f);
	}

	public void Start()
	{
		AudioManager.QueueMusic(m_IntroMusic, MusicTransitionType.PlayAfter, false, true, 0.5f);
		AudioManager.QueueMusic(m_LoopingMusic, MusicTransitionType.PlayAfter, true, false, 0.5f);
	}

	public void PlayButtonPressed()
	{
		LoadingManager.m_Instance.UnloadScene("LandingPage", true);
		LoadingManager.m_Instance.LoadScene("MainMenu", true);
	}
}
