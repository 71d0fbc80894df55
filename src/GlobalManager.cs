/// <summary>
/// Static holder for the current Location and LevelController; both fields are shared by all
/// callers and stay null until assigned.
/// </summary>
public static class GlobalManager
{
	public static Location currentLocation;
	public static LevelController currentLevelController;
}
