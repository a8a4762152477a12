/*
 * Plays frame-by-frame animations in which each frame is its own GameObject. Moving to a frame
 * hides the previous frame's object and shows the new one. Update advances once the current
 * frame's duration has elapsed. ForceAnimation switches at once, while TriggerAnimation waits for
 * the next frame boundary when an animation is playing. The string overloads find animations by
 * name.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedSprite : MonoBehaviour
{
	public SpriteAnimation[] m_Animations;

	public int m_CurrentAnimationIndex;

	public bool m_IsPlaying = true;

	private float m_TimeSinceLastFrame;

	private int m_CurrentAnimationFrame;

	private int m_TriggeredAnimationIndex = -1;

	public void ForceAnimation(int index)
	{
		m_Animations[m_CurrentAnimationIndex].m_Frames[m_CurrentAnimationFrame].m_Frame.SetActive(false);
		m_TriggeredAnimationIndex = -1;
		m_TimeSinceLastFrame = 0f;
		m_CurrentAnimationFrame = 0;
		m_IsPlaying = true;
		m_CurrentAnimationIndex = index;
		m_Animations[m_CurrentAnimationIndex].m_Frames[m_CurrentAnimationFrame].m_Frame.SetActive(true);
	}

	public void ForceAnimation(string animationName)
	{
		int animationCount = m_Animations.Length;
		for (int i = 0; i < animationCount; i++)
		{
			// Every animation with a matching name is forced in turn, so with duplicate names the
			// last match ends up current. When nothing matches, nothing changes.
			if (m_Animations[i].m_AnimationName == animationName)
			{
				ForceAnimation(i);
			}
		}
	}

	public void TriggerAnimation(int index)
	{
		if (index >= m_Animations.Length)
		{
			return;
		}
		// While an animation plays, the request is only stored. Update applies it, starting at
		// frame 0, when the current frame's time runs out. A later trigger overwrites an earlier
		// pending one.
		if (m_IsPlaying)
		{
			m_TriggeredAnimationIndex = index;
			return;
		}
		// Hides the frame showing now, as ForceAnimation does.
		m_Animations[m_CurrentAnimationIndex].m_Frames[m_CurrentAnimationFrame].m_Frame.SetActive(false);
		m_TriggeredAnimationIndex = -1;
		m_TimeSinceLastFrame = 0f;
		m_CurrentAnimationFrame = 0;
		m_IsPlaying = true;
		m_CurrentAnimationIndex = index;
		m_Animations[m_CurrentAnimationIndex].m_Frames[m_CurrentAnimationFrame].m_Frame.SetActive(true);
	}

	public void TriggerAnimation(string animationName)
	{
		int animationCount = m_Animations.Length;
		for (int i = 0; i < animationCount; i++)
		{
			if (m_Animations[i].m_AnimationName == animationName)
			{
				TriggerAnimation(i);
			}
		}
	}

	private void Update()
	{
		if (!m_IsPlaying)
		{
			return;
		}
		m_TimeSinceLastFrame += Time.deltaTime;
		SpriteAnimation spriteAnimation = m_Animations[m_CurrentAnimationIndex];
		if (spriteAnimation.m_Frames[m_CurrentAnimationFrame].m_Duration <= m_TimeSinceLastFrame)
		{
			GameObject frame = spriteAnimation.m_Frames[m_CurrentAnimationFrame].m_Frame;
			if (m_TriggeredAnimationIndex >= 0)
			{
				m_CurrentAnimationIndex = m_TriggeredAnimationIndex;
				m_CurrentAnimationFrame = 0;
				m_TriggeredAnimationIndex = -1;
			}
			else
			{
				m_CurrentAnimationFrame++;
				if (m_CurrentAnimationFrame >= spriteAnimation.m_Frames.Length)
				{
					// A non-looping animation stops on its last frame: m_IsPlaying is cleared
					// before the swap below, so that frame stays visible and stays current.
					if (!spriteAnimation.m_Loop)
					{
						m_IsPlaying = false;
					}
					m_CurrentAnimationFrame = m_IsPlaying ? 0 : m_CurrentAnimationFrame - 1;
				}
			}
			if (m_IsPlaying)
			{
				frame.SetActive(false);
				m_Animations[m_CurrentAnimationIndex].m_Frames[m_CurrentAnimationFrame].m_Frame.SetActive(true);
			}
			// The timer resets to zero rather than subtracting the frame's duration, so any time
			// beyond that duration is dropped.
			m_TimeSinceLastFrame = 0f;
		}
	}
}
