using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// The game's analytics calls. No analytics service runs on the desktop, so each event is kept in
/// Events and written to the log.
/// </summary>
public static class XTDAnalytics
{
	public static readonly List<string> Events = new List<string>();

	public static void StartedGameLoading()
	{
		Record("Game:Loading");
	}

	public static void StartedGameLoaded()
	{
		Record("Game:Loaded");
	}

	public static void StartedGameEntered()
	{
		Record("Game:Entered");
	}

	public static void LevelStarted()
	{
		Progression(GAProgressionStatus.Start);
	}

	public static void LevelCompleted()
	{
		Progression(GAProgressionStatus.Complete);
	}

	public static void LevelFailed()
	{
		Progression(GAProgressionStatus.Fail);
	}

	public static void LevelQuit()
	{
		Record("Level:Quit:" + GameManager.CurrentArea);
	}

	public static void LevelRestart()
	{
		Record("Level:Restart:" + GameManager.CurrentArea);
	}

	public static void UseAbility(SkillTypes aSkillType, Vector3 aPosition)
	{
		Record(string.Format("Ability:{0}:{1}:{2:0.##},{3:0.##}", aSkillType, GameManager.CurrentArea, aPosition.x, aPosition.z));
	}

	private static void Progression(GAProgressionStatus aStatus)
	{
		Record(string.Format("Progression:{0}:{1}", aStatus, GameManager.CurrentArea));
	}

	private static void Record(string anEvent)
	{
		Events.Add(anEvent);
		XTDDebug.Log("[Analytics] " + anEvent);
	}
}
