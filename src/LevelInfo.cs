/*
 * Describes one level: its region, package and number, scene name, map position, prices, reward
 * and popup flags. Instances are built from a "level" XML node while RegionManager loads and can
 * be written back with SerializeTo. DeserializeFrom reads per-level prices only for bonus levels
 * and otherwise copies RegionManager's common prices. JSON serialization is opt-in, so only
 * JsonProperty members are written, including the derived regionIndex and area values. Levels are
 * ordered by their region's position in RegionManager's order list, then by level number.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class LevelInfo
{
    [JsonProperty]
    [JsonConverter(typeof(StringEnumConverter))]
    private RegionTypes region;
    [JsonProperty]
    private int package;
    [JsonProperty]
    private int level;
    [JsonProperty]
    private string scene = string.Empty;
    [NonSerialized]
    private Vector2 mapPosition = new Vector2(500, 500);
    [JsonProperty]
    private int cost = 1;
    [JsonProperty]
    private int restartCost = 1;
    [JsonProperty]
    private int gems = 1;
    [JsonProperty]
    private int rewardGems = 1;
    [JsonProperty]
    private int startCost = 1;
    [JsonProperty]
    private bool hasFacebookButton;
    [JsonProperty]
    private bool hasRateAppPopup;
    [JsonProperty]
    private bool isBonus;

    #region Constructors

    public LevelInfo() { }

    /// <summary>
    /// Copies through StartCost and RewardGems, so the copy stores the effective maximum in
    /// startCost and rewardGems, with cost and gems zeroed. A null source leaves every default in
    /// place.
    /// </summary>
    public LevelInfo(LevelInfo aLevelInfo)
    {
        if (aLevelInfo != null)
        {

            this.region = aLevelInfo.Region;
            this.package = aLevelInfo.Package;
            this.level = aLevelInfo.Level;

            this.scene = aLevelInfo.Scene;
            this.mapPosition = aLevelInfo.MapPosition;
            this.StartCost = aLevelInfo.StartCost;
            this.restartCost = aLevelInfo.restartCost;
            this.RewardGems = aLevelInfo.RewardGems;
            this.hasFacebookButton = aLevelInfo.hasFacebookButton;
            this.hasRateAppPopup = aLevelInfo.hasRateAppPopup;
            this.isBonus = aLevelInfo.isBonus;
        }
    }

    /// <summary>
    /// The caller supplies region, package and number; DeserializeFrom fills the rest, or leaves
    /// defaults when the node is null or not named "level".
    /// </summary>
    public LevelInfo(RegionTypes aRegionType, int aPackageNumber, int aLevelNumber, System.Xml.XmlNode anXmlNode)
    {
        this.region = aRegionType;
        this.package = aPackageNumber;
        this.level = aLevelNumber;

        this.DeserializeFrom(anXmlNode);
    }

	public LevelInfo(RegionTypes aRegionType, int aPackageNumber, int aLevelNumber,
                     string aSceneName, Vector2 aMapPosition,
                     int aStartCost = 1, int aRestartCost = 1, int aGems = 1,
                     bool facebookButton = false,   bool  rateAppPopup = false,
					bool aIsBonus = false)
    {
        this.region = aRegionType;
        this.package = aPackageNumber;
        this.level = aLevelNumber;

        this.scene = string.IsNullOrEmpty(aSceneName) ? string.Empty : aSceneName;
        this.mapPosition = aMapPosition;
        this.StartCost = aStartCost;
        this.restartCost = aRestartCost;
        this.RewardGems = aGems;
        this.hasFacebookButton = facebookButton;
        this.hasRateAppPopup = rateAppPopup;
		isBonus = aIsBonus;
    }

    #endregion

    #region Properties

    public RegionTypes Region
    {
        get { return region; }
        set { region = value; }
    }

    /// <summary>
    /// Serialized under "regionIndex" next to region. The getter yields int.MaxValue for a region
    /// missing from RegionManager's order list; the setter throws for an index outside that list.
    /// </summary>
    [JsonProperty(PropertyName = "regionIndex")]
    public int RegionIndex {
        get
        {
            return RegionManager.GetOrderIndexOf(region);
        }
        set
        {
            region = RegionManager.GetRegionType(value);
        }
    }

    public int Package
    {
        get { return package; }
        set { package = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public string Scene
    {
        get { return scene; }
        set { scene = value; }
    }

    public Vector2 MapPosition
    {
        get { return mapPosition; }
        set { mapPosition = value; }
    }

    public int StartCost
    {
        // Returns the larger field: cost 3 from JSON with startCost 1 gives 3. After any set, cost
        // is 0, so a non-negative stored value wins.
        get { return this.cost > this.startCost ? this.cost : this.startCost; }
        set
        {
            this.cost = 0;
            this.startCost = value;
        }
    }

    public int RestartCost
    {
        get { return this.restartCost; }
        set { this.restartCost = value; }
    }

    public int RewardGems
    {
        // Same rule as StartCost: gems 5 with rewardGems 2 gives 5.
        get { return this.gems > this.rewardGems ? this.gems : this.rewardGems; }
        set
        {
            this.gems = 0;
            this.rewardGems = value;
        }
    }

    public bool HasFacebookButton
    {
        // Reports false while the current language is "Chinese". The stored flag is unchanged, and
        // SerializeTo writes the stored flag.
        get { return this.hasFacebookButton && !LanguageManager.CurrentLanguage.Equals("Chinese"); }
        set { this.hasFacebookButton = value; }
    }

    public bool HasRateAppPopup
    {
        get { return this.hasRateAppPopup; }
        set { this.hasRateAppPopup = value; }
    }

	public bool IsBonus
	{
		get { 
			return isBonus; 
		}
		set { 
			isBonus = value; 
		}
	}

	[JsonProperty(PropertyName = "area")]
    public string Area
    {
        // Shows the region order 1-based: order index 0 with level 7 gives "1_7". It is read-only
        // and serialized as "area".
        get { return string.Format("{0}_{1}", RegionIndex + 1, Level); }
    }

	public int RealLevelNumber
	{
		get {
			// Adds the level counts of every region ordered before this one: with order [A, B], A
			// holding 10 levels, B level 3 gives 13.
			int result = this.level;
			foreach (RegionTypes regionType in RegionManager.regionsOrderList)
			{
				if (this.region == regionType)
                    break;
                result += RegionManager.GetLevelCount(regionType);
			}
			return result;
		}
	}

	#endregion

	public void SerializeTo(System.Xml.XmlNode anXmlNode)
    {
        if (anXmlNode == null || anXmlNode.OwnerDocument == null)
            return;

        var levelNode = anXmlNode.AddChildNode("level");
        levelNode.AddAttribute("scene", scene);
        levelNode.AddAttribute("mapPosX", mapPosition.x.ToString());
        levelNode.AddAttribute("mapPosY", mapPosition.y.ToString());
        // Writes the effective prices through the properties, so cost and gems are folded into the
        // values written.
        levelNode.AddAttribute("startCost", StartCost.ToString());
        levelNode.AddAttribute("restartCost", restartCost.ToString());
        levelNode.AddAttribute("gems", RewardGems.ToString());
        levelNode.AddAttribute("hasFacebookButton", hasFacebookButton.ToString());
        levelNode.AddAttribute("hasRateAppPopup", hasRateAppPopup.ToString());
		levelNode.AddAttribute("isBonus", isBonus.ToString());
    }

    public void DeserializeFrom(System.Xml.XmlNode anXmlNode)
    {
        // Reads only a node named "level"; otherwise every field keeps its current value.
        if (anXmlNode == null || anXmlNode.Name != "level")
            return;

        scene = anXmlNode.GetStringAttributeValue("scene", string.Empty);
        mapPosition.x = anXmlNode.GetFloatAttributeValue("mapPosX", 0f);
        mapPosition.y = anXmlNode.GetFloatAttributeValue("mapPosY", 0f);

        hasFacebookButton = anXmlNode.GetBoolAttributeValue("hasFacebookButton", false);
        hasRateAppPopup = anXmlNode.GetBoolAttributeValue("hasRateAppPopup", false);
		isBonus = anXmlNode.GetBoolAttributeValue("isBonus", false);

		// Bonus levels read their own prices, defaulting to 0. Other levels take RegionManager's
		// common prices and ignore any price attributes, which works only because RegionManager
		// loads the common prices before building levels.
		if (isBonus) {
			StartCost = anXmlNode.GetIntAttributeValue("startCost", 0);
			restartCost = anXmlNode.GetIntAttributeValue("restartCost", 0);
			RewardGems = anXmlNode.GetIntAttributeValue("gems", 0);
		} else {
			StartCost = RegionManager.CommonStartPrice;
			restartCost = RegionManager.CommonRestartPrice;
			RewardGems = RegionManager.CommonReward;
		}
    }

    #region Comparison Functional

    /// <summary>
    /// Orders by region order index, then by level number; package is ignored. A null argument
    /// ranks below this level. Regions missing from the order list share int.MaxValue, so they sort
    /// after listed ones and tie with each other on region.
    /// </summary>
    public int Compare(LevelInfo aLevelInfo)
    {
        if (aLevelInfo == null)
        {
            return 1;
        }

        var region1Index = RegionManager.GetOrderIndexOf(this.Region);
        var region2Index = RegionManager.GetOrderIndexOf(aLevelInfo.Region);

        if (region1Index == region2Index)
        {
            if (this.Level == aLevelInfo.Level)
                return 0;

            return this.Level > aLevelInfo.Level ? 1 : -1;
        }

        return region1Index > region2Index ? 1 : -1;
    }

    public bool IsGreaterThan(LevelInfo aLevelInfo)
    {
        // Compare returns only -1, 0 or 1, so testing for exactly 1 or -1 here is exact.
        return this.Compare(aLevelInfo) == 1;
    }

    public bool IsGreaterOrEqualTo(LevelInfo aLevelInfo)
    {
        return this.Compare(aLevelInfo) >= 0;
    }

    public bool IsLessThan(LevelInfo aLevelInfo)
    {
        return this.Compare(aLevelInfo) == -1;
    }

    public bool IsLessOrEqualTo(LevelInfo aLevelInfo)
    {
        return this.Compare(aLevelInfo) <= 0;
    }

    public bool IsEqualTo(LevelInfo aLevelInfo)
    {
        return this.Compare(aLevelInfo) == 0;
    }

    #endregion
}
