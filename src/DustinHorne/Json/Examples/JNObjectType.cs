namespace DustinHorne.Json.Examples
{
	/// <summary>
	/// Two-value enum; BaseClass is 0 and therefore the default, SubClass is 1.
	/// </summary>
	public enum JNObjectType
	{
		BaseClass,
		SubClass
	}
}
