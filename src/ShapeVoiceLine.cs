/*
 * Serializable record tying one voice-line word to an audio clip array and an integer clip index.
 */
using UnityEngine;
using System;
[Serializable]
public struct ShapeVoiceLine
{
    public AudioClip[] audioClips;
    public ShapeVoiceLineWord shapeVoiceLineWord;
    public int currentClipIndex;
}
