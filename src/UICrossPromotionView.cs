/*
 * Loads a list of apps from a text resource once, picks one at random on each enable, and rotates
 * through the rest in a coroutine. Each line becomes one dictionary of key=value pairs separated
 * by '|'; with largeCrossPromoTextures set, only lines containing "texture_crosspromo" are kept.
 * The parsed list is cached for the component's lifetime, so changing the path or flag after the
 * first enable has no effect. Disabling stops the coroutine, and the next enable starts a new one
 * from a fresh random index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class UICrossPromotionView : MonoBehaviour
{
	[SerializeField]
	private string configFilePath = "Build/OurApps";

	[SerializeField]
	private UICrossPromotionAppView crossPromotionAppView = null;

	[SerializeField]
	private bool largeCrossPromoTextures = false;

	/// <summary>
	/// Seconds between banner changes, polled once per second, so with 5 the change comes at the
	/// first poll at or after 5 seconds.
	/// </summary>
	[SerializeField]
	[Range(1, 60)]
	private float crossPromotionChangeTime;

	private readonly char[] valueSeparators = { '=' };
	private readonly char[] parameterSeparators = { '|' };

	/// <summary>
	/// Each instance keeps the list of its own path and texture flag.
	/// </summary>
	private List<Dictionary<string, string>> parsedAppsFile = null;
	/// <summary>
	/// Set even when parsing returned null, so a missing file is not retried on later enables.
	/// </summary>
	private bool isInitialized = false;

	private void OnEnable()
	{
		if(!isInitialized)
		{
			parsedAppsFile = ParseApps(configFilePath, largeCrossPromoTextures);
			isInitialized = true;
		}

		// No banner when the file is missing or has no app to show.
		if(parsedAppsFile == null || parsedAppsFile.Count == 0)
		{
			return;
		}

		// The int overload excludes the upper bound, so the index is in 0..Count-1.
		int bannerIndex = UnityEngine.Random.Range(0, parsedAppsFile.Count);
		Dictionary<string, string> appInfo = parsedAppsFile[bannerIndex];

		crossPromotionAppView.Initialize(appInfo, largeCrossPromoTextures);

		// Each enable starts a new coroutine; OnDisable stops it.
		StartCoroutine(ChangeCrossPromotionBanner(bannerIndex, crossPromotionChangeTime, parsedAppsFile));
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator ChangeCrossPromotionBanner(int startIndex, float changeTime, List<Dictionary<string, string>> appList)
	{
		// The interval is measured on the wall clock, but the once-per-second poll uses
		// WaitForSeconds, which follows scaled game time.
		DateTime nextChangeTime = DateTime.Now.AddSeconds(changeTime);
		int bannerIndex = startIndex;

		while(true)
		{
			if(DateTime.Now >= nextChangeTime)
			{
				// Wraps to the first app; with 3 apps, index 2 moves to 0.
				++bannerIndex;

				if(bannerIndex >= appList.Count)
				{
					bannerIndex = 0;
				}

				Dictionary<string, string> appInfo = parsedAppsFile[bannerIndex];
				crossPromotionAppView.Initialize(appInfo, largeCrossPromoTextures);

				nextChangeTime = DateTime.Now.AddSeconds(changeTime);
			}

			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Returns null when the resource is missing, otherwise a list that may be empty.
	/// </summary>
	private List<Dictionary<string, string>> ParseApps(string filePath, bool onlyLargeCrossPromos)
	{
		TextAsset asset = Resources.Load<TextAsset>(filePath);

		if(asset == null)
		{
			Debug.LogError("Failed to parse file: TextAsset '" + "Assets/Resources/" + filePath + "' not found!");
			return null;
		}

		List<Dictionary<string, string>> apps = new List<Dictionary<string, string>>();

		using(StringReader sr = new StringReader(asset.text))
		{
			string line = sr.ReadLine();
			while(line != null)
			{
				string[] parameterStrings = line.Split(parameterSeparators);
				Dictionary<string, string> parameters = new Dictionary<string, string>();

				// Matches the raw line, so the word anywhere, even inside a value, keeps it; the
				// dictionary is added here and filled in place below.
				if(onlyLargeCrossPromos && line.Contains("texture_crosspromo"))
				{
					apps.Add(parameters);
				}
				else if(!onlyLargeCrossPromos)
				{
					apps.Add(parameters);
				}

				foreach(string pair in parameterStrings)
				{
					// Splits on the first '=' only, so "url=a=b" gives key url with value a=b.
					string[] valueStrings = pair.Split(valueSeparators, 2);

					string key = valueStrings[0];

					// The first occurrence of a key on a line wins and later duplicates are
					// skipped.
					if(parameters.ContainsKey(key))
					{
						continue;
					}

					// A pair with no '=' is stored as the key with an empty value after a warning,
					// so an empty line yields one entry with an empty key.
					if(valueStrings.Length < 2)
					{
						Debug.LogWarning("Failed to parse parameter in line:\n" + line);
						
						parameters.Add(key, string.Empty);
						continue;
					}

					string value = valueStrings[1];
					parameters.Add(key, value);
				}

				line = sr.ReadLine();
			}
		}
		return apps;
	}
}
