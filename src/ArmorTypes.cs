/// <summary>
/// Four armor kinds: Unarmored, then the colors Red, Green and Blue.
/// </summary>
public enum ArmorTypes
{
	Unarmored,
	Red,
	Green,
	Blue
}
