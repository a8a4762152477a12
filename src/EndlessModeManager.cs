/*
 * Runs endless mode. A pool of item and goal pairs (m_AllPairs, with m_BeingUsed marking which are
 * taken) feeds a list of falling items, and each live pair's data sits in m_ActivePairs keyed by
 * its item. Update releases one waiting item per drop interval and moves released items down. An
 * item falling past the border's bottom costs a life, and a completed goal reported by GoalManager
 * adds score. Each loss or completion frees its pair and draws a new one. Every 100 points the
 * drop interval shortens, speed rises and one more goal slot may open; m_RestartMenuActive freezes
 * everything until resume or restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndlessModeManager : MonoBehaviour
{
    //Static Singleton Property
    public static EndlessModeManager m_Instance;

    /// <summary>
    /// A value type, so changing a field of a stored entry means writing a whole new ItemData back
    /// into the dictionary, as MakeBlockStartFalling does.
    /// </summary>
    public struct ItemData
    {
        public Goal goal;
        public int index;
        public float fallSpeed;
        public bool isFalling;

        public ItemData(Goal goal, int index, float fallSpeed, bool isFalling)
        {
            this.goal = goal;
            this.index = index;
            this.fallSpeed = fallSpeed;
            this.isFalling = isFalling;
        }
    }

    //DATA
    //-------------------------------------------------------------
    private Vector3 m_OffscreenPosition = new Vector3(-99999, -99999, -99999);
    private int m_LivesRemaining = 3;

    /// <summary>
    /// The drop interval starts at 3 s and loses 0.5 s per milestone down to the 1 s floor: 3, 2.5,
    /// 2, 1.5, then 1 from the fourth milestone on.
    /// </summary>
    private float m_TimeBetweenItemsDropping = 3f;
    private float m_TimeBetweenItemsDroppingMin = 1f;
    private float m_TimeBetweenItemsDroppingMileStoneDecrease = 0.5f;
    /// <summary>
    /// Goals shown at once; grows by one per milestone but never past the number of goal positions.
    /// </summary>
    private int m_DesiredNumberOfGoalsOnScreen = 2;
    /// <summary>
    /// Goals that got no slot, parked off screen until ReplaceGoal hands one a finished goal's
    /// position.
    /// </summary>
    private Queue<Goal> m_GoalQueue = new Queue<Goal>();
    /// <summary>
    /// With 50 points per completion, every second completion reaches a milestone.
    /// </summary>
    private int m_ScoreMileStone = 100;

    /// <summary>
    /// Fall speed is in anchored units per frame: base 1 plus or minus 0.1 per item, and the base
    /// grows by 0.2 per milestone.
    /// </summary>
    private float m_SpeedVariation = 0.1f;
    private float m_BaseSpeed = 1f;
    private float m_MileStoneSpeedIncrease = 0.2f;
    private Dictionary<Item, ItemData> m_ActivePairs = new Dictionary<Item, ItemData>();
    public RectTransform[] m_GoalPositions;
    /// <summary>
    /// Parallel to m_GoalPositions and sized in Awake.
    /// </summary>
    public bool[] m_GoalPositionIsOccupied;

    //PUBLIC DATA
    public List<Item> m_FallingItems;
    public ItemGoalPair[] m_AllPairs;
    /// <summary>
    /// Parallel to m_AllPairs; true while that pair's item is in play.
    /// </summary>
    private bool[] m_BeingUsed;
    public Text m_ScoreText;
    public int m_Score;
    public Text m_LivesRemainingText;
    public Text m_DebugText;
    private float m_TimeSinceLastItemDropped;
    private int m_NumberOfGoalsOnScreen;
    private int m_ProgressTowardsNextMileStone;

    /// <summary>
    /// A quarter of the border width; items spawn within plus or minus this of centre, the middle
    /// half of the border.
    /// </summary>
    private float m_DropPositionVariation;

    //Restart Menu Data
    private bool m_RestartMenuActive;
    public CanvasGroup m_PauseCanvasGroup;
    public Button m_UnpauseButton;
    public Button m_RestartButton;
    public Text m_PauseScoreText;

    /// <summary>
    /// Reused as the out target when looking up the entry being removed.
    /// </summary>
    private ItemData m_ItemDataBeingRemoved;

    private int m_ActiveGoalCount;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // Only the first instance stays; later ones are destroyed and return before touching any
        // fields.
        if (m_Instance == null)
            m_Instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }

        m_LivesRemainingText.text = "Lives: " + m_LivesRemaining;

        // Both flag arrays take their lengths from the inspector-filled arrays, so those must be
        // assigned before Awake.
        m_BeingUsed = new bool[m_AllPairs.Length];
        m_GoalPositionIsOccupied = new bool[m_GoalPositions.Length];

       
    }

    void Start()
    {
        // Read in Start rather than Awake because it needs Border.m_Instance and its rect.
        m_DropPositionVariation = Border.m_Instance.m_RectTransform.rect.width / 4f;

        // Three pairs but two goal slots at first, so the third goal starts queued off screen.
        AddNewItemGoalPairToActive();
        AddNewItemGoalPairToActive();
        AddNewItemGoalPairToActive();
    }

    // Update is called once per frame
    void Update()
    {
        // While the pause or restart menu is open, neither the drop timer nor falling advance.
        if (!m_RestartMenuActive)
        {
            // Each time the timer passes the interval, it resets to 0 and one more waiting item
            // starts falling.
            m_TimeSinceLastItemDropped += Time.deltaTime;
            if (m_TimeSinceLastItemDropped > m_TimeBetweenItemsDropping)
            {
                m_TimeSinceLastItemDropped = 0;
                MakeBlockStartFalling();
            }

            // Iterates a copy because ObjectFellOffScreen removes items from m_FallingItems inside
            // the loop.
            foreach (Item item in m_FallingItems.ToArray())
            {
                // A lost game stops the rest of the frame's falls too, so no life is lost past zero.
                if (m_ActivePairs[item].isFalling && !m_RestartMenuActive)
                {
                    // Moves by fallSpeed per frame, not scaled by deltaTime.
                    item.m_RectTransform.anchoredPosition -= new Vector2(0, m_ActivePairs[item].fallSpeed);

                    // The anchored y is the item's centre, so this fires once its top edge is
                    // below the border's bottom. For a border 1000 high and an item 100 high, that
                    // is when y drops under -550.
                    if (item.m_RectTransform.anchoredPosition.y + item.m_RectTransform.rect.height / 2f < -Border.m_Instance.m_RectTransform.rect.height / 2f)
                    {
                        ObjectFellOffScreen(item);
                    }
                }
            }
        }
    }

    public void AddPairToFallingQueue(ItemGoalPair itemGoalPair, int index)
    {

        if (m_FallingItems.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so the new item goes either just
            // before the last entry or at the end. For Count 3, the index is 2 or 3.
            m_FallingItems.Insert(UnityEngine.Random.Range(m_FallingItems.Count - 1, m_FallingItems.Count + 1), itemGoalPair.m_Item);
        }
        else
        {
            m_FallingItems.Add(itemGoalPair.m_Item);
        }

        // Items enter not falling; MakeBlockStartFalling later releases them in list order.
        m_ActivePairs.Add(itemGoalPair.m_Item, new ItemData(itemGoalPair.m_Goal, index, m_BaseSpeed + Random.Range(-m_SpeedVariation, m_SpeedVariation), false));
        // Places the item's bottom edge on the border's top edge, at a random x within the drop
        // spread.
        itemGoalPair.m_Item.m_RectTransform.anchoredPosition = new Vector2(UnityEngine.Random.Range(-m_DropPositionVariation, m_DropPositionVariation), Border.m_Instance.m_RectTransform.rect.height / 2f + itemGoalPair.m_Item.m_RectTransform.rect.height / 2f);


        PlaceNewGoal(itemGoalPair.m_Goal);
        itemGoalPair.m_Item.m_Matchable.ResetMatch();
        itemGoalPair.m_Goal.m_Matchable.ResetMatch();
        itemGoalPair.m_Goal.m_ActivationTiming.Activate();
        itemGoalPair.m_Item.m_ActivationTiming.Activate();
    }


    /// <summary>
    /// Frees the pair's pool index so AddNewItemGoalPairToActive can pick it again, and drops its
    /// dictionary entry.
    /// </summary>
    public void RemoveItemPairFromActive(Item item)
    {
        m_FallingItems.Remove(item);
        m_ActivePairs.TryGetValue(item, out m_ItemDataBeingRemoved);
        m_ItemDataBeingRemoved.goal.m_ActivationTiming.Deactivate();
        m_BeingUsed[m_ItemDataBeingRemoved.index] = false;
        item.m_ActivationTiming.Deactivate();
        m_BeingUsed[m_ItemDataBeingRemoved.index] = false;
        m_ActivePairs.Remove(item);
    }

    /// <summary>
    /// When lives reach zero, the game ends and the pair stays in place. Otherwise the lost pair is
    /// replaced so the number in play stays the same.
    /// </summary>
    public void ObjectFellOffScreen(Item item)
    {
        item.gameObject.SetActive(false);

        m_LivesRemaining--;
        m_LivesRemainingText.text = "Lives: " + m_LivesRemaining;
        if (m_LivesRemaining <= 0)
        {
            GameLost();
        }
        else
        {
            // Must run before RemoveItemPairFromActive, which deletes the entry that holds this
            // goal.
            ReplaceGoal(m_ActivePairs[item].goal);
            RemoveItemPairFromActive(item);
            AddNewItemGoalPairToActive();
        }
    }

    /// <summary>
    /// Called by GoalManager after it has marked both sides matched and deactivated them.
    /// </summary>
    public void GoalCompleted(Item itemCompleted, Goal goalCompleted)
    {
        m_Score += 50;
        m_ProgressTowardsNextMileStone += 50;

        // The completed pair is still marked in use here, so the new pair is always a different
        // one.
        AddNewItemGoalPairToActive();

        // Example: a second completion brings progress to 100, so the interval goes from 3 to 2.5,
        // base speed from 1 to 1.2, desired goals from 2 to 3, and one extra pair is drawn.
        if (m_ProgressTowardsNextMileStone >= m_ScoreMileStone)
        {
            m_TimeBetweenItemsDropping -= m_TimeBetweenItemsDroppingMileStoneDecrease;

            if (m_TimeBetweenItemsDropping < m_TimeBetweenItemsDroppingMin)
            {
                m_TimeBetweenItemsDropping = m_TimeBetweenItemsDroppingMin;
            }

            // Subtracting keeps any overshoot toward the next milestone instead of discarding it.
            m_ProgressTowardsNextMileStone -= m_ScoreMileStone;
            m_BaseSpeed += m_MileStoneSpeedIncrease;

            if (m_DesiredNumberOfGoalsOnScreen < m_GoalPositions.Length)
            {
                m_DesiredNumberOfGoalsOnScreen++;
                AddNewItemGoalPairToActive();
            }
        }

        m_ScoreText.text = "Score: " + m_Score;

        ReplaceGoal(goalCompleted);
        RemoveItemPairFromActive(itemCompleted);
    }

    /// <summary>
    /// Scans from a random start to the end, then wraps from 0 to just before the start, and takes
    /// the first unused pair. If every pair is in use, nothing is added.
    /// </summary>
    public void AddNewItemGoalPairToActive()
    {
        // find a non used pair.
        int startingIndex = UnityEngine.Random.Range(0, m_AllPairs.Length);
        bool foundPair = false;

        for (int i = startingIndex; i < m_AllPairs.Length; i++)
        {
            if (!foundPair && !m_BeingUsed[i])
            {
                m_BeingUsed[i] = true;
                foundPair = true;
                AddPairToFallingQueue(m_AllPairs[i], i);
            }
        }

        if (!foundPair)
        {
            for (int i = 0; i < startingIndex; i++)
            {
                if (!foundPair && !m_BeingUsed[i])
                {
                    m_BeingUsed[i] = true;
                    foundPair = true;
                    AddPairToFallingQueue(m_AllPairs[i], i);
                }
            }
        }
    }

    /// <summary>
    /// Releases at most one item per call: the first in m_FallingItems order that is not yet
    /// falling.
    /// </summary>
    public void MakeBlockStartFalling()
    {
        bool addedBlockToFalling = false;
        foreach (Item item in m_FallingItems.ToArray())
        {
            if (!addedBlockToFalling && !m_ActivePairs[item].isFalling)
            {
                m_ActivePairs[item] = new ItemData(m_ActivePairs[item].goal, m_ActivePairs[item].index, m_ActivePairs[item].fallSpeed, true);
                addedBlockToFalling = true;
            }
        }
    }


    //Goal positions management
    public Vector3 NewGoalPosition()
    {
        // Takes the lowest free slot. Slots are cleared only by RestartButtonPressed, and with
        // none free it returns zero.
        for (int i = 0; i < m_GoalPositions.Length; i++)
        {
            if (!m_GoalPositionIsOccupied[i])
            {
                m_GoalPositionIsOccupied[i] = true;
                return m_GoalPositions[i].anchoredPosition;
            }
        }

        return Vector3.zero;
    }

    public void PlaceNewGoal(Goal usedGoal)
    {
        // Below the desired count, the goal gets a slot; otherwise it is parked off screen and
        // queued.
        if (m_NumberOfGoalsOnScreen < m_DesiredNumberOfGoalsOnScreen)
        {
            usedGoal.m_RectTransform.anchoredPosition = NewGoalPosition();
            m_NumberOfGoalsOnScreen++;
        }
        else
        {
            usedGoal.m_RectTransform.anchoredPosition = m_OffscreenPosition;
            m_GoalQueue.Enqueue(usedGoal);
        }
    }

    public void ReplaceGoal(Goal finishedGoal)
    {
        // The oldest queued goal takes over the finished goal's position; with an empty queue,
        // nothing moves.
        if (m_GoalQueue.Count > 0)
        {
            m_GoalQueue.Dequeue().m_RectTransform.anchoredPosition = finishedGoal.m_RectTransform.anchoredPosition;
        }
    }

    //~DEBUGGING/Testing

    public void DebugButtonPressed()
    {
        // Builds one line per falling item with its falling flag.
        string debugText = "PRINT FROM DEBUG BUTTON";
        foreach (Item item in m_FallingItems)
        {
            debugText += item.name + " is falling " + m_ActivePairs[item].isFalling + "\n";
        }
    }

    public void GameLost()
    {
        // Opening the menu in restart mode sets m_RestartMenuActive, which stops Update; the high
        // score is stored only if beaten.
        PauseMenuOpen(true);
        if (GlobalManager.m_Instance.GetEndlessHighScore() < m_Score)
        {
            GlobalManager.m_Instance.SaveEndlessHighscore(m_Score);
        }
    }

    public void PauseMenuOpen(bool isRestarting)
    {
        m_PauseScoreText.text = "Score: " + m_Score;

        // Only one of the two buttons is shown: restart after a loss, unpause otherwise.
        m_UnpauseButton.gameObject.SetActive(!isRestarting);
        m_RestartButton.gameObject.SetActive(isRestarting);

        m_PauseCanvasGroup.alpha = 1;
        m_PauseCanvasGroup.interactable = true;
        m_RestartMenuActive = true;
    }

    public void ResumeButtonPressed()
    {
        m_PauseCanvasGroup.alpha = 0;
        m_PauseCanvasGroup.interactable = false;
        m_RestartMenuActive = false;
    }

    public void MainMenuButtonPressed()
    {
        // Loads the main menu, then unloads the endless level, both with the fade flag set.
        LoadingManager.m_Instance.LoadScene("MainMenu", true);
        LoadingManager.m_Instance.UnloadScene("EndlessLevel", true);
    }

    public void RestartButtonPressed()
    {
        // These values repeat the field initialisers so a restart begins exactly like a fresh
        // scene.
        m_LivesRemaining = 3;
        m_TimeBetweenItemsDropping = 3f;
        m_TimeBetweenItemsDroppingMin = 1f;
        m_TimeBetweenItemsDroppingMileStoneDecrease = 0.5f;
        m_TimeSinceLastItemDropped = 0;
        m_NumberOfGoalsOnScreen = 0;
        m_DesiredNumberOfGoalsOnScreen = 2;
        m_ScoreMileStone = 100;
        m_ProgressTowardsNextMileStone = 0;
        m_BaseSpeed = 1f;
        m_Score = 0;

        for (int i = 0; i < m_GoalPositionIsOccupied.Length; i++)
        {
            m_GoalPositionIsOccupied[i] = false;
        }

        for (int i = 0; i < m_BeingUsed.Length; i++)
        {
            m_BeingUsed[i] = false;
        }

        // Items and goals still listed are deactivated and moved off screen before the collections
        // are replaced; queued goals are already off screen.
        foreach (Item item in m_FallingItems)
        {
            item.m_ActivationTiming.Deactivate();
            m_ActivePairs[item].goal.m_ActivationTiming.Deactivate();
            item.m_RectTransform.anchoredPosition = m_OffscreenPosition;
            m_ActivePairs[item].goal.m_RectTransform.anchoredPosition = m_OffscreenPosition;
        }

        m_GoalQueue = new Queue<Goal>();
        m_ActivePairs = new Dictionary<Item, ItemData>();
        m_FallingItems = new List<Item>();

        m_PauseCanvasGroup.alpha = 0;
        m_PauseCanvasGroup.interactable = false;
        m_RestartMenuActive = false;
        m_LivesRemainingText.text = "Lives: " + m_LivesRemaining;
        m_ScoreText.text = "Score: " + m_Score;
        // Three pairs again, matching Start.
        AddNewItemGoalPairToActive();
        AddNewItemGoalPairToActive();
        AddNewItemGoalPairToActive();
    }
}
