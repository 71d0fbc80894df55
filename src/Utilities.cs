using System.Collections;
using UnityEngine;

public static class Utilities
{
	/// <summary>
	/// Waits in real time, so the wait also ends while the game is paused (timeScale 0).
	/// </summary>
	public static IEnumerator WaitForSeconds(float aSeconds)
	{
		float endTime = Time.realtimeSinceStartup + aSeconds;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}
	}
}
