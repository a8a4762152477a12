/*
 * Tracks one finger at a time and classifies each finished touch as a tap, swipe or drag. While
 * tracking, Update adds frame time and records the latest position until no touches remain; on
 * that release frame it compares the duration and the start-to-last distance with the three
 * InputSetting ranges. The static getters read the singleton, so they need Awake to have run
 * first.
 */
using Lift.Debugging;
using UnityEngine;

[System.Serializable]
public struct InputSetting
{
	public float m_MinimumDuration;
	public float m_MaximumDuration;
	public float m_MinimumVectorLength;
	public float m_MaximumVectorLength;

	public InputSetting(float minimumDuration, float maximumDuration, float minimumVectorLength, float maximumVectorLength)
	{
		m_MinimumDuration = minimumDuration;
		m_MaximumDuration = maximumDuration;
		m_MinimumVectorLength = minimumVectorLength;
		m_MaximumVectorLength = maximumVectorLength;
	}
}

public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Tap is tested first, then swipe, then drag, so with these defaults a 0.3 s touch that moved
	/// 40 units is a swipe, the same movement over 1.5 s is a drag, and a 0.7 s touch that moved
	/// 0.05 units matches none and stays None.
	/// </summary>
	public InputSetting TapSettings = new InputSetting(0.0f, 0.5f, 0.0f, 0.1f);
	public InputSetting SwipeSettings = new InputSetting(0.1f, 1.0f, 0.1f, Mathf.Infinity);
	public InputSetting DragSettings = new InputSetting(1.0f, Mathf.Infinity, 0.1f, Mathf.Infinity);

	public Vector3 m_InputStartPosition = Vector3.zero;
	public Vector3 m_LastInputPosition = Vector3.zero;
	public float m_CurrentInteractionLength = 0.0f;
	public float m_InputVectorLength = 0.0f;
	public InputType m_CurrentInputType = InputType.None;
	public SwipeDirection m_CurrentSwipeDirection = SwipeDirection.Down;
	public bool m_IsReceivingInput = false;

	public int m_CurrentInputID = NO_INPUT_ID;

	/// <summary>
	/// Sentinel id stored whenever no finger is tracked.
	/// </summary>
	public static int NO_INPUT_ID = -99;
	public static int MOUSE_ZERO_ID = -2;
	public static int MOUSE_ONE_ID = -1;

	/// <summary>
	/// Returns the tracked finger's position, or Vector3.zero when there are no touches or the
	/// tracked id is not among them.
	/// </summary>
	public static Vector3 GetCurrentInputPosition()
	{
		Vector3 res = Vector3.zero;

		if (Input.touchCount > 0)
		{
			if (IsReceivingInputFromID(s_Instance.m_CurrentInputID))
			{
				Touch touch = GetTouchByID(s_Instance.m_CurrentInputID);
				res = touch.position;
			}
		}

		return res;
	}

	/// <summary>
	/// With no touches this returns a one-element array holding Vector3.zero rather than an empty
	/// array, so callers get at least one position.
	/// </summary>
	public static Vector3[] GetCurrentInputPositions()
	{
		Vector3[] res = new Vector3[1];

		if (Input.touchCount > 0)
		{
			res = new Vector3[Input.touchCount];
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				res[i] = touch.position;
			}
		}

		return res;
	}

	public static Vector3 GetInputStartPosition() { return s_Instance.m_InputStartPosition; }
	public static InputType GetInputType() { return s_Instance.m_CurrentInputType; }
	public static float GetInputVectorLength() { return s_Instance.m_InputVectorLength; }
	public static bool GetIsReceivingInput() { return s_Instance.m_IsReceivingInput; }
	public static SwipeDirection GetSwipeDirection() { return s_Instance.m_CurrentSwipeDirection; }
	public static float GetCurrentInteractionLength() { return s_Instance.m_CurrentInteractionLength; }
	public static int GetCurrentInputID() { return s_Instance.m_CurrentInputID; }

	private static InputManager s_Instance;

	public static InputManager Instance { get { return s_Instance; } }

	private void Awake()
	{
		// Singleton Stuff
		if (s_Instance != null)
		{
			Destroy(this);
		}
		else
		{
			s_Instance = this;
		}
	}

	private void Update()
	{
		// Update the currentInputType to none
		m_CurrentInputType = InputType.None;

		// Because the type was just reset, a Tap, Swipe or Drag result lasts only for the frame
		// the release is detected. The id is checked first so that a lifted finger is cleared
		// before any positions are read below.
		UpdateCurrentInputID();

		if (m_IsReceivingInput)
		{
			// Update the time that we're receiving input for
			m_CurrentInteractionLength += Time.deltaTime;

			if (CheckForInput())
			{
				// Update the m_LastInputPosition
				m_LastInputPosition = GetCurrentInputPosition();
			}
			else
			{
				// Figure out what we were doing with the screen atm.
				m_IsReceivingInput = false;

				// The last position comes from the final frame that still had a touch, because no
				// touch exists on the release frame.
				Vector3 inputVector = m_LastInputPosition - m_InputStartPosition;

				m_InputVectorLength = inputVector.magnitude;

				Vector3 inputNormal = inputVector.normalized;

				if (m_CurrentInteractionLength < TapSettings.m_MaximumDuration &&
					m_InputVectorLength < TapSettings.m_MaximumVectorLength)
				{
					// Tap input type!
					m_CurrentInputType = InputType.Tap;
				}
				else if (m_CurrentInteractionLength >= SwipeSettings.m_MinimumDuration &&
						 m_CurrentInteractionLength < SwipeSettings.m_MaximumDuration &&
						 m_InputVectorLength >= SwipeSettings.m_MinimumVectorLength)
				{
					// Swipe input type!
					m_CurrentInputType = InputType.Swipe;

					// We also want to update the SwipeDirection
					m_CurrentSwipeDirection = CalculateSwipeDirection(inputNormal);
				}
				else if (m_CurrentInteractionLength >= DragSettings.m_MinimumDuration &&
						 m_InputVectorLength >= DragSettings.m_MinimumVectorLength)
				{
					// Drag input type!
					m_CurrentInputType = InputType.Drag;
				}
			}
		}
		else
		{
			if (CheckForInput())
			{
				// The finger that starts the input is the one tracked, so its positions are read.
				m_CurrentInputID = Input.GetTouch(0).fingerId;
				StartInput(GetCurrentInputPosition());
			}
		}
	}

	private SwipeDirection CalculateSwipeDirection(Vector3 direction)
	{
		float angle = Mathf.Atan2(direction.y, direction.x);

		// Atan2 gives an angle between -π and π; eight times that over 2π maps it to -4..4, and
		// adding 8.5 keeps it positive while rounding to the nearest sector, which mod 8 folds to
		// 0-7. Right (1,0) gives 8.5 → 0, up (0,1) gives 10.5 → 2, left gives 12.5 → 4 and down
		// gives 6.5 → 6, so the sectors are 45 degrees wide and count counterclockwise from +x.
		return (SwipeDirection)(((int)((8.0f * angle) / (2.0f * Mathf.PI) + 8.5f)) % 8);
	}

	private bool CheckForInput()
	{
		return (Input.touchCount > 0);
	}

	private void StartInput(Vector2 startPosition)
	{
		m_IsReceivingInput = true;

		m_InputStartPosition = startPosition;
		m_LastInputPosition = startPosition;

		m_CurrentInteractionLength = 0.0f;
	}

	private void UpdateCurrentInputID()
	{
		if (CheckForInput())
		{
			if (!IsReceivingInputFromID(m_CurrentInputID))
			{
				m_CurrentInputID = NO_INPUT_ID;
			}
		}
		else
		{
			m_CurrentInputID = NO_INPUT_ID;
		}
	}

	/// <summary>
	/// Moves tracking to the touch at exactly this position; if several touches match, the last one
	/// wins, and the logged id is the one being replaced.
	/// </summary>
	public static void SetTouchAtPositionToCurrentID(Vector2 position)
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).position == position)
			{
				DebugManager.Log("found a matching position with id " + s_Instance.m_CurrentInputID, s_Instance);
				s_Instance.m_CurrentInputID = Input.GetTouch(i).fingerId;
			}
		}
	}

	public static Touch GetTouchByID(int id)
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).fingerId == id)
			{
				return Input.GetTouch(i);
			}
		}

		return Input.GetTouch(0);
	}

	public static bool IsReceivingInputFromID(int id)
	{
		bool res = false;

		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).fingerId == id)
			{
				res = true;
			}
		}

		return res;
	}
}
