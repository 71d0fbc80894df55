namespace FxProNS
{
	/// <summary>
	/// Four quality levels numbered 0 to 3, with High at 0 as default.
	/// </summary>
	public enum EffectsQuality
	{
		High,
		Normal,
		Fast,
		Fastest
	}
}
