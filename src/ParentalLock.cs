/*
 * A gate the parent passes by pressing four numbers from largest to smallest. ResetNumbers draws
 * one number from each of the bands 0–23, 24–47, 48–71 and 72–95, so the ordered list is
 * ascending, then shows a shuffled copy on the buttons. NumberButtonPressed checks each press
 * against correctAnswerIndex, which counts down from 3; reaching -1 reports success to
 * MainMenuManager. A wrong press starts a shake that Update runs for m_ShakeDuration seconds
 * before closing the lock scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParentalLock : MonoBehaviour
{
    int[] m_Numbers = new int[4];
    public Button[] m_NumberButtons;
    public UIImageTinter[] m_UIImageTinters;
    public Button m_TryAgainButton;
    public Text[] m_NumberTexts;
    List<int> m_OrderedList = new List<int>();
    List<int> m_ShuffledList = new List<int>();
    int m_SuccessfulPresses;
    int correctAnswerIndex = 3;
	public CanvasGroup m_ParentalLock;
	public int indexOfPress;
	bool m_ScreenIsShaking = false;
	public AnimationCurve m_AnimationCurve;
	float m_ShakeDuration = 0.25f;
	float m_ShakeIntensity = 5f;
	float m_ShakeTime = 0;

	void Awake()
	{
		ResetNumbers();
	}
	void Update()
	{
		if(m_ScreenIsShaking)
		{
			m_ShakeTime += Time.deltaTime;
			// Each frame picks a fresh random tilt within ±m_ShakeIntensity degrees around z.
			transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-m_ShakeIntensity, m_ShakeIntensity));
			if(m_ShakeTime >= m_ShakeDuration)
			{
				m_ShakeTime = 0;
				m_ScreenIsShaking = false;
				Close();
			}
			
		}
	}
	public void ResetNumbers()
	{
        correctAnswerIndex = 3;
		m_OrderedList.Clear();
		m_ShuffledList.Clear();
        for(int i = 0; i < 4; i++)
        {
            m_OrderedList.Add(UnityEngine.Random.Range(i * 24, (i + 1) * 24));
        }
        // ShuffleList empties the list it is given, so it receives a copy to keep m_OrderedList
        // intact.
        m_ShuffledList = ShuffleList(new List<int>(m_OrderedList));
        // The loop indexes m_NumberButtons, m_UIImageTinters and m_ShuffledList by each index of
        // m_NumberTexts. There can therefore be at most four texts, and the other two arrays must
        // be at least as long.
        for(int i = 0; i < m_NumberTexts.Length; i++)
        {
			m_NumberButtons[i].interactable = true;
            m_NumberTexts[i].text = m_ShuffledList[i].ToString();

			m_UIImageTinters[i].AssignMaterialColors(GlobalColours.Green1, GlobalColours.Red3);
        }
	}
	public void NumberButtonPressed(int indexOfNumberButton)
	{
		//Disable Button At Index
		m_NumberButtons[indexOfNumberButton].interactable = false;
		//Set to Pressed Colour
		m_UIImageTinters[indexOfNumberButton].AssignMaterialColors(GlobalColours.Buff4, GlobalColours.Red3);
		DebugManager.Log("m_OrderedList[correctAnswerIndex] " + m_OrderedList[correctAnswerIndex] + " m_ShuffledList[indexOfNumberButton] " + m_ShuffledList[indexOfNumberButton], this);
		// For example, if the draw is [5, 30, 50, 90], the presses must be 90, then 50, then 30,
		// then 5.
		if(m_OrderedList[correctAnswerIndex] == m_ShuffledList[indexOfNumberButton])
		{
			correctAnswerIndex--;
			if(correctAnswerIndex == -1)
			{
				MainMenuManager.m_Instance.ParentalLockComplete();
			}
		}
		else
		{
			Failed();
		}
	}
	List<E> ShuffleList<E>(List<E> inputList)
	{
		List<E> randomList = new List<E>();

		System.Random r = new System.Random();
		int randomIndex = 0;
		while (inputList.Count > 0)
		{
  			randomIndex = r.Next(0, inputList.Count);
    			randomList.Add(inputList[randomIndex]);
    			inputList.RemoveAt(randomIndex);
		}
		return randomList;
	}
	public void CloseButtonPressed()
	{
		Close();	
	}
	public void Close()
	{
		MainMenuManager.m_Instance.RestoreMenu();
		LoadingManager.m_Instance.UnloadScene("ParentLock", false);
	}
	public void TryAgainButtonPressed()
	{
		m_TryAgainButton.gameObject.SetActive(false);
		ResetNumbers();
	}
	public void Failed()
	{
		StartScreenShake();
	}
	public void StartScreenShake()
	{
		m_ScreenIsShaking = true;
	}
}
