/*
 * Plays game audio through one component that Awake fills with a pool of effect sources plus a
 * looping background source, a music source and a voice source. Effects and direct voice clips
 * start at once through the static methods. Music and voice lines go through queues of Music and
 * VoiceLine entries, which Update drains from the front. Each frame, Update also applies the
 * player's volume settings, scaling music and voice by a fade factor during FadeImmediately
 * transitions. Every static method goes through m_Instance, so an AudioManager must have run Awake
 * first.
 */
using UnityEngine;

public struct Music
{
	public AudioClip m_MusicClip;

	public MusicTransitionType m_TransitionType;

	public bool m_ShouldLoop;

	public float m_TransitionLength;

	public Music(AudioClip musicClip, MusicTransitionType transitionType, bool shouldLoop, float transitionLength)
	{
		m_MusicClip = musicClip;
		m_TransitionType = transitionType;
		m_ShouldLoop = shouldLoop;
		m_TransitionLength = transitionLength;
	}
}

public struct VoiceLine
{
	public AudioClip m_MusicClip;

	public MusicTransitionType m_TransitionType;

	public float m_TransitionLength;

	public VoiceLine(AudioClip musicClip, MusicTransitionType transitionType, float transitionLength)
	{
		m_MusicClip = musicClip;
		m_TransitionType = transitionType;
		m_TransitionLength = transitionLength;
	}
}

public class AudioManager : MonoBehaviour
{
	public static AudioManager m_Instance;

	public AudioListener m_AudioListener;

	/// <summary>
	/// Only the length matters here. Awake replaces every element with a new AudioSource, so this
	/// count is the number of effects that can play at once.
	/// </summary>
	public AudioSource[] m_EffectsAudioPool = new AudioSource[6];

	public AudioSource m_LoopingBackgroundAudio;

	public AudioSource m_MusicAudioSource;

	public AudioSource m_VoiceAudioSource;

	/// <summary>
	/// Index 0 is the next entry to play. Queueing copies into an array one longer, and dequeuing
	/// copies into one shorter.
	/// </summary>
	public Music[] m_QueuedMusic = new Music[0];

	public VoiceLine[] m_QueuedVoiceLine = new VoiceLine[0];

	public GenericSound[] m_GenericSounds;

	/// <summary>
	/// A fade multiplier from 0 to 1, applied to the music volume setting in Update. It stays at 1
	/// except during a FadeImmediately transition.
	/// </summary>
	private float m_CurrentMusicMaxVolume = 1f;

	private float m_CurrentVoiceLineMaxVolume = 1f;

	private float m_CurrentTransitionCount = 0f;

	private float m_CurrentVoiceLineTransitionCount = 0f;

	private bool m_IsFadingCurrentMusicClip;

	private bool m_IsFadingCurrentVoiceLineClip;

	public static void PlayLoopingAudioClip(AudioClip audioClip)
	{
		m_Instance.m_LoopingBackgroundAudio.loop = true;
		m_Instance.m_LoopingBackgroundAudio.clip = audioClip;
		m_Instance.m_LoopingBackgroundAudio.Play();
	}

	public static void PlayGenericSound(GenericSoundType type, bool loop = false, float delay = 0f)
	{
		// The enum value is the index into m_GenericSounds, and values past the end play nothing.
		if ((int)type < m_Instance.m_GenericSounds.Length)
		{
			PlaySound(m_Instance.m_GenericSounds[(int)type].audioClip, loop, delay);
		}
	}

	public static void PlaySound(AudioClip audioClip, bool loop = false, float delay = 0f, SoundType soundType = SoundType.Effect, float pitch = 1f)
	{
		switch (soundType)
		{
		case SoundType.Effect:
		{
			bool foundFreeSource = false;
			float longestTime = 0f;
			int longestIndex = 0;
			// The first idle source gets the clip, and once one is found the remaining iterations
			// are skipped. Busy sources seen before it are still timed.
			for (int i = 0; i < m_Instance.m_EffectsAudioPool.Length; i++)
			{
				if (foundFreeSource)
				{
					continue;
				}
				if (!m_Instance.m_EffectsAudioPool[i].isPlaying)
				{
					m_Instance.m_EffectsAudioPool[i].clip = audioClip;
					m_Instance.m_EffectsAudioPool[i].loop = loop;
					m_Instance.m_EffectsAudioPool[i].pitch = pitch;
					if (delay == 0f)
					{
						m_Instance.m_EffectsAudioPool[i].Play();
					}
					else
					{
						m_Instance.m_EffectsAudioPool[i].PlayDelayed(delay);
					}
					foundFreeSource = true;
				}
				else if (m_Instance.m_EffectsAudioPool[i].time > longestTime)
				{
					longestTime = m_Instance.m_EffectsAudioPool[i].time;
					longestIndex = i;
				}
			}
			// When every source is busy, the one with the greatest playback time is reused. For
			// example, times 1.2, 3.5 and 0.4 pick index 1; if no time exceeds zero, index 0 is
			// taken.
			if (!foundFreeSource)
			{
				m_Instance.m_EffectsAudioPool[longestIndex].clip = audioClip;
				m_Instance.m_EffectsAudioPool[longestIndex].loop = loop;
				m_Instance.m_EffectsAudioPool[longestIndex].pitch = pitch;
				if (delay == 0f)
				{
					m_Instance.m_EffectsAudioPool[longestIndex].Play();
				}
				else
				{
					m_Instance.m_EffectsAudioPool[longestIndex].PlayDelayed(delay);
				}
			}
			break;
		}
		// Voice clips played here replace whatever is on the voice source at once, bypassing the
		// voice-line queue. SoundType values other than Effect and Voice play nothing.
		case SoundType.Voice:
			m_Instance.m_VoiceAudioSource.clip = audioClip;
			m_Instance.m_VoiceAudioSource.loop = loop;
			m_Instance.m_VoiceAudioSource.pitch = pitch;
			if (delay == 0f)
			{
				m_Instance.m_VoiceAudioSource.Play();
			}
			else
			{
				m_Instance.m_VoiceAudioSource.PlayDelayed(delay);
			}
			break;
		}
	}

	public static void QueueMusic(AudioClip musicToQueue, MusicTransitionType transitionType, bool shouldLoop, bool clearCurrentQueue, float transitionLength = 0.5f)
	{
		// Clearing drops only pending entries. The clip already on the music source keeps playing
		// until the new entry's transition handles it.
		if (clearCurrentQueue)
		{
			m_Instance.m_QueuedMusic = new Music[0];
		}
		Music[] grownQueue = new Music[m_Instance.m_QueuedMusic.Length + 1];
		int queuedCount = m_Instance.m_QueuedMusic.Length;
		for (int i = 0; i < queuedCount; i++)
		{
			grownQueue[i] = m_Instance.m_QueuedMusic[i];
		}
		grownQueue[grownQueue.Length - 1] = new Music(musicToQueue, transitionType, shouldLoop, transitionLength);
		m_Instance.m_QueuedMusic = grownQueue;
	}

	public static void QueueVoiceLine(AudioClip voiceLineToQueue, MusicTransitionType transitionType, bool clearCurrentQueue, float transitionLength = 0.5f)
	{
		if (clearCurrentQueue)
		{
			m_Instance.m_QueuedVoiceLine = new VoiceLine[0];
		}
		VoiceLine[] grownQueue = new VoiceLine[m_Instance.m_QueuedVoiceLine.Length + 1];
		int queuedCount = m_Instance.m_QueuedVoiceLine.Length;
		for (int i = 0; i < queuedCount; i++)
		{
			grownQueue[i] = m_Instance.m_QueuedVoiceLine[i];
		}
		grownQueue[grownQueue.Length - 1] = new VoiceLine(voiceLineToQueue, transitionType, transitionLength);
		m_Instance.m_QueuedVoiceLine = grownQueue;
	}

	private void Awake()
	{
		// The first instance keeps itself and builds its sources at runtime, and any later
		// instance destroys its whole GameObject.
		if (m_Instance == null)
		{
			m_Instance = this;
			for (int i = 0; i < m_EffectsAudioPool.Length; i++)
			{
				m_EffectsAudioPool[i] = gameObject.AddComponent<AudioSource>();
			}
			m_LoopingBackgroundAudio = gameObject.AddComponent<AudioSource>();
			m_MusicAudioSource = gameObject.AddComponent<AudioSource>();
			m_VoiceAudioSource = gameObject.AddComponent<AudioSource>();
			// If the object already has a listener and none is assigned, that listener is reused;
			// if it has none, one is added.
			if (!GetComponent<AudioListener>())
			{
				m_AudioListener = gameObject.AddComponent<AudioListener>();
			}
			else if (!m_AudioListener)
			{
				m_AudioListener = gameObject.GetComponent<AudioListener>();
			}
		}
		else if (m_Instance != this)
		{
			Destroy(gameObject);
		}
	}

	private void Update()
	{
		if (m_QueuedMusic.Length > 0)
		{
			// A PlayAfter entry waits for the current clip to end; entries of any other type but
			// FadeImmediately are never played and block the queue.
			if (!m_MusicAudioSource.isPlaying && m_QueuedMusic[0].m_TransitionType == MusicTransitionType.PlayAfter)
			{
				PlayMusicFromQueue();
			}
			else if (m_QueuedMusic[0].m_TransitionType == MusicTransitionType.FadeImmediately)
			{
				// The first frame of a fade only marks its start, so the timer begins counting on
				// the next frame.
				if (!m_IsFadingCurrentMusicClip)
				{
					m_IsFadingCurrentMusicClip = true;
					m_CurrentTransitionCount = 0f;
				}
				else
				{
					m_CurrentTransitionCount += Time.deltaTime;
					if (m_CurrentTransitionCount >= m_QueuedMusic[0].m_TransitionLength || !m_MusicAudioSource.isPlaying)
					{
						m_CurrentMusicMaxVolume = 1f;
						PlayMusicFromQueue();
					}
					else
					{
						// The factor falls linearly: with a 0.5 s transition, 0.2 s in gives 1 -
						// 0.2/0.5 = 0.6 of the music volume setting. A transition length of 0 ends
						// the fade on its second frame.
						m_CurrentMusicMaxVolume = 1f - m_CurrentTransitionCount / m_QueuedMusic[0].m_TransitionLength;
					}
				}
			}
		}
		if (m_QueuedVoiceLine.Length > 0)
		{
			if (!m_VoiceAudioSource.isPlaying && m_QueuedVoiceLine[0].m_TransitionType == MusicTransitionType.PlayAfter)
			{
				PlayVoiceLineFromQueue();
			}
			else if (m_QueuedVoiceLine[0].m_TransitionType == MusicTransitionType.FadeImmediately)
			{
				if (!m_IsFadingCurrentVoiceLineClip)
				{
					m_IsFadingCurrentVoiceLineClip = true;
					m_CurrentVoiceLineTransitionCount = 0f;
				}
				else
				{
					m_CurrentVoiceLineTransitionCount += Time.deltaTime;
					if (m_CurrentVoiceLineTransitionCount >= m_QueuedVoiceLine[0].m_TransitionLength || !m_VoiceAudioSource.isPlaying)
					{
						m_CurrentVoiceLineMaxVolume = 1f;
						PlayVoiceLineFromQueue();
					}
					else
					{
						m_CurrentVoiceLineMaxVolume = 1f - m_CurrentVoiceLineTransitionCount / m_QueuedVoiceLine[0].m_TransitionLength;
					}
				}
			}
		}
		// Settings are read every frame, so volume changes take effect without restarting any
		// source. All effect sources share one volume.
		float effectsVolume = GlobalManager.m_Instance.m_PlayerSettings.GetFloatSetting("EffectsVolume", 1f);
		float musicVolume = GlobalManager.m_Instance.m_PlayerSettings.GetFloatSetting("MusicVolume", 1f);
		float voiceVolume = GlobalManager.m_Instance.m_PlayerSettings.GetFloatSetting("VoiceVolume", 1f);
		int poolSize = m_EffectsAudioPool.Length;
		for (int i = 0; i < poolSize; i++)
		{
			m_EffectsAudioPool[i].volume = effectsVolume;
		}
		m_MusicAudioSource.volume = musicVolume * m_CurrentMusicMaxVolume;
		m_VoiceAudioSource.volume = voiceVolume * m_CurrentVoiceLineMaxVolume;
	}

	private void PlayMusicFromQueue()
	{
		m_MusicAudioSource.clip = m_QueuedMusic[0].m_MusicClip;
		m_MusicAudioSource.loop = m_QueuedMusic[0].m_ShouldLoop;
		m_MusicAudioSource.Play();
		// Clearing the flag lets the next FadeImmediately entry start a fresh fade. The queue must
		// not be empty when this runs, which Update ensures.
		m_IsFadingCurrentMusicClip = false;
		Music[] remainingQueue = new Music[m_QueuedMusic.Length - 1];
		int queuedCount = m_QueuedMusic.Length;
		for (int i = 1; i < queuedCount; i++)
		{
			remainingQueue[i - 1] = m_QueuedMusic[i];
		}
		m_QueuedMusic = remainingQueue;
	}

	private void PlayVoiceLineFromQueue()
	{
		m_VoiceAudioSource.clip = m_QueuedVoiceLine[0].m_MusicClip;
		// Loop and pitch are not set here, so they keep whatever the last PlaySound call with
		// SoundType.Voice gave them.
		m_VoiceAudioSource.Play();
		m_IsFadingCurrentVoiceLineClip = false;
		VoiceLine[] remainingQueue = new VoiceLine[m_QueuedVoiceLine.Length - 1];
		int queuedCount = m_QueuedVoiceLine.Length;
		for (int i = 1; i < queuedCount; i++)
		{
			remainingQueue[i - 1] = m_QueuedVoiceLine[i];
		}
		m_QueuedVoiceLine = remainingQueue;
	}
}
