// Stand-in for GameAnalytics' GameAnalytics class (outside library, an analytics service): records
// each event in the log instead of sending it.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02 = null, string progression03 = null)
		{
			Debug.Log("GameAnalytics: progression " + progressionStatus + " " + string.Join(":", new[] { progression01, progression02, progression03 }).TrimEnd(':'));
		}

		public static void NewDesignEvent(string eventName)
		{
			Debug.Log("GameAnalytics: design " + eventName);
		}
	}
}
