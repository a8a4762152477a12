using UnityEngine;

namespace Lift.Debugging
{
	/// <summary>
	/// The game's debug logging; every message goes to Debug.Log with the object it concerns.
	/// </summary>
	public static class DebugManager
	{
		public static void Log(string message, Object context)
		{
			Debug.Log(message, context);
		}
	}
}
