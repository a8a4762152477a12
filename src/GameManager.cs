/*
 * Holds the level's game state in a static-accessed singleton and counts play time, raising the
 * time-up popup once the limit in minutes is reached. Static methods switch the state and record
 * which overlay scenes (pause, level complete, time up) are loaded. ReturnToMainMenu unloads
 * exactly those scenes along with the level before loading the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public enum GameState { InGame, Paused, LevelComplete, TimeUp };
    public static GameManager s_Instance;
    public GameState m_CurrentGameState;

    public AudioClip m_MenuIntroMusic;
    public AudioClip m_MenuLoopingMusic;

    private float m_PlayTimeLimitMins;
    private float m_PlayTimeCurrentSeconds;

    private bool m_LevelCompleteLoaded;
    private bool m_PauseLoaded;
    private bool m_TimeUpLoaded;

    public GameObject[] m_GameObjectsToEnableDuringLevelComplete;

    private void Awake()
    {
        if(s_Instance == null)
        {
            // s_Instance is set before PlayingGame, which reads it through GetGameState. The time
            // limit is read afterwards.
            s_Instance = this;
            PlayingGame();
            m_PlayTimeLimitMins = ModeSelect.GetPlaytimeDuration();
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    private void Update()
    {
        // A limit of 0 or less turns the timer off. With 5 minutes, time up fires after 300 s, and
        // the count restarts from 0.
        if(m_PlayTimeLimitMins > 0)
        {
            m_PlayTimeCurrentSeconds += Time.deltaTime;

            if((m_PlayTimeCurrentSeconds/60f) >= m_PlayTimeLimitMins)
            {
                m_PlayTimeCurrentSeconds = 0f;
                TimeUp();
            }
        }

        
    }

    public static GameState GetGameState()
    {
        return s_Instance.m_CurrentGameState;
    }

    //Game is paused.
    public static void GameWasPaused()
    {
        s_Instance.m_PauseLoaded = true;
        s_Instance.m_CurrentGameState =  GameState.Paused;
    }

    //Game is unpaused.
    public static void GameWasUnpaused()
    {
        s_Instance.m_PauseLoaded = false;
        s_Instance.m_CurrentGameState = GameState.InGame;
    }

    //Level is completed.
    public static void LevelWasCompleted()
    {
        s_Instance.m_LevelCompleteLoaded = true;
        LevelRecords.m_Instance.LevelComplete(ModeSelect.m_Instance.GetCurrentLevelName(), true);
        LevelController.ClearPairs();
        ModeSelect.RefreshMainLevel();
    }

    //Playing game - from menu, level complete, or unpause.
    public static void PlayingGame()
    {
        // Clears the flag for the overlay being left. On the first call the state is InGame, the
        // enum's default value, so only the time-up flag changes.
        if(GetGameState() == GameState.LevelComplete)
        {
            s_Instance.m_LevelCompleteLoaded = false;
        }
        else if (GetGameState() == GameState.Paused)
        {
            s_Instance.m_PauseLoaded = false;
        }
        s_Instance.m_TimeUpLoaded = false;
        DebugManager.Log("InGame", s_Instance.gameObject);
        s_Instance.m_CurrentGameState = GameState.InGame;
    }

    //Play time has run out.
    public static void TimeUp()
    {
        // Enables every listed object, loads the popup scene, plays the time-up audio and records
        // the popup as loaded.
        for(int i = 0; i < s_Instance.m_GameObjectsToEnableDuringLevelComplete.Length; i++)
        {
            s_Instance.m_GameObjectsToEnableDuringLevelComplete[i].SetActive(true);
        }
        LoadingManager.m_Instance.LoadScene("TimerRanOutPopup");
        LevelAudioManager.PlayTimeIsUpAudio();
        s_Instance.m_TimeUpLoaded = true;
        DebugManager.Log("TimeUp", s_Instance.gameObject);
        s_Instance.m_CurrentGameState = GameState.TimeUp;
    }

    //Loaded new level from level select
    public static void LoadedNewLevel()
    {
    }
    
    public static void ReturnToMainMenu()
    {
        // Unloads the main level scene, plus the numbered level scene if a GoalManager exists.
        LoadingManager.m_Instance.UnloadScene(LoadingManager.s_MainLevelScene, true);
        if (GoalManager.m_Instance != null)
        {
            LoadingManager.m_Instance.UnloadScene("Level" + GoalManager.m_Instance.m_CurrentLevelIndex, true);
        }
        AudioManager.QueueMusic(s_Instance.m_MenuIntroMusic, MusicTransitionType.FadeImmediately, false, true, 0.5f);
        AudioManager.QueueMusic(s_Instance.m_MenuLoopingMusic, MusicTransitionType.PlayAfter, true, false, 0.5f);
        // These flags decide which overlay scenes are still open and need unloading.
        if (s_Instance.m_PauseLoaded)
        {
            LoadingManager.m_Instance.UnloadScene("PauseMenu", true);
        }

        if (s_Instance.m_LevelCompleteLoaded)
        {
            LoadingManager.m_Instance.UnloadScene("LevelComplete", true);
        }

        if (s_Instance.m_TimeUpLoaded)
        {
            LoadingManager.m_Instance.UnloadScene("TimerRanOutPopup", true);
        }

        LoadingManager.m_Instance.LoadScene("MainMenu", true);
    }

    public static ModeSelect.LevelType GetCurrentLevelType()
    {
        return ModeSelect.GetCurrentLevelType();
    }
}
