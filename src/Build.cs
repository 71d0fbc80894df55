using UnityEngine;

/// <summary>
/// Settings of this build. The content server is a folder on this machine: BundlesListingUrl points
/// at its listing, and BundleVersion names the folder under persistentDataPath that keeps the saved
/// listing.
/// </summary>
public static class Build
{
	public static bool TestBuild { get; set; }

	public static bool HasBundles { get; set; }

	public static string BundlesListingUrl { get; set; } = "http://127.0.0.1:8080/bundles.xml";

	public static string BundleVersion { get; set; } = "1";

	public static bool HasScene(string aSceneName)
	{
		return !string.IsNullOrEmpty(aSceneName) && Application.CanStreamedLevelBeLoaded(aSceneName);
	}
}
