// contains and saves upgrades
public static class UpgradeManager
{
	private const string PROPS_FILE_NAME = "upgrades";

	private static UpgradesContainer upgrades;

	public static UpgradesContainer Upgrades
	{
		get
		{	return upgrades; }
	}

	/// <summary>
	/// Builds an empty container first, then Load replaces it with whatever Properties.Load returns
	/// for the upgrades file name.
	/// </summary>
	static UpgradeManager()
	{
		upgrades = new UpgradesContainer();
		Load();
	}

	// loads upgrades from xml-file
	public static void Load()
	{
		upgrades = Properties.Load<UpgradesContainer>(PROPS_FILE_NAME);
	}
}
