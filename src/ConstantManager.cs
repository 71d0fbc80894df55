/// <summary>
/// Game-wide constants: time scales for normal and fast play, the store id, and the next-wave
/// delay of the level being played (negative when the level sets none).
/// </summary>
public static class ConstantManager
{
	public const float standardRatio = 1f;
	public const float accelerationRatio = 2f;

	public const string androidAppId = "com.example.xtd";

	public static float LocalNextWaveDelay { get; set; } = -1f;
}
