using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pooled balloon. Reset places it on a path. Update then raises and sways it until its lifetime
/// ends, and the balloon deactivates itself until it is reset again. After a pop the rise stops and
/// only the string falls. This also runs in edit mode.
/// </summary>
[ExecuteInEditMode]
public class BalloonController : MonoBehaviour
{

    /// <summary>
    /// Sampled with a phase that wraps at 1, so the first and last keys must match for the sway to
    /// loop without a jump.
    /// </summary>
    public AnimationCurve   m_MovementCurve = new AnimationCurve( new Keyframe[] { new Keyframe( 0f, 1f ), new Keyframe( 0.25f, -1f ), new Keyframe( 0.5f, 1f ), new Keyframe( 0.75f, -1f ), new Keyframe( 1f, 1f ) } );    // Animation curve between -1 and 1 that shows how the balloon should sway out and back. Will be looped.

    public BoxCollider2D m_BoxCollider;

    [Header("String")]
    public Transform        m_StringTransform;

    // Balloon UI.
    [Header("Balloon")]   
    public GlobalColours    m_BalloonColour = GlobalColours.Red1;               // The colour of this balloon.
    public Button           m_Button;                                           // The button attached to this balloon.
    public Image            m_ButtonImage;                                      // The image that is affected by the button interactivity.
    public AnimatedSprite   m_BalloonAnimatedSprite;
    public AnimatedSprite   m_BalloonMipAnimatedSprite;

    public AnimatedSprite   m_StringAnimatedSprite;
    public AnimatedSprite   m_StringMipAnimatedSprite;

    public AudioClip        m_PopSoundFirstVariation;                           // The first variation of popping sounds, chosen randomly.
    public AudioClip        m_PopSoundSecondVariation;                          // The second variation of popping sounds, chosen randomly.

    // Controlling variables.
    public bool             m_IsActive;                                           
    /// <summary>
    /// While set, the lifetime timer and the rise are frozen. Only Reset clears it.
    /// </summary>
    public bool             m_HasBeenPopped;                           

    // Balloon settings.
    private BalloonSettings m_Settings;

    // Position values.
    private Vector3         m_OriginalStringPosition;                           // The original position of the string.

    // Current values.
    private float           m_CurrentLifeTime;                                  // The current amount of time this has been alive.
    private float           m_CurrentSwayIntensity = 1f;                        // The intensity of the sway right now.

    // Cached values.
    private float           m_MaximumSwayIntensity = 10f;                       // The maximum intensity of the sway.
    /// <summary>
    /// Reset overwrites this with path length over speed. For example, 1200 units at 300 per second
    /// gives 4 seconds. Speed must be above zero.
    /// </summary>
    private float           m_MaximumLifetime = 5f;                             // The maximum amount of time this can be alive.
    private float           m_MinimumSwayIntensity = 5f;                        // The minimum intensity of the sway.
    /// <summary>
    /// Grows by StringAcceleration times deltaTime each frame, and the string moves down by this
    /// amount every frame.
    /// </summary>
    private float           m_PreviousVelocity = 0f;                            // The previous velocity of the string.

    /// <summary>
    /// Taken before the string can fall, so Reset can put it back after a pop.
    /// </summary>
    private void Awake()
    {

        // Cache.
        m_OriginalStringPosition = m_StringTransform.localPosition;

    }

    // Update is called once per frame
    void Update()
    {

        // The sway phase is lifetime over m_SwayFrequency, wrapped into 0..1, so m_SwayFrequency
        // acts as seconds per sway cycle. For example, 3 seconds alive with a value of 2 gives
        // phase 0.5.
        if(m_IsActive && !m_HasBeenPopped )
        {

            // Update timer.
            m_CurrentLifeTime += Time.deltaTime;

            // If we've reached out lifetime, then deactivate and move on.
            if(m_CurrentLifeTime >= m_MaximumLifetime )
            {

                // Reset.
                m_CurrentLifeTime = 0f;

                // Deactivate.
                gameObject.SetActive(false);

                return;

            }

            // Otherwise we're still alive, so there is work to do. First calculate the lifetime normalised.
            float normalisedLifetime = m_CurrentLifeTime / m_MaximumLifetime;

            // Then lerp the sway intensity over the lifetime.
            m_CurrentSwayIntensity = Mathf.Lerp( m_MaximumSwayIntensity, m_MinimumSwayIntensity, normalisedLifetime );

            // Calculate the movement.
            float movement = m_MovementCurve.Evaluate( (m_CurrentLifeTime / m_Settings.m_SwayFrequency) % 1f );

            // Update our position.
            transform.localPosition = Vector3.Lerp( m_Settings.m_StartingPosition, m_Settings.m_EndingPosition, normalisedLifetime ) + Vector3.right * ( m_CurrentSwayIntensity * movement );

        }
        else if(m_HasBeenPopped)
        {

            // Calculate the velocity.
            float nextVelocity = m_PreviousVelocity + m_Settings.m_StringAcceleration * Time.deltaTime;

            // Move the string.
            m_StringTransform.position = m_StringTransform.position + Vector3.down * nextVelocity;

            // Cache the velocity for next time.
            m_PreviousVelocity = nextVelocity;

        }

    }

    /*
     * 
     * This re-randomises the balloons values and repositions it.
     * 
     */
    public void Reset( BalloonSettings balloonSettings, Transform layerTransform, float normalisedStartingTime )
    {

        // Cache settings.
        m_Settings = balloonSettings;

        // Enable.
        gameObject.SetActive( true );

        // Calculate the maximum lifetime.
        m_MaximumLifetime = Vector3.Distance( m_Settings.m_StartingPosition, m_Settings.m_EndingPosition ) / m_Settings.m_Speed;

        // Calcualte the current life time.
        m_CurrentLifeTime = m_MaximumLifetime * normalisedStartingTime;

        // Calculate the default sway.
        m_MaximumSwayIntensity = m_Settings.m_Sway;
        // The minimum is the negated sway, so the amplitude fades from +Sway to -Sway and crosses
        // zero halfway. With Sway 20 it is 10 at a quarter of the lifetime and -10 at three
        // quarters.
        m_MinimumSwayIntensity = -m_Settings.m_Sway;

        // Calculate the lifetime normalised.
        float normalisedLifetime = m_CurrentLifeTime / m_MaximumLifetime;

        // Then lerp the sway intensity over the lifetime.
        m_CurrentSwayIntensity = Mathf.Lerp( m_MaximumSwayIntensity, m_MinimumSwayIntensity, normalisedLifetime );

        // Calculate the movement.
        float movement = m_MovementCurve.Evaluate( (m_CurrentLifeTime / m_Settings.m_SwayFrequency) % 1f );

        // Update our position.
        transform.localPosition = Vector3.Lerp( m_Settings.m_StartingPosition, m_Settings.m_EndingPosition, normalisedLifetime ) + Vector3.right * ( m_CurrentSwayIntensity * movement );

        // Set the reocrd size.
        transform.localScale = new Vector3( m_Settings.m_Size, m_Settings.m_Size, m_Settings.m_Size );

        // Reset button.
        m_Button.interactable = true;
        // A reused balloon may have been popped, and popping turned these off.
        m_ButtonImage.raycastTarget = true;

        // Unpop.
        m_HasBeenPopped = false;

        // Reset the velocity.
        m_PreviousVelocity = 0f;
    
        // Reset string.
        m_StringTransform.localPosition = m_OriginalStringPosition;
       

        // Reset parent.
        transform.SetParent( layerTransform );

        // Reset animation.
        if( balloonSettings.m_UseMip )
        {

            // Exactly one sprite of each pair is left active. The mip pair is used when the
            // generator flags a small balloon.
            m_BalloonMipAnimatedSprite.gameObject.SetActive( true );
            m_BalloonAnimatedSprite.gameObject.SetActive( false );


            m_StringMipAnimatedSprite.gameObject.SetActive( true );
            m_StringAnimatedSprite.gameObject.SetActive( false );

        
            // Restart on Idle, because a reused balloon may have ended on its pop animation.
            m_BalloonMipAnimatedSprite.ForceAnimation( (int)ANIMATION_TYPES_NAMES.Idle );
            m_StringMipAnimatedSprite.ForceAnimation( (int)ANIMATION_TYPES_NAMES.Idle );

        }
        else
        {

            m_BalloonAnimatedSprite.gameObject.SetActive( true );
            m_BalloonMipAnimatedSprite.gameObject.SetActive( false );


            m_StringAnimatedSprite.gameObject.SetActive( true );
            m_StringMipAnimatedSprite.gameObject.SetActive( false );

        
            m_BalloonAnimatedSprite.ForceAnimation( (int)ANIMATION_TYPES_NAMES.Idle );
            m_StringAnimatedSprite.ForceAnimation( (int)ANIMATION_TYPES_NAMES.Idle );

        }

    }

    /*
     * 
     * Called when the balloon is popped.
     * 
     */
    public void TriggerPop()
    {

        // Flag we're popped.
        if(m_HasBeenPopped == false )
        {

            // Flag.
            m_HasBeenPopped = true;

            // Pop.
            if( m_Settings.m_UseMip )
            {

                // Only the balloon sprite pops. The string stays visible and falls in Update.
                m_BalloonMipAnimatedSprite.TriggerAnimation( (int)ANIMATION_TYPES_NAMES.Pop );


            }
            else
            {

                m_BalloonAnimatedSprite.TriggerAnimation( (int)ANIMATION_TYPES_NAMES.Pop );

            }

            // Disable the button interactivity so it cannot be popped again.
            m_Button.interactable = false;
            m_ButtonImage.raycastTarget = false;

            // Play pop sound with a random pitch.
            if( AudioManager.m_Instance != null )
            {

                // Skipped when there is no AudioManager, but the pop itself still happens. Each
                // clip is picked with equal odds, at a pitch anywhere from 0.8 to 1.2.
                if( Random.Range( 0, 2 ) == 0 )
                {

                    AudioManager.PlaySound( m_PopSoundFirstVariation, false, 0f, SoundType.Effect, Mathf.Lerp( 0.8f, 1.2f, Random.Range( 0f, 1f ) ) );

                }
                else
                {

                    AudioManager.PlaySound( m_PopSoundSecondVariation, false, 0f, SoundType.Effect, Mathf.Lerp( 0.8f, 1.2f, Random.Range( 0f, 1f ) ) );            

                }

            }

        }

    }

}
