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
		ForgetProfiles();
		ProfileManager.LoadProfiles();
	}

	protected static LevelInfo Level(int aNumber)
	{
		return RegionManager.GetLevelInfo(RegionTypes.Forest, aNumber);
	}
}
