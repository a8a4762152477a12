/*
 * Serializable named animation holding an ordered frame array and a flag for looping.
 */
using System;
[Serializable]
public struct SpriteAnimation
{
	public string m_AnimationName;
	public bool m_Loop;
	public AnimationFrame[] m_Frames;
}
