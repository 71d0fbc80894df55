/// <summary>
/// Damage kinds that DamageManager's armour table and mob immunity are keyed by.
/// </summary>
public enum DamageTypes
{
	Pierce,
	Stub,
	Magic
}
