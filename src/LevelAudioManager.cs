/*
 * Plays the level's sound effects, music and spoken voice lines through AudioManager, using clips
 * assigned on one scene instance that the static methods reach through s_Instance. Start queues
 * the in-game music at half volume. Goal-complete clips and each word's voice clips play in
 * rotation, and each rotation's position is kept between calls. The static methods rely on Awake
 * having already set s_Instance.
 */
using UnityEngine;

public class LevelAudioManager : MonoBehaviour
{

    public static LevelAudioManager s_Instance;                                     // Static instance of this system.

    [Header("Object Appeared")]
    public AudioClip    m_ObjectAppearedClip;

    [Header("Level Complete")]
    public AudioClip    m_LevelCompleteClip;

    [Header("In Game Music")]
    public AudioClip    m_InGameMusicAudioClip;

    [Header("Time is up")]
    public AudioClip    m_TimeIsUp;

    public ShapeVoiceLine[] m_ShapeVoiceLine;                                         // Array of each voice line clip for each different shape.
    public AudioClip[]  m_GoalCompleteClips;                                         // Array of each goal complete clip.

    private int         m_GoalSoundIndex;                                           // The current index for the next goal complete.

    private void Awake()
    {

        // The first instance to wake becomes s_Instance; any later one destroys its own game
        // object, so static calls keep reaching the first one.
        if (s_Instance == null)
        {

            s_Instance = this;

        }
        else
        {

            Destroy(gameObject);

        }

    }

    // Start is called before the first frame update
    void Start()
    {

        AudioManager.QueueMusic(m_InGameMusicAudioClip, MusicTransitionType.FadeImmediately, true, true, 0.5f);

    }

    public void PlayLevelCompleteAudio()
    {

        AudioManager.PlaySound(m_LevelCompleteClip, false, 0f, SoundType.Effect, 1f);

    }

    public void PlayObjectAppearedAudio()
    {

        AudioManager.PlaySound(m_ObjectAppearedClip, false, 0f, SoundType.Effect, 1f);

    }

    /// <summary>
    /// Plays the clip at the current rotation index, then advances the index and wraps it to 0 past
    /// the end; with three clips the order is 0, 1, 2, 0. m_GoalCompleteClips needs at least one
    /// clip, because the index is read before any length check.
    /// </summary>
    public static void PlayGoalCompleteAudio( Matchable matchable )
    {

        AudioManager.PlaySound(s_Instance.m_GoalCompleteClips[s_Instance.m_GoalSoundIndex], false, 0f, SoundType.Effect, 1f );
        s_Instance.m_GoalSoundIndex++;

        if( s_Instance.m_GoalSoundIndex >= s_Instance.m_GoalCompleteClips.Length )
        {

            s_Instance.m_GoalSoundIndex = 0;

        }

    }

    /// <summary>
    /// Returns the clip the next goal-complete call would play, without moving the index.
    /// </summary>
    private static AudioClip GetCurrentGoalSoundClip()
    {
    
        return s_Instance.m_GoalCompleteClips[ s_Instance.m_GoalSoundIndex ];

    }

    public static void PlayTimeIsUpAudio()
    {

        AudioManager.PlaySound(s_Instance.m_TimeIsUp, false, 0f, SoundType.Effect, 1f);

    }

    /// <summary>
    /// Each matchable value is turned into a ShapeVoiceLineWord by its name, so every colour, shape
    /// and size value needs a ShapeVoiceLineWord member spelled the same, or Enum.Parse throws.
    /// </summary>
    public static void QueueAudioVoices( Matchable matchable )
    {

        ShapeVoiceLineWord colourWord = (ShapeVoiceLineWord)System.Enum.Parse(typeof(ShapeVoiceLineWord), matchable.m_MatchColour.ToString());
        ShapeVoiceLineWord shapeWord = (ShapeVoiceLineWord)System.Enum.Parse(typeof(ShapeVoiceLineWord), matchable.m_MatchShape.ToString());
        ShapeVoiceLineWord sizeWord = (ShapeVoiceLineWord)System.Enum.Parse(typeof(ShapeVoiceLineWord), matchable.m_MatchSize.ToString());
        ShapeVoiceLineWord correctWord = ShapeVoiceLineWord.Triangle;

        // Colour levels speak the colour, Mixed levels the shape and Size levels the size; any
        // other level type keeps Triangle.
        switch( GameManager.GetCurrentLevelType() )
        {

            case ModeSelect.LevelType.Colour:
                correctWord = (ShapeVoiceLineWord)System.Enum.Parse(typeof(ShapeVoiceLineWord), matchable.m_MatchColour.ToString());
                break;
            case ModeSelect.LevelType.Mixed:
                correctWord = (ShapeVoiceLineWord)System.Enum.Parse(typeof(ShapeVoiceLineWord), matchable.m_MatchShape.ToString());
                break;
            case ModeSelect.LevelType.Size:
                correctWord = (ShapeVoiceLineWord)System.Enum.Parse(typeof(ShapeVoiceLineWord), matchable.m_MatchSize.ToString());
                break;

        }

        // The word's numeric value indexes m_ShapeVoiceLine, so that array must follow the enum's
        // order. Each word keeps its own clip index, which wraps to 0 after its last clip; with
        // two clips it plays 0, 1, 0.
        AudioManager.QueueVoiceLine(s_Instance.m_ShapeVoiceLine[(int)correctWord].audioClips[ s_Instance.m_ShapeVoiceLine[ (int)correctWord ].currentClipIndex], MusicTransitionType.FadeImmediately, true, 0.5f);

        s_Instance.m_ShapeVoiceLine[ (int)correctWord ].currentClipIndex++;

        if( s_Instance.m_ShapeVoiceLine[ (int)correctWord ].currentClipIndex > s_Instance.m_ShapeVoiceLine[ (int)correctWord ].audioClips.Length - 1 )
        {

            s_Instance.m_ShapeVoiceLine[ (int)correctWord ].currentClipIndex = 0;

        }

    }

}
