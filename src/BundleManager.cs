/*
 * Downloads and tracks asset bundles as a scene-surviving singleton component; its static methods
 * wrap coroutines and report through Callback delegates. Init loads the bundle listing from disk.
 * SyncBundleListing reloads it and merges the remote listing XML, and CacheAllBundles pulls every
 * listed bundle into Unity's cache. LoadPreloadedBundles and LoadBundle then load cached bundles
 * into assetBundleDictionary; both skip or refuse entries whose IsCached is false, so caching has
 * to happen first. LoadAsset reads assets from those bundles using "bundle/asset" paths. The
 * counters, errorsLog and currentLoadingProcess are shared by all coroutines and feed the static
 * progress and error properties, so they describe whichever pass wrote them last.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BundleManager : MonoSingleton<BundleManager> {
    #region Constants

    /// <summary>
    /// Bundles loaded by LoadPreloadedBundles and spared by UnloadAssets.
    /// </summary>
    private readonly List<string> PreloadedBundles = new List<string>(new string[] { "Properties", "Localization" });

    #endregion Constants

    #region Delegates

    public delegate void Callback();

    #endregion Delegates

    #region Variables

    /// <summary>
    /// The request a coroutine is currently waiting on, or null between requests; the progress
    /// properties read it.
    /// </summary>
    private WWW currentLoadingProcess;

    // The name of bundle currently being loaded
    private string currentLoadingBundleName    = string.Empty;
    
    /// <summary>
    /// Counters for the CacheAllBundles pass; TotalCachingProgress divides the first by the second.
    /// </summary>
    private int cachedBundlesCount             = 0;
    private int neededToCacheBundlesCount      = 0;
    /// <summary>
    /// Mirrored into MainSettings.IsBundlesCached wherever it changes; a true value makes
    /// CacheAllBundles skip its work.
    /// </summary>
    private bool isAllBundlesCached            = false;

    /// <summary>
    /// Counters for the LoadPreloadedBundles pass, used by TotalLoadingProgress.
    /// </summary>
    private int loadedBundlesCount             = 0;
    private int neededToLoadBundlesCount       = 0;

    /// <summary>
    /// Holds only the most recent error message, not a history; the caching and preloading passes
    /// clear it when they start.
    /// </summary>
    private string errorsLog = string.Empty;

    /// <summary>
    /// Loaded bundles by name; the name is also the first segment of LoadAsset paths.
    /// </summary>
    private Dictionary<string, AssetBundle> assetBundleDictionary = new Dictionary<string, AssetBundle>();
    private BundleListing bundleListing;

    #endregion Variables

    #region Constructors
        
    public BundleManager() { }

    #endregion Constructors

    #region Properties

    public static BundleManager Instance {
        get {
            // Outside play mode no search or creation happens; this getter does not assign
            // instance after AddComponent, so it returns whatever the field holds at that point.
            if (instance == null && Application.isPlaying) {
                instance = (BundleManager)FindObjectOfType(typeof(BundleManager));
                if (instance == null) {
                    GameObject go = new GameObject("BundleManager");
                    go.AddComponent<BundleManager>();
                }
            }

            return instance;
        }
    }

    public static bool IsAllBundlesCached {
        get { return Instance != null ? Instance.isAllBundlesCached : false; }
    }

    public static bool HasErrors {
        get { return Instance != null ? !string.IsNullOrEmpty(Instance.errorsLog) : false; }
    }

    public static string ErrorsLog {
        get { return Instance != null ? Instance.errorsLog : string.Empty; }
    }

    public static string CurrentLoadingBundleName {
        get { return Instance != null ? Instance.currentLoadingBundleName : string.Empty; }
    }

    public static float CurrentLoadingBundleProgress {
        get { return Instance != null && Instance.currentLoadingProcess != null ? 
                                         Instance.currentLoadingProcess.progress : 0f; }
    }

    public static float TotalLoadingProgress {
        get {
            if (Instance != null) {
                // Example: 2 bundles needed, 1 loaded and the current request at 0.5 gives 1/2 +
                // 0.5/2 = 0.75.
                float temp_progress = Instance.loadedBundlesCount > 0 ? 1f * Instance.loadedBundlesCount / 
                                                                        Instance.neededToLoadBundlesCount : 0f;
                if (Instance.currentLoadingProcess != null && Instance.currentLoadingProcess.progress > 0f) {
                    temp_progress += Instance.currentLoadingProcess.progress / Instance.neededToLoadBundlesCount;
                }

                return temp_progress;
            }

            return 0f;
        }
    }

    public static float TotalCachingProgress {
        get {
            if (Instance != null) {
                // Example: 4 bundles needed, 3 cached and the current request at 0.4 gives 3/4 +
                // 0.4/4 = 0.85.
                float temp_progress = Instance.cachedBundlesCount > 0 ? 1f * Instance.cachedBundlesCount / 
                                                                        Instance.neededToCacheBundlesCount : 0f;
                
                if (Instance.currentLoadingProcess != null && Instance.currentLoadingProcess.progress > 0f) {
                    temp_progress += Instance.currentLoadingProcess.progress / Instance.neededToCacheBundlesCount;
                }
                
                return temp_progress;
            }

            return 0f;
        }
    }

    public static int TotalBundlesCount {
        // Counts the active type's entries, cached or not.
        get { return Instance != null && Instance.bundleListing != null ? Instance.bundleListing.List.Count : 0; }
    }

    public static long GetUncachedBundlesSize() {
        if (Instance == null) { return 0; }

        long temp_totalSize = 0;
        // Asks the listing to rebuild its uncached list, then sums each entry's SizeKB.
        BundleEntry[] temp_uncachedArray = Instance.bundleListing.GetUncachedBundles();

        foreach(BundleEntry temp_entry in temp_uncachedArray) {
            temp_totalSize += temp_entry.SizeKB;       
        }

        return temp_totalSize;
    }

    #endregion Properties

    #region Methods

    #region Static Methods

    public static void CacheAllBundles(Callback onSuccess, Callback onFail) {
        // With no instance the call does nothing and neither callback is ever invoked; the other
        // static wrappers behave the same way.
        if (Instance != null) {
            Instance.CacheAllBundlesAsync(onSuccess, onFail);
        }
    }

	public static void LoadPreloadedBundles(Callback onSuccess, Callback onFail) {
		if (Instance != null) {
			Instance.LoadPreloadedBundlesAsync(onSuccess, onFail);
		}
	}

	public static void LoadLevelBundle(LevelInfo aLevelInfo, Callback onSuccess, Callback onFail) {
		if (aLevelInfo != null) {
			LoadLevelBundle(aLevelInfo.Region, aLevelInfo.Package, onSuccess, onFail);
		}
	}

	public static void LoadLevelBundle(RegionTypes aRegionType, int aPackage, Callback onSuccess, Callback onFail) {
		if (Instance != null) {
			// Bundle names take the form "<region order index + 1>_<package>", so a region at
			// order index 0 with package 3 maps to "1_3".
			Instance.LoadBundleAsync(string.Format("{0}_{1}", RegionManager.GetOrderIndexOf(aRegionType) + 1, aPackage), 
                                     onSuccess, onFail);
		}
	}

	public static void LoadBundle(string aBundleName, Callback onSuccess, Callback onFail) {
		if (Instance != null) {
			Instance.LoadBundleAsync(aBundleName, onSuccess, onFail);
		}
	}

	public static void UnloadLevelBundle(LevelInfo aLevelInfo, bool unloadAllObjects = false) {
		if (aLevelInfo != null) {
			UnloadLevelBundle(aLevelInfo.Region, aLevelInfo.Package, unloadAllObjects);
		}
	}
	
	public static void UnloadLevelBundle(RegionTypes aRegionType, int aPackage, bool unloadAllObjects = false) {
		// Builds the same name as LoadLevelBundle; UnloadBundle does the instance check.
		UnloadBundle(string.Format("{0}_{1}", RegionManager.GetOrderIndexOf(aRegionType) + 1, aPackage), unloadAllObjects);
    }

	public static void UnloadBundle(string aBundleName, bool unloadAllObjects) {
		// A name that was never loaded is a no-op.
		if (Instance == null || !Instance.assetBundleDictionary.ContainsKey(aBundleName)) { return; }

	    AssetBundle temp_bundle = Instance.assetBundleDictionary[aBundleName];
	    if (temp_bundle != null) {
		    temp_bundle.Unload(unloadAllObjects);
		    XTDDebug.LogSystem(string.Format("Bundle {0} was unloaded.", aBundleName));
	    }

		// The key is removed even when the stored bundle was null.
		Instance.assetBundleDictionary.Remove(aBundleName);
	}

	public static UnityEngine.Object LoadAsset(string aPath, Type aType) {
		if (Instance != null && !string.IsNullOrEmpty(aPath)) {
			// Example: "Level/Props/Tree" uses bundle key "Level" and asset name "Props/Tree". A
			// path without a slash uses the whole path for both, because IndexOf returns -1 and
			// Substring(0) keeps everything.
			string temp_bundle_key = aPath.Split(new char[] { '/' })[0];
			if (Instance.assetBundleDictionary.ContainsKey(temp_bundle_key)) {
				string temp_asset_name = aPath.Substring(aPath.IndexOf("/", StringComparison.Ordinal) + 1);
				return Instance.assetBundleDictionary[temp_bundle_key].LoadAsset(temp_asset_name, aType);
			}
		}

		return null;
	}

	public static void UnloadAssets(bool unloadAllObjects) {
		if (Instance != null) {
			// Keys are gathered first because a dictionary cannot be changed while it is being
			// enumerated.
			List<string> temp_unload_list = new List<string>();

			// Remove all bundles except preloaded and unload objects if flag is set
			foreach (string temp_key in Instance.assetBundleDictionary.Keys) {
				if(!Instance.PreloadedBundles.Contains(temp_key)) {
					temp_unload_list.Add(temp_key);

					// Unload bundle and all gathered assets if flag is true
					Instance.assetBundleDictionary[temp_key].Unload(unloadAllObjects);
				}
			}

			// Remove ready bundles from cache
			foreach (string temp_key in temp_unload_list) {
				Instance.assetBundleDictionary.Remove(temp_key);
			}
		}
	}

	public static void SyncBundleListing(Callback onSuccess, Callback onFail) {
		if (Instance != null) {
			Instance.LoadBundleListingAsync(onSuccess, onFail);
		}
	}

	public static bool IsBundleLoaded(string aBundleName) {
		if (Instance == null) { return false; }
		return Instance.assetBundleDictionary.ContainsKey(aBundleName);
	}

	public static void ReloadListing() {
		if (Instance == null) { return; }

		Instance.bundleListing = BundleListing.Load();

        // With no bundles in the build, everything counts as cached.
        Instance.isAllBundlesCached = !Build.HasBundles || (Instance.bundleListing != null && 
                                                            !Instance.bundleListing.HasUncachedBundles);
        
        MainSettings.IsBundlesCached = Instance.isAllBundlesCached;
	}

	public static void SaveListing() {
		if (Instance == null) { return; }

		// The listing is saved before the cache clean, which runs only if a strictly newer remote
		// listing was accepted since the last clean.
		BundleListing.SaveOnDisk(Instance.bundleListing);
		Instance.bundleListing.CleanCacheIfNeeded();
	}

	/// <summary>
	/// The request's error text, or a plain one when the request gave no bundle and no error.
	/// </summary>
	private static string GetLoadError(WWW aWww, string aBundleName) {
		return !string.IsNullOrEmpty(aWww.error) ? aWww.error : string.Format("Bundle {0} can't be loaded.", aBundleName);
	}

    #endregion Static Methods

    protected override void Init () {
		base.Init();

        // Keeps the component, and with it every loaded bundle, alive across scene loads.
        DontDestroyOnLoad(gameObject);
		// Each new instance starts from the listing saved on disk.
		ReloadListing();
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        // Disposes a request still in flight and unloads every loaded bundle together with its
        // objects.
        if (currentLoadingProcess != null) {
            currentLoadingProcess.Dispose();
            currentLoadingProcess = null;
        }

        foreach (AssetBundle item in assetBundleDictionary.Values) {
            item.Unload(true);
        }
        assetBundleDictionary.Clear();
	}

	private void LoadBundleListingAsync(Callback onSuccess, Callback onFail) {
		StartCoroutine(StartLoadingBundleListing(onSuccess, onFail));
	}
	
	private IEnumerator StartLoadingBundleListing(Callback onSuccess, Callback onFail) {
		yield return null; // Wait for local initialization

		// Reads the listing from disk again, replacing the one in memory.
		bundleListing = BundleListing.Load();

        isAllBundlesCached = !bundleListing.HasUncachedBundles;
        MainSettings.IsBundlesCached = isAllBundlesCached;

        // With no bundles there is nothing to fetch, and success is reported without a network
        // request.
        if (!Build.HasBundles) {
            if (onSuccess != null) { onSuccess(); }

            yield break;
        }

        string temp_url = Build.BundlesListingUrl;
        
        XTDDebug.LogSystem(string.Format("Start loading bundle listing at {0}", temp_url));
		WWW temp_www = new WWW(temp_url);
		yield return temp_www;

		if (string.IsNullOrEmpty(temp_www.error)) {
			XTDDebug.LogSystem("Bundle listing was loaded.");

			// update current listing only if we get *PROPS_FILE_ON_WEB* without error
			try {
				// Exceptions from parsing are caught inside SyncWithXml, so success is reported
				// even when the document was ignored or rolled back.
				bundleListing.SyncWithXml(temp_www.text);
	        } catch (Exception e) {
                XTDDebug.LogException(e);
	        }

			temp_www.Dispose();

			isAllBundlesCached = !bundleListing.HasUncachedBundles;
            MainSettings.IsBundlesCached = isAllBundlesCached;

			if (onSuccess != null) { onSuccess(); }
		} else {
			// On a network error the listing read from disk stays in use and only onFail runs.
			XTDDebug.LogWarning(temp_www.error);
			temp_www.Dispose();

			if (onFail != null) {
				onFail();
			}
		}
	}

	private void LoadBundleAsync(string aBundleName, Callback onSuccess, Callback onFail) {
		StartCoroutine(StartLoadingBundle(aBundleName, onSuccess, onFail));
	}

	private IEnumerator StartLoadingBundle(string aBundleName, Callback onSuccess, Callback onFail) {
        // Unlike caching and preloading, a build without bundles reports failure here.
        if (!Build.HasBundles) {
            if (onFail != null) onFail();
            yield break;
        }

		XTDDebug.LogSystem(string.Format("Start loading {0} bundle...", aBundleName));

		// An already loaded name counts as success without a request.
		if (assetBundleDictionary.ContainsKey(aBundleName) || !Build.HasBundles) {
		    XTDDebug.LogSystem(string.Format("Bundle {0} has already been loaded and cached!", aBundleName));
			
			if (onSuccess != null) { onSuccess(); }
			yield break;
		}

        if (!bundleListing.HasBundle(aBundleName)) {
            XTDDebug.LogWarning(string.Format("There is no bundle in listing with name: {0}", aBundleName));
            
            if (onFail != null) { onFail(); }
            yield break;
        }

		currentLoadingBundleName = aBundleName;
		
        BundleEntry temp_bundleEntry = bundleListing.GetBundle(aBundleName);
        XTDDebug.LogSystem(string.Format("Start loading {0} bundle from url: {1}", temp_bundleEntry.name, 
                                         temp_bundleEntry.url));

        // Entries that are not cached are refused, so a bundle has to be cached by CacheAllBundles
        // before it can be loaded here.
        if (!temp_bundleEntry.IsCached) {
            XTDDebug.LogWarning(string.Format(
                "Bundle {0} has not been loaded and cached beforehand thus can't be loaded!", temp_bundleEntry.name
            ));

            if (onFail != null) { onFail(); }
            yield break;
        }

        // LoadFromCacheOrDownload uses the version and crc from the listing entry.
        WWW temp_www = WWW.LoadFromCacheOrDownload(temp_bundleEntry.url, temp_bundleEntry.version, 
                                                   temp_bundleEntry.crc);

        currentLoadingProcess = temp_www;
		yield return temp_www;
		
        currentLoadingProcess = null;
		if (!string.IsNullOrEmpty(temp_www.error) || temp_www.assetBundle == null) {
			XTDDebug.LogError(GetLoadError(temp_www, aBundleName));
			temp_www.Dispose();

			if (onFail != null) { onFail(); }
		} else {
			XTDDebug.LogSystem(string.Format("Bundle {0} was loaded.", aBundleName));
			// Another coroutine may have stored the same name while this one waited; the newer
			// copy is then unloaded, keeping the stored bundle's objects.
			if (!assetBundleDictionary.ContainsKey(aBundleName)) {
				assetBundleDictionary.Add(aBundleName, temp_www.assetBundle);
			} else {
				temp_www.assetBundle.Unload(false);
			}

			temp_www.Dispose();

			if (onSuccess != null) { onSuccess(); }
		}
	}

	private void CacheAllBundlesAsync(Callback onSuccess, Callback onFail) {
		StartCoroutine(StartCachingAllBundles(onSuccess, onFail));
	}

	private IEnumerator StartCachingAllBundles(Callback onSuccess, Callback onFail) {
        if (!Build.HasBundles) {
            if (onSuccess != null) onSuccess();
            yield break;
        }

		XTDDebug.LogSystem("Start caching all bundles...");

		// When everything is already cached, the pass is skipped and success is reported at once.
		if (!isAllBundlesCached) {
			isAllBundlesCached = false;
            MainSettings.IsBundlesCached = isAllBundlesCached;

			cachedBundlesCount = 0;
			neededToCacheBundlesCount = 0;
			errorsLog = string.Empty;

            // Walks all bundles of the active type, not only uncached ones; entries already cached
            // at the matching version are read from the cache instead of downloaded.
            BundleEntry[] temp_allBundles = bundleListing.GetBundles();
			neededToCacheBundlesCount = temp_allBundles.Length;

			for (int i = 0; i < temp_allBundles.Length; i++) {
				BundleEntry entry = temp_allBundles[i];
				if (entry == null) {
					XTDDebug.LogError("Got null bundle entry reference from uncached bundles array.");

					if (onFail != null) { onFail(); }
					yield break;
				}

				currentLoadingBundleName = entry.name;
				XTDDebug.LogSystem(string.Format("Start loading {0} bundle from url: {1}", entry.name, entry.url));

				WWW temp_www = WWW.LoadFromCacheOrDownload(entry.url, entry.version, entry.crc);
                currentLoadingProcess = temp_www;
				yield return temp_www;
				
                currentLoadingProcess = null;
				// The first failure ends the whole pass with onFail; cachedBundlesCount keeps the
				// count finished so far, and bundles cached before the failure stay cached.
				if (!string.IsNullOrEmpty(temp_www.error) || temp_www.assetBundle == null) {
					errorsLog = GetLoadError(temp_www, entry.name);
					XTDDebug.LogError(errorsLog);

					temp_www.Dispose();

					if (onFail != null) { onFail(); }
					yield break;
				}

				XTDDebug.LogSystem(string.Format("Bundle {0} was loaded and cached.", entry.name));
				
				// The pass only fills the cache, so each bundle is released from memory right
				// after it arrives.
				temp_www.assetBundle.Unload(true);
				Resources.UnloadUnusedAssets();

				temp_www.Dispose();

				cachedBundlesCount++;
			}

            // The final state comes from the listing's own check; if entries are still uncached,
            // the flag stays false but onSuccess is still called.
            if (!bundleListing.HasUncachedBundles) {
                isAllBundlesCached = true;
                MainSettings.IsBundlesCached = isAllBundlesCached;

                XTDDebug.LogSystem("All bundles were loaded and cached.");
            } else {
                XTDDebug.LogWarning("Got uncached bundles after caching them all. Probably some were deleted because of lack of space on disk.");
            }
		}

		if (onSuccess != null) { onSuccess(); }
	}

	private void LoadPreloadedBundlesAsync(Callback onSuccess, Callback onFail) {
		StartCoroutine(StartLoadingPreloadedBundles(onSuccess, onFail));
	}

	private IEnumerator StartLoadingPreloadedBundles(Callback onSuccess, Callback onFail) {
        if (!Build.HasBundles) {
            if (onSuccess != null) onSuccess();
            yield break;
        }

		XTDDebug.LogSystem("Start loading preloaded bundles...");

		// Add only not loaded bundles into list
		List<string> temp_loadingBundlesList = new List<string>();
		// Bundles already in memory are left out of both the loading list and the progress count.
		foreach (string temp_bundle in PreloadedBundles) {
			if (!IsBundleLoaded(temp_bundle)) {
				temp_loadingBundlesList.Add(temp_bundle);
			}
		}

		loadedBundlesCount = 0;
		neededToLoadBundlesCount = temp_loadingBundlesList.Count;
		errorsLog = string.Empty;

		bool hasErrors = false;
		foreach (string temp_bundleName in temp_loadingBundlesList) {
			BundleEntry temp_bundleEntry = bundleListing.GetBundle(temp_bundleName);
			// Names missing from the listing are skipped with no log and are not counted in
			// loadedBundlesCount.
			if (temp_bundleEntry != null) {
				currentLoadingBundleName = temp_bundleEntry.name;
                XTDDebug.LogSystem(string.Format("Start loading {0} bundle from url: {1}", temp_bundleEntry.name, 
                                                 temp_bundleEntry.url));

                if (!temp_bundleEntry.IsCached) {
                    XTDDebug.LogWarning(string.Format(
                        "Bundle {0} has not been loaded and cached beforehand thus can't be loaded!", temp_bundleEntry.name
                    ));

                    // An uncached entry is counted as done and skipped with a warning; it does not
                    // set hasErrors.
                    loadedBundlesCount++;
                    continue;
                }

				WWW temp_www = WWW.LoadFromCacheOrDownload(temp_bundleEntry.url, temp_bundleEntry.version, 
                                                           temp_bundleEntry.crc);
                currentLoadingProcess = temp_www;
				yield return temp_www;
				
                currentLoadingProcess = null;
				// A failed bundle is recorded in errorsLog and loading continues with the
				// remaining names.
				if (!string.IsNullOrEmpty(temp_www.error) || temp_www.assetBundle == null) {
					hasErrors = true;

					errorsLog = GetLoadError(temp_www, temp_bundleName);
					XTDDebug.LogError(errorsLog);
				} else {
					XTDDebug.LogSystem(string.Format("Bundle {0} was loaded.", temp_bundleName));
					assetBundleDictionary.Add(temp_bundleName, temp_www.assetBundle);
				}

				temp_www.Dispose();

				loadedBundlesCount++;
			}
		}

		if (!hasErrors) {
			XTDDebug.LogSystem("All props bundles were loaded.");
		}

		// onFail is never called by this pass, even after errors, so callers have to check
		// HasErrors or ErrorsLog.
		if (onSuccess != null) { onSuccess(); }
	}

	#endregion Methods
}
