/// <summary>
/// Three difficulty levels, in order from Easy to Hard.
/// </summary>
public enum DifficultyTypes
{
	Easy,
	Normal,
	Hard
}
