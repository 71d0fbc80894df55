/*
 * Holds the level catalogue in static state, loaded by the static constructor from the "levels"
 * properties resource. Load parses the XML and reads the common prices. ReadRegions then rebuilds
 * regionsDictionary (region to package number to level list) and regionsOrderList (regions in
 * document order), renumbers the levels and recounts them. The other methods are lookups that walk
 * these structures in region order, then package key order, then list order. LevelInfo calls back
 * here for region order, level counts and common prices, so those calls start loading if it has
 * not yet run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public static class RegionManager
{
    #region Constants

    private const string PROPS_FILE_NAME = "levels";

    #endregion

    #region Fields

    /// <summary>
    /// Maps each region to its packages, keyed 1, 2, 3 in reading order, each holding that
    /// package's levels. After Load every RegionTypes value has an entry, empty if the file has no
    /// such region.
    /// </summary>
    public static Dictionary<RegionTypes, Dictionary<int, List<LevelInfo>>> regionsDictionary = new Dictionary<RegionTypes, Dictionary<int, List<LevelInfo>>>();
    /// <summary>
    /// Holds only the regions read from the file, in document order; this order drives region walks
    /// and indexes in both classes.
    /// </summary>
    public static List<RegionTypes> regionsOrderList = new List<RegionTypes>();
    #endregion

    #region Fields

    /// <summary>
    /// Set only by CalculateTotalLevelCount at the end of ReadRegions; LevelCount and
    /// TotalLevelCount both return it.
    /// </summary>
    private static int totalLevelCount = 0;
    private static int commonStartCost = 0;
    private static int commonRestartCost = 0;
    private static int commonReward = 0;
    #endregion
    #region Properties

    public static int LevelCount
    {
        get { return totalLevelCount; }
    }
    public static int TotalLevelCount
    {
        get { return totalLevelCount; }
    }
    public static int CommonStartPrice
    {
        get { return commonStartCost; }
        set { commonStartCost = value; }
    }
    public static int CommonRestartPrice
    {
        get { return commonRestartCost; }
        set { commonRestartCost = value; }
    }
    public static int CommonReward
    {
        get { return commonReward; }
        set { commonReward = value; }
    }
    #endregion

    #region Constructor

    /// <summary>
    /// Loading happens on first access to any member. Load is public and can be called again, and
    /// ReadRegions then clears and rebuilds the catalogue.
    /// </summary>
    static RegionManager()
    {
        Load();
    }

    #endregion

    #region Static functions
    // Methods
    public static void Load()
    {
        // Any failure is logged and swallowed. If it happens before ReadRegions, the previous
        // catalogue stays, which is empty on first load; if it happens during ReadRegions, the
        // regions already added remain.
        try
        {
            XTDDebug.LogSystem("Loading Levels Data...");
            XmlDocument document = new XmlDocument();
            document.LoadXml(ResourcesManager.GetProperties(PROPS_FILE_NAME).text);
            XmlNode anXmlNode = document.DocumentElement;

            // Common prices must be set before ReadRegions, because non-bonus LevelInfo objects
            // copy them while they are built.
            LoadCommons(anXmlNode);

            if (anXmlNode != null)
            {
                ReadRegions(anXmlNode.SelectNodes("//region"));
            }
        }
        catch (Exception exception)
        {
            XTDDebug.LogException(exception);
        }
        finally
        {
            // Adds an empty package map for each enum value not loaded, so indexers such as
            // regionsDictionary[x] in GetLevelInfo and GetPackages do not throw for any
            // RegionTypes value. These fillers are not added to regionsOrderList.
            foreach (RegionTypes anEnumValue in Enum.GetValues(typeof(RegionTypes)))
            {
                if (!regionsDictionary.ContainsKey(anEnumValue))
                {
                    regionsDictionary[anEnumValue] = new Dictionary<int, List<LevelInfo>>();
                }// if { }
            }// foreach { }
        }// try { } catch { } finally { }
    }
    private static void LoadCommons(XmlNode aRootNode)
    {
        // Looks for common_prices as a direct child of the root; missing attributes default to 1.
        XmlNode commonNode = aRootNode.SelectSingleNode("common_prices");
        CommonStartPrice = commonNode.GetIntAttributeValue("startCost", 1);
        CommonRestartPrice = commonNode.GetIntAttributeValue("restartCost", 1);
        CommonReward = commonNode.GetIntAttributeValue("reward", 1);
    }
    /// <summary>
    /// Renumbers each listed region's levels 1..n across its packages in key order, restarting for
    /// each region: packages of 3 and 2 levels give 1 to 5. Lookups by number and next-level
    /// stepping rely on this consecutive numbering.
    /// </summary>
    public static void UpdateLevelOrder()
    {
        foreach (RegionTypes regionType in regionsOrderList)
        {
            int newLevelOrderIndex = 0;
            foreach (int packageNumber in regionsDictionary[regionType].Keys)
            {
                foreach (var levelInfo in regionsDictionary[regionType][packageNumber])
                {
                    ++newLevelOrderIndex;
                    levelInfo.Level = newLevelOrderIndex;
                }
            }
        }
    }

    public static RegionTypes GetRegionType(int anOrderIndex)
    {
        // The LevelInfo.RegionIndex setter uses this; a negative or too-large index throws.
        if (anOrderIndex >= 0 && regionsOrderList.Count > anOrderIndex)
        {
            return regionsOrderList[anOrderIndex];
        }

        throw new Exception("There is no region type with the order index = " + anOrderIndex);
    }

    public static int GetOrderIndexOf(RegionTypes aRegionType)
    {
        int orderIndex = regionsOrderList.IndexOf(aRegionType);
        // A missing region gets int.MaxValue, so it sorts after every listed region in
        // LevelInfo.Compare.
        return orderIndex >= 0 ? orderIndex : int.MaxValue;
    }

    public static RegionTypes GetNextRegionType(RegionTypes aPrevRegionType)
    {
        int index = GetOrderIndexOf(aPrevRegionType) + 1;
        // The last region, or one missing from the order list (int.MaxValue wraps below zero),
        // returns itself. Callers detect the end by comparing the result with the argument.
        return index > 0 && index < regionsOrderList.Count ? regionsOrderList[index] : aPrevRegionType;
    }

    public static RegionTypes GetFirstRegionType()
    {
        if (regionsOrderList.Count > 0)
        {
            return regionsOrderList[0];
        }

        var exception = new SystemException("There is no regions in the list!");
        XTDDebug.LogException(exception);
        throw exception;
    }

    public static RegionTypes GetLastRegionType()
    {
        if (regionsOrderList.Count > 0)
        {
            return regionsOrderList[regionsOrderList.Count - 1];
        }

        var exception = new SystemException("There is no regions in the list!");
        XTDDebug.LogException(exception);
        throw exception;
    }

    /// <summary>
    /// Throws through GetFirstRegionType when no regions are loaded, and returns null when the
    /// first region has no levels.
    /// </summary>
    public static LevelInfo GetFirstLevelInfo()
    {
        RegionTypes regionType = GetFirstRegionType();
        int levelCount = GetLevelCount(regionType);

        return (levelCount > 0) ? GetLevelInfo(regionType, 1) : null;
    }

    public static LevelInfo GetLastLevelInfo()
    {
        // Starts at the first region and moves to each later listed region that has levels, so the
        // last non-empty one wins: order [A, B, C] with C empty yields B. If no region has levels,
        // A is kept and null is returned. The last level is found by number, which relies on 1..n
        // numbering.
        RegionTypes regionType = GetFirstRegionType();
        foreach (var regionItem in regionsOrderList)
        {
            if (regionType == regionItem || GetLevelCount(regionItem) > 0)
            {
                regionType = regionItem;
            }
        }

        int levelCount = GetLevelCount(regionType);
        return (levelCount > 0) ? GetLevelInfo(regionType, levelCount) : null;
    }

    /// <summary>
    /// Finds the level by position across packages, not by LevelInfo.Level. With packages of 3 and
    /// 4 levels, level 5 skips the first package (preLevels becomes 3) and takes index 5 - 3 - 1 =
    /// 1 of the second. Non-positive numbers, unknown regions and numbers past the end give an
    /// empty string.
    /// </summary>
    public static string GetSceneName(RegionTypes aRegionType, int aLevelNumber)
    {
        if (aLevelNumber > 0 && regionsDictionary.ContainsKey(aRegionType))
        {
            int preLevels = 0;
            foreach (int packageNumber in regionsDictionary[aRegionType].Keys)
            {
                List<LevelInfo> currentList = regionsDictionary[aRegionType][packageNumber];

                // This package has no valid level number
                if (aLevelNumber > preLevels + currentList.Count)
                {
                    preLevels += currentList.Count;
                    continue;
                }

                if (currentList.Count > aLevelNumber - preLevels - 1)
                {
                    return currentList[aLevelNumber - preLevels - 1].Scene;
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Uses an exact, case-sensitive match over listed regions only.
    /// </summary>
    public static bool HasLevel(string aSceneName)
    {
        foreach (RegionTypes regionType in regionsOrderList)
        {
            if (regionsDictionary.ContainsKey(regionType))
            {
                foreach (var package in regionsDictionary[regionType].Keys)
                {
                    foreach (var levelInfo in regionsDictionary[regionType][package])
                    {
                        if (levelInfo.Scene == aSceneName)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The first match in region order wins. Unlike GetLevelInfo(string), a missing scene is logged
    /// and thrown rather than returned as null.
    /// </summary>
    public static RegionTypes GetRegionType(string aSceneName)
    {
        foreach (RegionTypes regionType in regionsOrderList)
        {
            if (regionsDictionary.ContainsKey(regionType))
            {
                foreach (var package in regionsDictionary[regionType].Keys)
                {
                    foreach (var levelInfo in regionsDictionary[regionType][package])
                    {
                        if (levelInfo.Scene == aSceneName)
                        {
                            return regionType;
                        }
                    }
                }
            }
        }

        var exception = new SystemException("There is no such scene name among levels in any region!");
        XTDDebug.LogException(exception);
        throw exception;
    }

    /// <summary>
    /// Indexes without a key check; ReadRegions adds every listed region to both structures
    /// together.
    /// </summary>
    public static LevelInfo GetLevelInfo(string aSceneName)
    {
        foreach (RegionTypes regionType in regionsOrderList)
        {
            foreach (var package in regionsDictionary[regionType].Keys)
            {
                foreach (var levelInfo in regionsDictionary[regionType][package])
                {
                    if (levelInfo.Scene == aSceneName)
                    {
                        return levelInfo;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Matches on LevelInfo.Level rather than position, and returns null when no level has that
    /// number.
    /// </summary>
    public static LevelInfo GetLevelInfo(RegionTypes aRegionType, int aLevelNumber)
    {
        foreach (int package in regionsDictionary[aRegionType].Keys)
        {
            foreach (var levelInfo in regionsDictionary[aRegionType][package])
            {
                if (levelInfo.Level == aLevelNumber)
                {
                    return levelInfo;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A null argument starts at the first level. Within a region it steps to Level + 1; after a
    /// region's last level it moves to level 1 of the next region if that region has levels.
    /// Otherwise the argument itself comes back: level 10 of a 10-level last region returns the
    /// same object.
    /// </summary>
    public static LevelInfo GetNextLevelInfo(LevelInfo aLevelInfo)
    {
        if (aLevelInfo == null)
        {
            return GetFirstLevelInfo();
        }

        if (aLevelInfo.Level < GetLevelCount(aLevelInfo.Region))
        {
            return GetLevelInfo(aLevelInfo.Region, aLevelInfo.Level + 1);
        }

        RegionTypes nextRegion = GetNextRegionType(aLevelInfo.Region);
        return (nextRegion != aLevelInfo.Region && GetLevelCount(nextRegion) > 0) ? GetLevelInfo(nextRegion, 1) : aLevelInfo;
    }

    /// <summary>
    /// Returns -1 and leaves aRegionType unchanged when the scene is not found.
    /// </summary>
    public static int GetLevelNumber(string aSceneName, ref RegionTypes aRegionType)
    {
        LevelInfo levelInfo = GetLevelInfo(aSceneName);
        if (levelInfo != null)
        {
            aRegionType = levelInfo.Region;
            return levelInfo.Level;
        }

        return -1;
    }

    public static int GetLevelNumber(RegionTypes aRegionType, string aSceneName)
    {
        foreach (int package in regionsDictionary[aRegionType].Keys)
        {
            foreach (var levelInfo in regionsDictionary[aRegionType][package])
            {
                if (levelInfo.Scene == aSceneName)
                {
                    return levelInfo.Level;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Lists names in region, package and list order, keeping duplicates.
    /// </summary>
    public static string[] GetAllSceneNames()
    {
        var sceneNames = new List<string>();
        foreach (RegionTypes regionType in regionsOrderList)
        {
            foreach (int package in regionsDictionary[regionType].Keys)
            {
                foreach (var levelInfo in regionsDictionary[regionType][package])
                {
                    sceneNames.Add(levelInfo.Scene);
                }
            }
        }

        return sceneNames.ToArray();
    }

    /// <summary>
    /// Returns 0 for a region with no entry.
    /// </summary>
    public static int GetLevelCount(RegionTypes aRegionType)
    {
        int result = 0;
        if (regionsDictionary.ContainsKey(aRegionType))
        {
            foreach (int package in regionsDictionary[aRegionType].Keys)
            {
                result += regionsDictionary[aRegionType][package].Count;
            }
        }

        return result;
    }

    public static int GetLevelCount(RegionTypes aRegionType, int aPackageNumber)
    {
        int result = 0;
        if (regionsDictionary.ContainsKey(aRegionType) && regionsDictionary[aRegionType].ContainsKey(aPackageNumber))
        {
            result += regionsDictionary[aRegionType][aPackageNumber].Count;
        }

        return result;
    }

    public static int GetPackageCount(RegionTypes aRegionType)
    {
        return (regionsDictionary.ContainsKey(aRegionType)) ? (regionsDictionary[aRegionType].Count) : 0;
    }

    public static RegionTypes[] GetRegions()
    {
        return regionsOrderList.ToArray();
    }

    /// <summary>
    /// Throws for a region without an entry; after Load every enum value has one.
    /// </summary>
    public static int[] GetPackages(RegionTypes aRegionType)
    {
        var result = new List<int>();
        result.AddRange(regionsDictionary[aRegionType].Keys);

        return result.ToArray();
    }
    #endregion

    /// <summary>
    /// Returns a new array, but it holds the LevelInfo objects from the catalogue, so changing them
    /// changes later lookups.
    /// </summary>
    public static LevelInfo[] GetLevels(RegionTypes aRegionType, int aPackageNumber)
    {
        var result = new List<LevelInfo>();
        if (regionsDictionary.ContainsKey(aRegionType) && regionsDictionary[aRegionType].ContainsKey(aPackageNumber))
        {
            result.AddRange(regionsDictionary[aRegionType][aPackageNumber]);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Counts every dictionary entry, including filler regions, which add 0.
    /// </summary>
    private static void CalculateTotalLevelCount()
    {
        totalLevelCount = 0;

        foreach (var region in regionsDictionary.Keys)
        {
            foreach (var package in regionsDictionary[region].Keys)
            {
                totalLevelCount += regionsDictionary[region][package].Count;
            }
        }
    }

    /// <summary>
    /// Clears both structures, then treats each child of a region node as a package and each child
    /// of a package as a level. Package numbers restart at 1 for each region, while level numbers
    /// run on across its packages: packages of 2 and 3 levels give levels 1 to 2 and 3 to 5.
    /// </summary>
    private static void ReadRegions(XmlNodeList aRegionNodeList)
    {
        regionsDictionary.Clear();
        regionsOrderList.Clear();

        foreach (XmlNode regionNode in aRegionNodeList)
        {
            var packageDictionary = new Dictionary<int, List<LevelInfo>>();
            var regionType = (RegionTypes)regionNode.GetEnumAttributeValue(typeof(RegionTypes), "type", null);

            int packageIndex = 0;
            int levelIndex = 0;
            foreach (XmlNode packageNode in regionNode.ChildNodes)
            {
                ++packageIndex;

                var levelInfos = new List<LevelInfo>();
                foreach (XmlNode levelNode in packageNode.ChildNodes)
                {
                    ++levelIndex;
                    levelInfos.Add(new LevelInfo(regionType, packageIndex, levelIndex, levelNode));
                }

                packageDictionary.Add(packageIndex, levelInfos);
            }

            // Dictionary.Add throws on a repeated region type; Load catches the exception and
            // keeps the regions read before it.
            regionsDictionary.Add(regionType, packageDictionary);
            regionsOrderList.Add(regionType);
        }

        // Runs after every region is in place, so renumbering and counting cover the whole
        // catalogue.
        UpdateLevelOrder();
        CalculateTotalLevelCount();
    }
}
