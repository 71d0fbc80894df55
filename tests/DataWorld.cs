using System.Reflection;

/// <summary>
/// A fresh world whose game data is loaded as the game loads it, with the profiles read anew
/// from the test's own persistentDataPath, as on a new run of the program.
/// </summary>
public abstract class DataWorld : World
{
	protected DataWorld()
	{
		NextRun();
		GameManager.UpdateManagers();
	}

	/// <summary>Forgets the loaded profiles, as a new process would, and loads them again.</summary>
	protected static void NextRun()
	{
		typeof(ProfileManager).GetField("isLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		typeof(ProfileManager).GetField("currentProfile", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(ProfileManager).GetField("currentProfileIndex", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
		ProfileManager.LoadProfiles();
	}

	protected static LevelInfo Level(int aNumber)
	{
		return RegionManager.GetLevelInfo(RegionTypes.Forest, aNumber);
	}
}
