/// <summary>
/// Fires its event for each mob that meets its conditions at the waypoint.
/// </summary>
[System.Serializable]
public class EventSelector : MobSelector
{
	public TDEvent tdEvent = new TDEvent();
}
