using System;
using UnityEngine;

/// <summary>
/// One frame of a SpriteAnimation: the object shown and how many seconds it stays.
/// </summary>
[Serializable]
public struct AnimationFrame
{
	public GameObject m_Frame;
	public float m_Duration;
}
