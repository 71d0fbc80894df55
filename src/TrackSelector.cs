/// <summary>
/// Sends the mobs that meet its conditions along its track.
/// </summary>
[System.Serializable]
public class TrackSelector : MobSelector
{
	public Track track;
}
