using UnityEngine;

/// <summary>
/// Spawns pooled balloons on a random timer. It rotates colours and keeps consecutive spawns apart
/// horizontally.
/// </summary>
[ExecuteInEditMode]
public class BalloonGenerator : MonoBehaviour
{

    public RectTransform                m_CanvasRectTransform;                                                              // The rect transform for the canvas.
    public BalloonController[ ]         m_RedBalloons;
    public BalloonController[ ]         m_YellowBalloons;
    public BalloonController[ ]         m_GreenBalloons;

    // Balloon generation settings.
    public BalloonGenerationSettings    m_BalloonGenerationSettings;                                                            // The balloon generation settings.

    // Balloon layer transforms.
    public Transform                    m_Layer1;
    public Transform                    m_Layer2;
    public Transform                    m_Layer3;
    public Transform                    m_Layer4;

    // Boundaries.
    private float                       m_MinimumXPosition = -300;
    private float                       m_MaximumXPosition = 300;
    private float                       m_StartingYPosition = -600;
    private float                       m_EndingYPosition = 600;

    // Prewarm.
    public bool                         m_Prewarm;

    public bool                         m_TriggerPrewarm;

    // System variables.
    private BalloonColour               m_PreviousBalloonColour;                                                            // The previous balloon colour spawned.
    private float                       m_CurrentTimeBeforeDeployingNewBalloon;                                             // The duration before deploying a new balloon.
    private float                       m_CurrentTimeSinceDeployingNewBalloon;                                              // The current amount of time that has passed since the last balloon was deployed.

    // Cached values.
    private float                       m_PreviousStartingX;                                                                // The previous X position this was spawned on.

    private int                         m_CurrentRedBalloonIndex;
    private int                         m_CurrentGreenBalloonIndex;
    private int                         m_CurrentYellowBalloonIndex;

    // Start is called before the first frame update
    void Start()
    {

        // Set the boundaries.
        m_MinimumXPosition = -( m_CanvasRectTransform.sizeDelta.x / 2f );
        // Bounds are measured around the canvas centre, so a 1080-wide canvas gives -540 to 540.
        m_MaximumXPosition = ( m_CanvasRectTransform.sizeDelta.x / 2f );

        // Balloons start below the bottom edge and end above the top edge by the configured
        // offsets, so they enter and leave off screen.
        m_StartingYPosition = -( m_CanvasRectTransform.sizeDelta.y / 2f ) - m_BalloonGenerationSettings.m_StartingOffsetFromBottom;
        m_EndingYPosition = ( m_CanvasRectTransform.sizeDelta.y / 2f ) + m_BalloonGenerationSettings.m_EndingOffsetFromTop;
  
        // Prewarm.
        if( m_Prewarm )
        {

            // Prewarm starts balloons part-way along their paths at i/N. With 4 balloons they
            // begin at 0, 0.25, 0.5 and 0.75 of their lifetime. A count of zero spawns none.
            for( int i = 0; i < m_BalloonGenerationSettings.m_NumberOfPrewarmBalloons; i++ )
            {

                SpawnBalloon( (float)i / (float)m_BalloonGenerationSettings.m_NumberOfPrewarmBalloons );

            }

        }

    }

    // Update is called once per frame
    void Update()
    {

        // Update the timer.
        m_CurrentTimeSinceDeployingNewBalloon += Time.deltaTime;

        // If its time to spawn a balloon, then spawn a balloon.
        if( m_CurrentTimeSinceDeployingNewBalloon > m_CurrentTimeBeforeDeployingNewBalloon )
        {

            // Both timers start at zero, so the first spawn happens on the first frame with a
            // positive deltaTime.
            SpawnBalloon(0f);
            m_CurrentTimeSinceDeployingNewBalloon = 0f;
            m_CurrentTimeBeforeDeployingNewBalloon = Random.Range( m_BalloonGenerationSettings.m_MinimumTimeBeforeDeployingNewBalloon, m_BalloonGenerationSettings.m_MaximumTimeBeforeDeployingNewBalloon );

        }

    }

    /*
     * 
     * This spawns a balloon.
     * 
     */
    private void SpawnBalloon( float normalisedStartingTime )
    {

        // Declare the settings.
        BalloonSettings balloonSettings = default( BalloonSettings );

        // Calculate the next balloon colour.
        BalloonColour nextBalloonColour = BalloonColour.Red;
        // Colours step through BalloonColour in declared order and wrap from Green back to Red.
        if( m_PreviousBalloonColour == BalloonColour.Green )
        {

            nextBalloonColour = BalloonColour.Red;
    
        }
        else
        {

            nextBalloonColour = m_PreviousBalloonColour + 1;

        }

        // Get a random balloon X position.
        float balloonXPosition = Random.Range( m_MinimumXPosition, m_MaximumXPosition );

        // If the distance between that and the previous X position is too close, then move it away.
        if( Mathf.Abs( m_PreviousStartingX - balloonXPosition ) < m_BalloonGenerationSettings.m_MinimumDistanceBetweenSpawns )
        {

            // The position goes the gap from the previous one on its own side, or on the other
            // side when its own would leave the canvas. For example, with the previous spawn at
            // 100, a new pick of 120 and a minimum gap of 50, it moves to 150.
            if( balloonXPosition > m_PreviousStartingX ? m_PreviousStartingX + m_BalloonGenerationSettings.m_MinimumDistanceBetweenSpawns > m_MaximumXPosition : m_PreviousStartingX - m_BalloonGenerationSettings.m_MinimumDistanceBetweenSpawns >= m_MinimumXPosition )
            {

                balloonXPosition = m_PreviousStartingX - m_BalloonGenerationSettings.m_MinimumDistanceBetweenSpawns;

            }
            else
            {

                balloonXPosition = m_PreviousStartingX + m_BalloonGenerationSettings.m_MinimumDistanceBetweenSpawns;

            }    

        }

        // Speed.
        balloonSettings.m_Speed = Random.Range( m_BalloonGenerationSettings.m_MinimumSpeed, m_BalloonGenerationSettings.m_MaximumSpeed );

        // Sway.
        balloonSettings.m_Sway = Random.Range( m_BalloonGenerationSettings.m_MinimumSway, m_BalloonGenerationSettings.m_MaximumSway );

        // Size.
        balloonSettings.m_Size = Random.Range( m_BalloonGenerationSettings.m_MinimumBalloonSize, m_BalloonGenerationSettings.m_MaximumBalloonSize );

        // Sway frequency.
        balloonSettings.m_SwayFrequency = m_BalloonGenerationSettings.m_SwayFrequency;

        // String acceleration.
        balloonSettings.m_StringAcceleration = m_BalloonGenerationSettings.m_StringAcceleration;

        // Set the positions.
        balloonSettings.m_StartingPosition = new Vector3( balloonXPosition, m_StartingYPosition, balloonSettings.m_Size );
        balloonSettings.m_EndingPosition = new Vector3( balloonXPosition, m_EndingYPosition, balloonSettings.m_Size );

        // Set the parent.
        Transform parent;

        bool usingMips = false;

        // Size bands pick the layer. Sizes under 0.25 and under 0.3 use the mip sprites on layers
        // 1 and 2. Sizes under 0.35 go to layer 3, and anything larger goes to layer 4.
        if( balloonSettings.m_Size < 0.25f )
        {

            usingMips = true;
            parent = m_Layer1;

        }
        else if( balloonSettings.m_Size < 0.3f )
        {

            usingMips = true;
            parent = m_Layer2;

        }
        else if( balloonSettings.m_Size < 0.35f )
        {

            parent = m_Layer3;

        }
        else
        {

            parent = m_Layer4;

        }

        // Set whether or not to use mips.
        balloonSettings.m_UseMip = usingMips;

        // Reset the balloon of the current colour to be active and/or move it.
        switch( nextBalloonColour )
        {

            // Each colour reuses its own pool in index order. The chosen balloon is reset whether
            // or not it is still rising.
            case BalloonColour.Red:

                // Reset the balloon.
                m_RedBalloons[m_CurrentRedBalloonIndex].Reset( balloonSettings, parent, normalisedStartingTime );

                // Increment the balloon index.
                m_CurrentRedBalloonIndex = MonkeyLibrary.GetNextValidIndex( m_CurrentRedBalloonIndex, m_RedBalloons.Length, 0 );

                break;

            case BalloonColour.Green:

                // Reset the balloon.
                m_GreenBalloons[m_CurrentGreenBalloonIndex].Reset( balloonSettings, parent, normalisedStartingTime );

                // Increment the balloon index.
                m_CurrentGreenBalloonIndex = MonkeyLibrary.GetNextValidIndex( m_CurrentGreenBalloonIndex, m_GreenBalloons.Length, 0 );

                break;

            case BalloonColour.Yellow:

                // Reset the balloon.
                m_YellowBalloons[m_CurrentYellowBalloonIndex].Reset( balloonSettings, parent, normalisedStartingTime );

                // Increment the balloon index.
                m_CurrentYellowBalloonIndex = MonkeyLibrary.GetNextValidIndex( m_CurrentYellowBalloonIndex, m_YellowBalloons.Length, 0 );

                break;

        }

        // Progress the colour.
        m_PreviousBalloonColour = nextBalloonColour;

        // Cache the X position.
        m_PreviousStartingX = balloonXPosition;

    }

}
