using System.Collections.Generic;
using System.Xml;

// class represents a collection of tower upgrades
// can be applied to all towers of one type
// has player level for purchasing requirement
// has an unlock level
public class TowerUpgradesPack : IXmlSerializable
{
	// player level required for purchasing this upgrades pack
	public int level = 1;
	/// <summary>
	/// Both levels default to 1 here, while Deserialize falls back to 0 when an attribute is
	/// missing.
	/// </summary>
	public int unlockLevel = 1;
	// dictionary of upgradabrle tower attributes (tower lvl , attributes list)
	public Dictionary <int, TowerUpgrade> upgrades = new Dictionary <int, TowerUpgrade>();

	public TowerUpgradesPack()
	{	}

	public TowerUpgradesPack(XmlNode anXmlNode) : this ()
	{
		Deserialize(anXmlNode);
	}

	#region IXmlSerializable members
	public void Serialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		anXmlNode.AddAttribute("level", level.ToString());
		anXmlNode.AddAttribute("unlockLevel", unlockLevel.ToString());
		foreach (TowerUpgrade pTowerUpgrade in upgrades.Values)
		{
			pTowerUpgrade.Serialize(anXmlNode.AddChildNode("upgrade"));
		}
	}

	public void Deserialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		// A missing "level" attribute gives 0, not the field default of 1.
		level = anXmlNode.GetIntAttributeValue("level", 0);
		unlockLevel = anXmlNode.GetIntAttributeValue("unlockLevel", 0);
		upgrades.Clear();

		foreach (XmlNode node in anXmlNode.ChildNodes)
		{
			TowerUpgrade towerUpgrade = new TowerUpgrade(node);
			// Add throws if two child upgrades share a level.
			upgrades.Add(towerUpgrade.level, towerUpgrade);
		}
	}
	#endregion

	// gets upgrade as object of type TowerUpgrade by upgrade level
	public TowerUpgrade GetTowerUpgrade(int aLevel)
	{
		return upgrades.ContainsKey(aLevel) ? upgrades[aLevel] : null ;
	}

	// adds new upgrade
	public void AddTowerUpgrade(TowerUpgrade aTowerUpgrade)
	{
		if (aTowerUpgrade == null) return;
		// An upgrade at the same level is replaced.
		upgrades[aTowerUpgrade.level] = aTowerUpgrade;
	}

	// removes upgrade and reindexes upgrades
	public bool RemoveTowerUpgrade(int aLevel)
	{
		// Remaining upgrades are renumbered 1..n in enumeration order, even when aLevel was not
		// present.
		bool result = upgrades.Remove(aLevel);
		// reindex
		Dictionary<int, TowerUpgrade> reindexedMap = new Dictionary<int, TowerUpgrade>();
		int reindexedLevel = 1;
		foreach (TowerUpgrade pTowerUpgrade in upgrades.Values)
		{
			// Keeps each upgrade's level field equal to its new key.
			pTowerUpgrade.level = reindexedLevel;
			reindexedMap.Add(reindexedLevel, pTowerUpgrade);
			reindexedLevel++;
		}
		upgrades = reindexedMap;
		return result;
	}

	// gets unmutable list of upgrades levels
	public Dictionary<int, TowerUpgrade>.KeyCollection GetTowerUpgradeLevels()
	{
		return upgrades.Keys;
	}

	// swaps upgrades with the specified levels
	public void SwapUpgrades(int aFirstUpgradeLevel, int aSecondUpgradeLevel)
	{
		TowerUpgrade firstUpgrade = GetTowerUpgrade(aFirstUpgradeLevel);
		TowerUpgrade secondUpgrade = GetTowerUpgrade(aSecondUpgradeLevel);
		// Both levels must exist, otherwise nothing changes.
		if (firstUpgrade == null || secondUpgrade == null) return;

		firstUpgrade.level = aSecondUpgradeLevel;
		secondUpgrade.level = aFirstUpgradeLevel;
		upgrades[aFirstUpgradeLevel] = secondUpgrade;
		upgrades[aSecondUpgradeLevel] = firstUpgrade;
	}
}
