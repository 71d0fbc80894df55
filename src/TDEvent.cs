/// <summary>
/// Scripted event a waypoint fires on a mob that reaches it.
/// </summary>
[System.Serializable]
public class TDEvent
{
	public TDEventType type;
	/// <summary>
	/// Lives taken by RemoveHP, health given by SetMobsHP.
	/// </summary>
	public int value = 1;
	/// <summary>
	/// Where Teleport puts the mob.
	/// </summary>
	public Waypoint targetWaypoint;
	/// <summary>
	/// The field MobReachedResource takes.
	/// </summary>
	public ResourceField resourceField;

	public void PerformAction(Mob aMob)
	{
		LevelController levelController = GlobalManager.currentLevelController;
		switch (type)
		{
			case TDEventType.MobReachedGoal:
				aMob.ReachGoal();
				break;
			case TDEventType.RemoveMob:
				aMob.Remove();
				break;
			case TDEventType.MobReachedResource:
				if (resourceField != null)
				{
					resourceField.State = false;
				}
				break;
			case TDEventType.SpawnWave:
				if (levelController != null && levelController.waveController != null)
				{
					levelController.waveController.SummonNextWave();
				}
				break;
			case TDEventType.Teleport:
				aMob.TeleportTo(targetWaypoint);
				break;
			case TDEventType.ConsiderMobKilled:
				aMob.Kill();
				break;
			case TDEventType.RemoveHP:
				if (levelController != null)
				{
					levelController.Health = levelController.Health - value;
				}
				break;
			case TDEventType.SetMobsHP:
				aMob.Health = value;
				break;
		}
	}
}
