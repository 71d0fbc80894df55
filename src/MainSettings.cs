using UnityEngine;

/// <summary>
/// Player settings kept in PlayerPrefs: camera effects (on by default), the infinite experience
/// cheat (off by default) and whether every content bundle is in the cache.
/// </summary>
public static class MainSettings
{
	private const string CAMERA_FX_KEY = "CameraFX";
	private const string INFINITE_EXP_KEY = "InfiniteExp";
	private const string BUNDLES_CACHED_KEY = "IsBundlesCached";

	private static bool cameraFX = true;
	private static bool infiniteExp;
	private static bool isBundlesCached;

	public static bool CameraFX
	{
		get { return cameraFX; }
		set { cameraFX = value; }
	}

	public static bool InfiniteExp
	{
		get { return infiniteExp; }
	}

	public static bool IsBundlesCached
	{
		get { return isBundlesCached; }
		set { isBundlesCached = value; }
	}

	public static void Load()
	{
		cameraFX = PlayerPrefs.GetInt(CAMERA_FX_KEY, 1) != 0;
		infiniteExp = PlayerPrefs.GetInt(INFINITE_EXP_KEY, 0) != 0;
		isBundlesCached = PlayerPrefs.GetInt(BUNDLES_CACHED_KEY, 0) != 0;
	}

	public static void Save()
	{
		PlayerPrefs.SetInt(CAMERA_FX_KEY, cameraFX ? 1 : 0);
		PlayerPrefs.SetInt(INFINITE_EXP_KEY, infiniteExp ? 1 : 0);
		PlayerPrefs.SetInt(BUNDLES_CACHED_KEY, isBundlesCached ? 1 : 0);
		PlayerPrefs.Save();
	}
}
