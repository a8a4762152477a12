using System;
using UnityEngine;

public class TaskButtonManager : MonoBehaviour
{
	/// <summary>
	/// What a TaskButton shows for one quest step.
	/// </summary>
	[Serializable]
	public struct Task
	{
		public int stepIndex;
		public Sprite shapeSprite;
		public string instructionText;
	}
}
