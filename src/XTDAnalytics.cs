/*
 * Wraps the GameAnalytics calls. Level start, completion and failure go out as progression events
 * whose only level is GameManager.CurrentArea. Quit, restart and ability use go out as design
 * events with the area as the last colon-separated part. The three game start stages go out as
 * design events without an area.
 */
using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// The game's analytics calls, sent to GameAnalytics: level progression by area, the rest as design
/// events naming the area.
/// </summary>
public static class XTDAnalytics
{
	public static void StartedGameLoading()
	{
		GameAnalytics.NewDesignEvent("Game:Loading");
	}

	public static void StartedGameLoaded()
	{
		GameAnalytics.NewDesignEvent("Game:Loaded");
	}

	public static void StartedGameEntered()
	{
		GameAnalytics.NewDesignEvent("Game:Entered");
	}

	public static void LevelStarted()
	{
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, GameManager.CurrentArea);
	}

	public static void LevelCompleted()
	{
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, GameManager.CurrentArea);
	}

	public static void LevelFailed()
	{
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, GameManager.CurrentArea);
	}

	public static void LevelQuit()
	{
		// Because the area is a suffix, each area produces a separate design event name.
		GameAnalytics.NewDesignEvent("Level:Quit:" + GameManager.CurrentArea);
	}

	public static void LevelRestart()
	{
		GameAnalytics.NewDesignEvent("Level:Restart:" + GameManager.CurrentArea);
	}

	public static void UseAbility(SkillTypes aSkillType, Vector3 aPosition)
	{
		GameAnalytics.NewDesignEvent(string.Format("Ability:{0}:{1}", aSkillType, GameManager.CurrentArea));
	}
}
