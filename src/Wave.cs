using System.Collections.Generic;

/// <summary>
/// One wave of a level: groups of mobs, each from its spawn waypoint.
/// </summary>
[System.Serializable]
public class Wave
{
	public List<WaveUnit> unitList = new List<WaveUnit>();
	/// <summary>
	/// Seconds before the wave comes by itself, counted from the end of the previous wave's
	/// spawning (or from the level start); ConstantManager.LocalNextWaveDelay overrides it when not
	/// negative.
	/// </summary>
	public float delay = 10f;
	/// <summary>
	/// Spawns again and again until a boss removes the flag.
	/// </summary>
	public bool isInfinite;

	[System.NonSerialized]
	public int number;
	[System.NonSerialized]
	public bool infinite;

	private float time;

	public void Begin(int aNumber)
	{
		number = aNumber;
		infinite = isInfinite;
		Restart();
	}

	/// <summary>
	/// Spawns the mobs that are due; true once all are out.
	/// </summary>
	public bool Spawn(float aDeltaTime)
	{
		time += aDeltaTime;
		bool isFinished = true;
		foreach (WaveUnit unit in unitList)
		{
			isFinished &= unit.Spawn(time, number);
		}

		if (isFinished && infinite)
		{
			Restart();
			return false;
		}
		return isFinished;
	}

	/// <summary>
	/// No more mobs from this wave.
	/// </summary>
	public void Stop()
	{
		infinite = false;
		foreach (WaveUnit unit in unitList)
		{
			unit.spawnedCount = unit.count;
		}
	}

	private void Restart()
	{
		time = 0f;
		foreach (WaveUnit unit in unitList)
		{
			unit.spawnedCount = 0;
		}
	}
}
