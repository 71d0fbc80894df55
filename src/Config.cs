/// <summary>
/// Level-editor settings shared by the tools.
/// </summary>
public static class Config
{
	/// <summary>
	/// Rotation chosen in the editor GUI, in quarter turns about Y.
	/// </summary>
	public static int CURRENT_GUI_ROTATION = 0;
}
