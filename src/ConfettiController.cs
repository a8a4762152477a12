using UnityEngine;

/// <summary>
/// Re-lays the sources along the top of the main camera view every frame, including in edit mode,
/// so they follow changes to the view size.
/// </summary>
[ExecuteInEditMode]
public class ConfettiController : MonoBehaviour
{

    public GameObject[ ] m_ConfettiSources;

    public float         m_ConfettiOffsetFromTop = 2f;
    public float         m_DistanceBetweenSources = 7.5f;
    public float         m_Depth = -5f; 

    // Update is called once per frame
    void Update()
    {

        Camera mainCamera = Camera.main;

        // Get the size of the camera view in world space.
        Vector3 worldPointTopLeft = mainCamera.ViewportToWorldPoint( new Vector3( 0f, 1f, 0f ) );
        Vector3 worldPointTopRight = mainCamera.ViewportToWorldPoint( new Vector3( 1f, 1f, 0f ) );

        // Push in a little.
        worldPointTopLeft.x += ( m_DistanceBetweenSources / 2f );
        // Insetting both ends by half the spacing leaves the outer sources half a gap inside the
        // edges.
        worldPointTopRight.x -= ( m_DistanceBetweenSources / 2f );

        // Calculate the number of confetti sources required to fill the width of the camera view.
        int numberOfSourcesNeeded = (int)((worldPointTopLeft - worldPointTopRight).magnitude / m_DistanceBetweenSources);
        // At least 2, so the i / (n - 1) spacing never divides by zero, and at most the number of
        // sources available. For example, a 30-unit view with 7.5 spacing leaves 22.5 after the
        // inset, giving 3 sources: left, middle and right.
        numberOfSourcesNeeded = Mathf.Max( Mathf.Min( m_ConfettiSources.Length, numberOfSourcesNeeded ), 2 );

        // Position each confetti source and disable any that are not required.
        for( int i = 0; i < m_ConfettiSources.Length; i++ )
        { 

            // If this confetti source is required, then position it. Otherwise disable it.
            if( i < numberOfSourcesNeeded )
            {

                // Position it.
                Vector3 newPosition = Vector3.Lerp( worldPointTopLeft, worldPointTopRight, (float)i / (float)( numberOfSourcesNeeded - 1 ) );
                newPosition.z = m_Depth;
                newPosition.y += m_ConfettiOffsetFromTop;
                m_ConfettiSources[i].transform.position = newPosition;

                m_ConfettiSources[i].SetActive( true );

            }
            else
            {

                m_ConfettiSources[i].SetActive( false );

            }

        }

    }

}
