/// <summary>
/// Keys a mob's buffs, so a mob holds at most one buff of each type.
/// </summary>
public enum BuffTypes
{
	Slow,
	Burning,
	Freezing,
	ArmorAura,
	SpeedAura
}
