using System;
using UnityEngine;

/// <summary>
/// One content bundle of the listing: its name, where to download it, its version and crc, and its
/// size in bytes.
/// </summary>
[Serializable]
public class BundleEntry
{
	public string name = string.Empty;
	public string url = string.Empty;
	public int version;
	public uint crc;
	public long size;

	/// <summary>
	/// True when this version of the bundle is already in the download cache.
	/// </summary>
	public bool IsCached
	{
		get { return Caching.IsVersionCached(url, version); }
	}

	public long SizeKB
	{
		get { return size / 1024; }
	}
}
