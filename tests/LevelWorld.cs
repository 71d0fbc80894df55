using System.Globalization;
using UnityEngine;

/// <summary>A world that plays the Player's level scenes, touched through the Player's commands.</summary>
public abstract class LevelWorld : DataWorld
{
	protected static LevelController Level
	{
		get { return GlobalManager.currentLevelController; }
	}

	protected static ConstructionSite Site(int anIndex)
	{
		return GlobalManager.currentLocation.constructionSiteList[anIndex];
	}

	/// <summary>The level, reached by passing the one before it; tutorial slides are tapped away.</summary>
	protected static void EnterLevel(int aNumber = 1, DifficultyTypes aDifficulty = DifficultyTypes.Hard)
	{
		Program.Execute("wait 3");
		ProfileManager.CurrentProfile.Difficulty = aDifficulty;
		ProfileManager.CurrentProfile.SetLastPassedLevel(aNumber > 1 ? Level(aNumber - 1) : null);
		GameManager.LoadLevel(Level(aNumber));
		Program.Execute("wait 6");
		for (int i = 0; i < 5 && GameObject.Find("TutorialAnimator") != null; i++)
		{
			Program.Execute("click TutorialAnimator");
			Program.Execute("wait 1");
		}
	}

	/// <summary>A touch command at the screen point where the level's camera sees a world point.</summary>
	protected static void Touch(string aCommand, Vector3 aWorldPoint)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(aWorldPoint);
		Program.Execute(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", aCommand, point.x, point.y));
	}

	/// <summary>A tap on the top of a site or tower.</summary>
	protected static void Tap(Component anObject)
	{
		Touch("tap", anObject.transform.position + Vector3.up);
	}

	protected static BaseTower Build(int aSite, int aButton)
	{
		Tap(Site(aSite));
		Program.Execute("click Button" + aButton);
		return UIBuildingPanel.LastBuiltTower;
	}

	/// <summary>A mob walking along +z from a point, away from the map's tracks.</summary>
	protected static Mob Spawn(MobTypes aType, Vector3 aPosition)
	{
		Mob mob = PoolManager.Spawn(aType);
		var start = new Waypoint(aPosition);
		new Track(start, new Waypoint(aPosition + new Vector3(0f, 0f, 50f)));
		mob.StartAt(start, 1);
		return mob;
	}
}
