/// <summary>
/// Kinds of interactive object; a ConstructionSite reports its own field, ConstructionSite by
/// default.
/// </summary>
public enum ConstructionTypes
{
	ConstructionSite,
	Tower,
	Obelisk,
	ResourceField,
	Sealing
}
