/// <summary>
/// count mobs of one type from one waypoint: the first after delay seconds, then one every
/// interval seconds.
/// </summary>
[System.Serializable]
public class WaveUnit
{
	public MobTypes mobType;
	public int count = 1;
	public float delay;
	public float interval = 1f;
	public Waypoint spawnWaypoint;

	[System.NonSerialized]
	public int spawnedCount;

	/// <summary>
	/// Spawns every mob due by aTime (seconds since the wave began); true once all are out.
	/// </summary>
	public bool Spawn(float aTime, int aWaveNumber)
	{
		while (spawnedCount < count && aTime >= delay + spawnedCount * interval)
		{
			spawnedCount++;
			Mob mob = spawnWaypoint != null ? PoolManager.Spawn(mobType) : null;
			if (mob != null)
			{
				mob.StartAt(spawnWaypoint, aWaveNumber);
			}
		}
		return spawnedCount >= count;
	}
}
