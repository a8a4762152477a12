/*
 * Shows a table of saved level records in six UI text columns and reorders the records on request.
 * Update takes the records from LevelRecords once, then redraws whenever UpdatedLevelDisplay is
 * false. Sort sets that flag after writing its new order back into m_LocalLevelsSave, so a sort
 * appears on the next frame. Sort builds the new order by repeatedly finding the next distinct
 * value of the chosen field and copying every record that holds it. Asking for the same field
 * twice in a row reverses the order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class LevelRecordManager : MonoBehaviour {
	public static LevelRecordManager m_Instance;
	/// <summary>
	/// Each text column gets one value per line from UpdateLevelDisplay, so the columns line up row
	/// by row.
	/// </summary>
	public Text m_LevelNumberText;
	public Text m_LocationText;
	public Text m_TaskText;
	public Text m_DateOfLastPlayText;
	public Text m_TotalPlaysText;
	public Text m_ConsecutivePlaysText;

    /// <summary>
    /// Field name of the last accepted sort; Sort compares against it to decide whether to flip
    /// direction.
    /// </summary>
    string m_MostRecentSort = "";
    LevelInfo[] m_LocalLevelsSave;
    
	/// <summary>
	/// Direction flag for Sort: true fills the result from the front, false from the back.
	/// </summary>
	bool m_Inverted;

	/// <summary>
	/// Per-column copies of the records' values, rebuilt on every display update.
	/// </summary>
	int[] m_LevelNumbers = null;
	string[] m_Locations = null;
	string[] m_Tasks = null;
	int [] m_TotalPlays = null;
	int [] m_ConsecutivePlays = null;
	DateTime[] m_DateOfLastPlays = null;
	bool m_LoadedLevelSaves = false;
	/// <summary>
	/// Set false to have the columns redrawn on the next Update, which sets it true again after
	/// drawing.
	/// </summary>
	public bool UpdatedLevelDisplay;


    /// <summary>
    /// The first instance becomes m_Instance; any later one destroys its own game object.
    /// </summary>
    void Awake () {
        if(m_Instance == null)
        {
            m_Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
		// Records are read once, on the first frame, from LevelRecords.m_Instance, which must
		// exist by then. This runs before the redraw below so UpdateLevelDisplay has data on that
		// same frame.
		if(m_LoadedLevelSaves == false)
        {
            m_LocalLevelsSave = LevelRecords.m_Instance.m_Levels;
            m_LoadedLevelSaves = true;
		}

		if(UpdatedLevelDisplay == false)
        {
			UpdateLevelDisplay();
			UpdatedLevelDisplay = true;
        }
	}

	/// <summary>
	/// Clears each column and rebuilds it with one line per record, in the current order of
	/// m_LocalLevelsSave, so row i of every column describes the same level. It needs
	/// m_LocalLevelsSave to be loaded first, which Update ensures before calling it.
	/// </summary>
	public void UpdateLevelDisplay()
    {
        m_LevelNumberText.text = "";
        m_LocationText.text = "";
        m_TaskText.text = "";
        m_TotalPlaysText.text = "";
        m_ConsecutivePlaysText.text = "";
        m_DateOfLastPlayText.text = "";

		m_LevelNumbers = new int[m_LocalLevelsSave.Length];
		m_Locations = new string[m_LocalLevelsSave.Length];
		m_Tasks = new string[m_LocalLevelsSave.Length];
		m_TotalPlays = new int[m_LocalLevelsSave.Length];
		m_ConsecutivePlays = new int[m_LocalLevelsSave.Length];
		m_DateOfLastPlays = new DateTime[m_LocalLevelsSave.Length];

		for (int i = 0; i < m_LocalLevelsSave.Length; i++){
			m_LevelNumbers[i] = m_LocalLevelsSave[i].m_LevelNumber;
			m_LevelNumberText.text += m_LevelNumbers[i] + "\n";
			// The Location column shows the record's m_Difficulty and the Task column its m_Type.
			m_Locations[i] = m_LocalLevelsSave[i].m_Difficulty;
			m_LocationText.text += m_Locations[i] + "\n";
			m_Tasks[i] = m_LocalLevelsSave[i].m_Type;
			m_TaskText.text += m_Tasks[i] + "\n";
			m_TotalPlays[i] = m_LocalLevelsSave[i].m_TotalPlays;
			m_TotalPlaysText.text += m_TotalPlays[i] + "\n";
			m_ConsecutivePlays[i] = m_LocalLevelsSave[i].m_ConsecutivePlays;
			m_ConsecutivePlaysText.text += m_ConsecutivePlays[i] + "\n";
			m_DateOfLastPlays[i] = m_LocalLevelsSave[i].m_DateOfLastPlay;
			// The date is written with DateTime's default string form.
			m_DateOfLastPlayText.text += m_DateOfLastPlays[i] + "\n";
		}

    }

    /// <summary>
    /// Accepts Difficulty, Type, TotalPlays, ConsecutivePlays, LevelNumber or DateTime. Any other
    /// string changes only m_Inverted and leaves the records, the display flag and m_MostRecentSort
    /// as they were.
    /// </summary>
    public void Sort( string sortOn )
    {

        // Flag to determine if levels need sorting or not.
        bool sortLevels = false;

        // New sorted levels array.
        LevelInfo[] sortedLevelsList = new LevelInfo[m_LocalLevelsSave.Length];

        // Check the last typed sort.
        if( m_MostRecentSort == sortOn )
        {

            // Repeating the last field flips the direction; switching to a new field starts with
            // m_Inverted true.
            m_Inverted = !m_Inverted;

        }
        else
        {

            m_Inverted = true;

        }

        // Check the current sortTypee.
        if( sortOn == "Difficulty" )
        {

            // Each pass finds the smallest difficulty above lastDiff, starting above "aaa" and
            // below "zzz", then places every record with that difficulty. With difficulties B, A,
            // B the passes pick A and then B, giving A, B, B when m_Inverted is true.
            int diffCounter = 0;
            string lastDiff = "aaa";


            while( diffCounter < sortedLevelsList.Length )
            {

                string currentDiff = "zzz";

                for( int i = 0; i < m_LocalLevelsSave.Length; i++ )
                {

                    if( m_LocalLevelsSave[i].m_Difficulty.CompareTo( currentDiff ) < 0 && m_LocalLevelsSave[i].m_Difficulty.CompareTo( lastDiff ) > 0 )
                    {

                        currentDiff = m_LocalLevelsSave[i].m_Difficulty;

                    }

                }

                // Remembering the value just placed makes the next pass look strictly above it, so
                // each distinct value is handled once and all records sharing it are copied in the
                // same pass.
                lastDiff = currentDiff;

                // True writes from index 0 upward, giving ascending order. False writes from the
                // last index downward, giving descending order, and tied records come out in
                // reverse of their original order.
                if( m_Inverted )
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentDiff == m_LocalLevelsSave[j].m_Difficulty )
                        {

                            sortedLevelsList[diffCounter] = m_LocalLevelsSave[j];
                            diffCounter++;

                        }

                    }

                }
                else
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentDiff == m_LocalLevelsSave[j].m_Difficulty )
                        {

                            sortedLevelsList[sortedLevelsList.Length - 1 - diffCounter] = m_LocalLevelsSave[j];
                            diffCounter++;

                        }

                    }

                }

            }

            // Recording the field here is what lets the next call with the same name flip
            // direction.
            sortLevels = true;
            m_MostRecentSort = sortOn;

        }
        else if( sortOn == "Type" )
        {

            // Same procedure as the Difficulty branch, applied to m_Type.
            int typeCounter = 0;
            string lastType = "aaa";


            while( typeCounter < sortedLevelsList.Length )
            {

                string currentType = "zzz";

                for( int i = 0; i < m_LocalLevelsSave.Length; i++ )
                {

                    if( m_LocalLevelsSave[i].m_Type.CompareTo( currentType ) < 0 && m_LocalLevelsSave[i].m_Type.CompareTo( lastType ) > 0 )
                    {

                        currentType = m_LocalLevelsSave[i].m_Type;

                    }

                }

                lastType = currentType;

                if( m_Inverted )
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentType == m_LocalLevelsSave[j].m_Type )
                        {

                            sortedLevelsList[typeCounter] = m_LocalLevelsSave[j];
                            typeCounter++;

                        }

                    }

                }
                else
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentType == m_LocalLevelsSave[j].m_Type )
                        {

                            sortedLevelsList[sortedLevelsList.Length - 1 - typeCounter] = m_LocalLevelsSave[j];
                            typeCounter++;

                        }

                    }

                }

            }

            sortLevels = true;
            m_MostRecentSort = sortOn;

        }
        else if( sortOn == "TotalPlays" )
        {

            // Numeric fields walk downward instead: each pass finds the largest count below
            // lastPlays, starting below int.MaxValue, so with m_Inverted true the result is
            // descending. Counts 3, 7, 3 give 7, 3, 3 when inverted and 3, 3, 7 otherwise.
            int playCounter = 0;
            int lastPlays = int.MaxValue;


            while( playCounter < sortedLevelsList.Length )
            {

                int currentPlays = -1;

                for( int i = 0; i < m_LocalLevelsSave.Length; i++ )
                {

                    if( m_LocalLevelsSave[i].m_TotalPlays > currentPlays && m_LocalLevelsSave[i].m_TotalPlays < lastPlays )
                    {

                        currentPlays = m_LocalLevelsSave[i].m_TotalPlays;

                    }

                }

                lastPlays = currentPlays;

                if( m_Inverted )
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentPlays == m_LocalLevelsSave[j].m_TotalPlays )
                        {

                            sortedLevelsList[playCounter] = m_LocalLevelsSave[j];
                            playCounter++;

                        }

                    }

                }
                else
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentPlays == m_LocalLevelsSave[j].m_TotalPlays )
                        {

                            sortedLevelsList[sortedLevelsList.Length - 1 - playCounter] = m_LocalLevelsSave[j];
                            playCounter++;

                        }

                    }

                }

            }

            sortLevels = true;
            m_MostRecentSort = sortOn;

        }
        else if( sortOn == "ConsecutivePlays" )
        {

            // Same descending walk as the TotalPlays branch, applied to m_ConsecutivePlays.
            int playCounter = 0;
            int lastPlays = int.MaxValue;


            while( playCounter < sortedLevelsList.Length )
            {

                int currentPlays = -1;

                for( int i = 0; i < m_LocalLevelsSave.Length; i++ )
                {

                    if( m_LocalLevelsSave[i].m_ConsecutivePlays > currentPlays && m_LocalLevelsSave[i].m_ConsecutivePlays < lastPlays )
                    {

                        currentPlays = m_LocalLevelsSave[i].m_ConsecutivePlays;

                    }

                }

                lastPlays = currentPlays;

                if( m_Inverted )
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentPlays == m_LocalLevelsSave[j].m_ConsecutivePlays )
                        {

                            sortedLevelsList[playCounter] = m_LocalLevelsSave[j];
                            playCounter++;

                        }

                    }

                }
                else
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentPlays == m_LocalLevelsSave[j].m_ConsecutivePlays )
                        {

                            sortedLevelsList[sortedLevelsList.Length - 1 - playCounter] = m_LocalLevelsSave[j];
                            playCounter++;

                        }

                    }

                }

            }

            sortLevels = true;
            m_MostRecentSort = sortOn;

        }
        else if( sortOn == "LevelNumber" )
        {

            // Same descending walk, applied to m_LevelNumber; level numbers 1, 2, 3 show as 3, 2,
            // 1 on the first LevelNumber sort.
            int levelCounter = 0;
            int lastLevel = int.MaxValue;


            while( levelCounter < sortedLevelsList.Length )
            {

                int currentLevel = -1;

                for( int i = 0; i < m_LocalLevelsSave.Length; i++ )
                {

                    if( m_LocalLevelsSave[i].m_LevelNumber > currentLevel && m_LocalLevelsSave[i].m_LevelNumber < lastLevel )
                    {

                        currentLevel = m_LocalLevelsSave[i].m_LevelNumber;

                    }

                }

                lastLevel = currentLevel;

                if( m_Inverted )
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentLevel == m_LocalLevelsSave[j].m_LevelNumber )
                        {

                            sortedLevelsList[levelCounter] = m_LocalLevelsSave[j];
                            levelCounter++;

                        }

                    }

                }
                else
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentLevel == m_LocalLevelsSave[j].m_LevelNumber )
                        {

                            sortedLevelsList[sortedLevelsList.Length - 1 - levelCounter] = m_LocalLevelsSave[j];
                            levelCounter++;

                        }

                    }

                }

            }

            sortLevels = true;
            m_MostRecentSort = sortOn;

        }
        else if( sortOn == "DateTime" )
        {

            // Dates walk downward from DateTime.MaxValue, so the first DateTime sort puts the most
            // recent play first.
            int dateCounter = 0;
            DateTime lastDate = DateTime.MaxValue;


            while( dateCounter < sortedLevelsList.Length )
            {

                DateTime currentDate = DateTime.MinValue;

                for( int i = 0; i < m_LocalLevelsSave.Length; i++ )
                {

                    if( m_LocalLevelsSave[i].m_DateOfLastPlay > currentDate && m_LocalLevelsSave[i].m_DateOfLastPlay < lastDate )
                    {

                        currentDate = m_LocalLevelsSave[i].m_DateOfLastPlay;

                    }

                }

                lastDate = currentDate;

                if( m_Inverted )
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentDate == m_LocalLevelsSave[j].m_DateOfLastPlay )
                        {

                            sortedLevelsList[dateCounter] = m_LocalLevelsSave[j];
                            dateCounter++;

                        }

                    }

                }
                else
                {

                    for( int j = 0; j < m_LocalLevelsSave.Length; j++ )
                    {

                        if( currentDate == m_LocalLevelsSave[j].m_DateOfLastPlay )
                        {

                            sortedLevelsList[sortedLevelsList.Length - 1 - dateCounter] = m_LocalLevelsSave[j];
                            dateCounter++;

                        }

                    }

                }

            }

            sortLevels = true;
            m_MostRecentSort = sortOn;

        }

        // If levels need to be sorted and saved, then do so.
        if( sortLevels )
        {

            // Flag for a display refresh.
            UpdatedLevelDisplay = false;

            // Sort.
            for( int i = 0; i < m_LocalLevelsSave.Length; i++ )
            {

                // The sorted order replaces the records in place, and the redraw flagged above
                // then rewrites every column in this order on the next Update.
                m_LocalLevelsSave[i] = sortedLevelsList[i];

            }

        }

    }

}
