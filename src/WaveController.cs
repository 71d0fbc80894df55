using System.Collections.Generic;
using Assets.Scripts.UI.Elements.Indicators;
using UnityEngine;

/// <summary>
/// Runs the level's waves. Once a wave has spawned, the next one comes after its delay unless
/// paused; SummonNextWave brings it at once. Waves are numbered from 1 in the WaveEvents.
/// </summary>
public class WaveController
{
	/// <summary>
	/// Holds the countdown to the next wave; waves already summoned go on spawning.
	/// </summary>
	public bool paused;

	private readonly List<Wave> waveList;
	private readonly List<Wave> spawningList = new List<Wave>();
	private readonly List<int> undefeatedList = new List<int>();
	private int waveIndex = -1;
	private float timer;
	private bool indicatorsInitialized;

	public WaveController(List<Wave> aWaveList, bool isPausedOnStart)
	{
		waveList = aWaveList ?? new List<Wave>();
		paused = isPausedOnStart;
	}

	/// <summary>
	/// Every wave summoned and fully spawned.
	/// </summary>
	public bool IsFinished
	{
		get { return waveIndex + 1 >= waveList.Count && spawningList.Count == 0; }
	}

	private float NextWaveDelay
	{
		get { return ConstantManager.LocalNextWaveDelay >= 0f ? ConstantManager.LocalNextWaveDelay : waveList[waveIndex + 1].delay; }
	}

	/// <summary>
	/// One step of game time, from LevelController.FixedUpdate.
	/// </summary>
	public void Update()
	{
		float deltaTime = Time.deltaTime;

		// By index: a mob's event can summon a wave while this runs.
		for (int i = 0; i < spawningList.Count; )
		{
			Wave wave = spawningList[i];
			if (wave.Spawn(deltaTime))
			{
				spawningList.RemoveAt(i);
				undefeatedList.Add(wave.number);
				GameEventManager.Notify(new WaveEvent(WaveEvent.StateTypes.WaveFinishedSpawning, wave.number));
			}
			else
			{
				i++;
			}
		}

		for (int i = undefeatedList.Count - 1; i >= 0; i--)
		{
			int number = undefeatedList[i];
			if (!HasMobsOfWave(number))
			{
				undefeatedList.RemoveAt(i);
				GameEventManager.Notify(new WaveEvent(WaveEvent.StateTypes.Defeated, number));
			}
		}

		if (!paused && spawningList.Count == 0 && waveIndex + 1 < waveList.Count)
		{
			timer += deltaTime;
			if (timer >= NextWaveDelay)
			{
				SummonNextWave();
			}
		}
	}

	public void SummonNextWave()
	{
		if (waveIndex + 1 >= waveList.Count)
		{
			return;
		}

		waveIndex++;
		timer = 0f;
		Wave wave = waveList[waveIndex];
		wave.Begin(waveIndex + 1);
		spawningList.Add(wave);
		MeetMobs(wave);

		XTDDebug.Log(string.Format("Wave {0} of {1}", wave.number, waveList.Count));
		GameEventManager.Notify(new WaveEvent(WaveEvent.StateTypes.BeginSpawning, wave.number));
		UpdateWaveIndicators();
	}

	/// <summary>
	/// Points the wave indicators at the spawns of the wave to come, or hides them after the last.
	/// </summary>
	public void UpdateWaveIndicators()
	{
		UIWaveIndicatorManager manager = Object.FindObjectOfType<UIWaveIndicatorManager>();
		if (manager == null)
		{
			return;
		}

		if (!indicatorsInitialized)
		{
			indicatorsInitialized = true;
			TouchController touchController = Object.FindObjectOfType<TouchController>();
			if (touchController != null)
			{
				manager.Initialize(touchController);
			}
		}

		List<WaveIndicatorInfo> infoList = new List<WaveIndicatorInfo>();
		if (waveIndex + 1 < waveList.Count)
		{
			foreach (WaveUnit unit in waveList[waveIndex + 1].unitList)
			{
				if (unit.spawnWaypoint != null)
				{
					infoList.Add(new WaveIndicatorInfo(unit.spawnWaypoint.position, unit.mobType, unit.count));
				}
			}
		}
		manager.UpdateWaveInfo(infoList);
	}

	/// <summary>
	/// A boss coming in can end the infinite waves, stop its own wave, or stop all waves.
	/// </summary>
	public void ApplyBoss(BossAbility aBoss, int aWaveNumber)
	{
		XTDDebug.Log(string.Format("A boss enters wave {0}{1}", aWaveNumber, aBoss.stopAllWaves ? ": no more waves" : aBoss.stopCurrent ? ": its wave stops" : string.Empty));
		foreach (Wave wave in spawningList)
		{
			if (aBoss.removeInfiniteFlag)
			{
				wave.infinite = false;
			}

			if (aBoss.stopAllWaves || (aBoss.stopCurrent && wave.number == aWaveNumber))
			{
				wave.Stop();
			}
		}

		if (aBoss.stopAllWaves)
		{
			waveIndex = waveList.Count - 1;
		}
	}

	private bool HasMobsOfWave(int aWaveNumber)
	{
		LevelController levelController = GlobalManager.currentLevelController;
		if (levelController != null)
		{
			foreach (Mob mob in levelController.mobList)
			{
				if (mob.WaveNumber == aWaveNumber)
				{
					return true;
				}
			}
		}
		return false;
	}

	private void MeetMobs(Wave aWave)
	{
		foreach (WaveUnit unit in aWave.unitList)
		{
			MeetMob(unit.mobType);
		}
	}

	/// <summary>
	/// A mob type new to the profile goes into its bestiary and gets a tip.
	/// </summary>
	public static void MeetMob(MobTypes aMobType)
	{
		Profile profile = ProfileManager.CurrentProfile;
		if (profile != null && !profile.HasMobType(aMobType))
		{
			profile.UnlockMob(aMobType);
			XTDDebug.Log(string.Format("Bestiary: {0} met, {1} known", aMobType, profile.UnlockedMobCount));
			UITooltipPanel.AddMobTip(aMobType);
		}
	}
}
