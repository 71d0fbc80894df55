using System.Collections.Generic;

/// <summary>
/// The level's win rule, checked each physics step by LevelController.
/// </summary>
[System.Serializable]
public class WinController
{
	/// <summary>
	/// Won by holding out survivalTime seconds of game time (the HUD shows a timer).
	/// </summary>
	public bool survival;
	public float survivalTime = 60f;
	/// <summary>
	/// Lost once every resource field is taken; the fields kept give the stars.
	/// </summary>
	public bool resources;

	/// <summary>
	/// Below 0: lost (no lives left, or every resource taken). Above 0: won (survived, or every
	/// wave spawned and no mob left). 0: play on.
	/// </summary>
	public int Check()
	{
		LevelController levelController = GlobalManager.currentLevelController;
		if (levelController == null)
		{
			return 0;
		}

		if (levelController.Health <= 0 || (resources && !HasGuardedResource()))
		{
			return -1;
		}

		if (survival && levelController.gameTimer >= survivalTime)
		{
			return 1;
		}

		WaveController waveController = levelController.waveController;
		return waveController != null && waveController.IsFinished && levelController.mobList.Count == 0 ? 1 : 0;
	}

	private bool HasGuardedResource()
	{
		List<ResourceField> resourceFields = GlobalManager.currentLocation != null ? GlobalManager.currentLocation.resourceFieldList : null;
		if (resourceFields == null || resourceFields.Count == 0)
		{
			return true;
		}

		foreach (ResourceField resourceField in resourceFields)
		{
			if (resourceField.State)
			{
				return true;
			}
		}
		return false;
	}
}
