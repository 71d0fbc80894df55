/*
 * Keeps a catalog of asset bundle entries (name, url, version, size, crc) for each BundleTypes
 * value and answers lookups against one active type, which the constructor sets to Android.
 * SyncWithXml rebuilds the lists from a listing XML document when its version is not older than
 * the stored one. It marks a cache clean when the version rises and restores a copy of the
 * previous lists if parsing throws. The object is serialized to a file inside a folder named by
 * Build.BundleVersion under persistentDataPath. Load falls back to an empty listing, cleans the
 * Unity cache and saves when no file can be read. The uncached list is derived state, rebuilt by
 * UpdateListing from the active type's entries whenever a caller asks about uncached bundles.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class BundleListing {
    #region Constants

    public const string PROPS_FILE_ON_WEB = "bundles.xml";

    private const string PROPS_FILE_ON_DISK = "bundles.bin";
	/// <summary>
	/// Resource name handed to ResourcesManager.GetProperties by LoadFromResources.
	/// </summary>
	private const string PROPS_FILE_NAME    = "bundles";

    #endregion Constants

    #region Variables

	/// <summary>
	/// Listing version of the last accepted XML, starting at 0; SyncWithXml ignores any document
	/// with a lower version.
	/// </summary>
	private int version;

    private BundleTypes bundleType;

    /// <summary>
    /// Set only when SyncWithXml accepts a strictly newer version, and consumed once by
    /// CleanCacheIfNeeded.
    /// </summary>
    private bool cleanCacheIsNeeded;

    /// <summary>
    /// The constructor gives every enum value an empty list, so indexer lookups by type find a list
    /// even before any sync.
    /// </summary>
    private Dictionary<BundleTypes, List<BundleEntry>> bundlesDictionary = new Dictionary<BundleTypes, List<BundleEntry>>();
	/// <summary>
	/// Only valid right after UpdateListing has run, which every reader of it calls first.
	/// </summary>
	private List<BundleEntry> uncachedBundlesList = new List<BundleEntry>();

    #endregion Variables

    #region Constructor & Destructor

    public BundleListing() {
        // Every type-less query (List, GetBundles, GetBundle(name), HasBundle, UpdateListing)
        // reads only this type's list.
        bundleType = BundleTypes.Android;

        foreach (BundleTypes bType in System.Enum.GetValues(typeof(BundleTypes))) {
            bundlesDictionary[bType] = new List<BundleEntry>();
        }
    }

    #endregion Constructor & Destructor

    #region Properties

	public Dictionary<BundleTypes, List<BundleEntry>> BundlesDictionary {
        get { return bundlesDictionary; }
	}

	public int Version {
		get { return version; }
		set { version = value; }
	}
	
	/// <summary>
	/// Returns the live list, so changes made by callers affect the listing itself.
	/// </summary>
	public List<BundleEntry> List {
        get { return bundlesDictionary[bundleType]; }
	}

	public bool HasUncachedBundles {
		get {
			// Rebuilding on each read makes the answer follow each entry's current IsCached value
			// rather than a stale snapshot.
			UpdateListing();
			return uncachedBundlesList.Count > 0;
		}
	}

	#endregion Properties

	#region Methods

	public void SyncWithXml(string anXml) {
		if (string.IsNullOrEmpty(anXml)) { return; }

        // Each list is copied because the sync below clears and refills the existing list objects
        // in place; without copies, the rollback would restore the same emptied lists.
        Dictionary<BundleTypes, List<BundleEntry>> oldDictionary = new Dictionary<BundleTypes, List<BundleEntry>>();
        foreach (BundleTypes bType in bundlesDictionary.Keys) {
            oldDictionary[bType] = new List<BundleEntry>(bundlesDictionary[bType]);
        }

		try {
			var temp_doc = new XmlDocument();
			temp_doc.LoadXml(anXml);

            var temp_root = temp_doc.DocumentElement;

			// An empty document returns before UpdateListing, leaving all state as it was.
			if (temp_root == null || temp_root.FirstChild == null) { return; }

			XmlNode temp_listing_node = temp_root.SelectSingleNode("listing");

			int temp_version = XmlExtensions.GetIntAttributeValue(temp_listing_node, "version", 0);
			// Example: stored version 5 and document version 4 means the document is ignored; 5
			// rebuilds the lists without a cache clean; 6 rebuilds them and sets
			// cleanCacheIsNeeded.
			if (temp_version < version) { return; }

            cleanCacheIsNeeded = temp_version > version;
            version = temp_version;

			if (temp_listing_node != null) {
				foreach (XmlNode temp_target_node in temp_listing_node.ChildNodes) {
                    // Each child of the listing node is one platform, chosen by its "target"
                    // attribute.
                    BundleTypes temp_type = (BundleTypes)XmlExtensions.
                                                         GetEnumAttributeValue(temp_target_node, typeof(BundleTypes),
                                                                               "target", null);
                    
                    if (!bundlesDictionary.ContainsKey(temp_type)) {
                        bundlesDictionary[temp_type] = new List<BundleEntry>();
                    }
                    List<BundleEntry> temp_bundlesList = bundlesDictionary[temp_type];
                    // Platforms not named in the document keep their previous entries; a target
                    // listed twice ends with only the entries of its last node.
                    temp_bundlesList.Clear();

                    foreach (XmlNode temp_bundle_node in temp_target_node) {
						BundleEntry temp_entry = new BundleEntry();
						temp_entry.version = XmlExtensions.GetIntAttributeValue(temp_bundle_node, "version", 0);
						temp_entry.name = XmlExtensions.GetStringAttributeValue(temp_bundle_node, "name", string.Empty);
						temp_entry.url = XmlExtensions.GetStringAttributeValue(temp_bundle_node, "url", string.Empty);
						temp_entry.size = XmlExtensions.GetLongAttributeValue(temp_bundle_node, "size", 0L);
						temp_entry.crc = XmlExtensions.GetUintAttributeValue(temp_bundle_node, "crc", 0U);

                        temp_bundlesList.Add(temp_entry);
					}
				}

				XTDDebug.LogSystem("Bundle listing was syncronized.");
			}
		} catch (Exception e) {
            XTDDebug.LogException(e);
            XTDDebug.LogSystem("Rolled back to previous bundles listing xml.");

            // The lists from before the sync are put back in place of the partly rebuilt ones.
            bundlesDictionary = oldDictionary;
        }

		// Refreshes the uncached list for the active type after a successful sync or a rollback.
		UpdateListing();
	}

	/// <summary>
	/// Returns a copy of the active type's entries, so callers can iterate while the listing
	/// changes.
	/// </summary>
	public BundleEntry[] GetBundles() {
        return bundlesDictionary[bundleType].ToArray();
	}

	public BundleEntry[] GetUncachedBundles() {
		UpdateListing();
		return uncachedBundlesList.ToArray();
	}

	/// <summary>
	/// Returns the first entry of the active type with this exact name, or null.
	/// </summary>
	public BundleEntry GetBundle(string aBundleName) {
        foreach (var temp_entry in bundlesDictionary[bundleType]) {
            if (temp_entry.name == aBundleName) {
                return temp_entry;
            }
		}
		return null;
	}

	/// <summary>
	/// Same search in the given type's list; the dictionary indexer throws if that type has no
	/// list.
	/// </summary>
	public BundleEntry GetBundle(string aBundleName, BundleTypes aBundleType) {
        foreach (var temp_entry in bundlesDictionary[aBundleType]) {
			if (temp_entry.name == aBundleName) {
				return temp_entry;
			}
		}
		return null;
	}

	public bool HasBundle(string aBundleName) {
        foreach (var temp_entry in bundlesDictionary[bundleType]) {
		    if (temp_entry.name == aBundleName) {
				return true;
			}
		}
		return false;
	}

    public void CleanCacheIfNeeded() {
        // The flag is cleared before cleaning, so a failed Caching.CleanCache is not retried on
        // the next call.
        if (!cleanCacheIsNeeded) { return; }
        cleanCacheIsNeeded = false;

        if (Caching.CleanCache()) {
		    XTDDebug.LogSystem("Bundles cache was cleaned successfully.");
        }
	}

	/// <summary>
	/// Returns null only when reading the resource throws; bad XML is handled inside SyncWithXml
	/// and still yields a listing.
	/// </summary>
	public static BundleListing LoadFromResources() {
		BundleListing temp_listing = new BundleListing();

		try {
			temp_listing.SyncWithXml(ResourcesManager.GetProperties(PROPS_FILE_NAME).text);
		} catch (Exception e) {
            XTDDebug.LogException(e);
			return null;
		}

		return temp_listing;
	}

	public static BundleListing Load() {
		BundleListing temp_listing = LoadFromDisk();

		// Used when the file is missing or cannot be read; the new listing has version 0, so any
		// remote listing will be accepted.
		if(temp_listing == null) {
			temp_listing = new BundleListing();
			Caching.CleanCache();
			SaveOnDisk(temp_listing);
		}
		
		return temp_listing;
	}

	public static void SaveToResources(BundleListing aBundleListing) {
		if (aBundleListing == null) { return; }
	}

	public static BundleListing LoadFromDisk() {
		XTDDebug.LogSystem("Loading bundles listing from disk...");

		string temp_path = Application.persistentDataPath + "/" + Build.BundleVersion;
		temp_path += "/" + PROPS_FILE_ON_DISK;

		// The "as" cast yields null when the stored object is not a BundleListing.
		BundleListing temp_listing = XTDSerializer.DeserializeObjectFromFile(temp_path) as BundleListing;
		if (temp_listing != null) {
			// The uncached list is rebuilt because bundles may have entered or left the cache
			// since the listing was saved.
			temp_listing.UpdateListing();
		}

        return temp_listing;
	}

	public static void SaveOnDisk(BundleListing aBundleListing) {
		XTDDebug.LogSystem("Saving bundles listing...");

		string temp_dir = Application.persistentDataPath + "/" + Build.BundleVersion;
		// The folder is per Build.BundleVersion and must exist before the file is written.
		if (!Directory.Exists(temp_dir)) {
			Directory.CreateDirectory(temp_dir);
		}
		temp_dir += "/" + PROPS_FILE_ON_DISK;

		XTDSerializer.SerializeObjectToFile(aBundleListing, temp_dir);
	}

	/// <summary>
	/// Collects the active type's entries whose IsCached is false, replacing the previous contents.
	/// </summary>
	private void UpdateListing() {
		uncachedBundlesList.Clear();

        foreach (var temp_entry in bundlesDictionary[bundleType]) {
			if (!temp_entry.IsCached) {
				uncachedBundlesList.Add(temp_entry);
			}
		}
	}

	#endregion Methods
}
