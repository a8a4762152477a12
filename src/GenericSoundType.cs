/// <summary>
/// Indexes AudioManager.m_GenericSounds.
/// </summary>
public enum GenericSoundType
{
}
