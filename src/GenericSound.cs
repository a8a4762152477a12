using System;
using UnityEngine;

/// <summary>
/// A sound that AudioManager plays by its GenericSoundType, which indexes m_GenericSounds.
/// </summary>
[Serializable]
public class GenericSound
{
	public AudioClip audioClip;
}
