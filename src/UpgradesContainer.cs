/*
 * Holds tower upgrade packs and skill upgrade packs in two nested dictionaries: the outer key is a
 * tower upgrade type or skill type, and the inner key is the pack's level. Deserialize rebuilds
 * both from the XML node's 'towers' and 'skills' children, and Serialize writes the same layout
 * back. The add, remove and swap methods keep each inner key equal to the stored pack's level
 * field, and removal renumbers the remaining packs from 1 upward. Lookups return null, zero or an
 * empty key collection when a type or level is absent.
 */
using System;
using System.Collections.Generic;
using System.Xml;

// container class for upgrades
// contains dictionaries for tower and skill upgrades
// dictionary key is an upgrade type
// dictionary value is a dictionary of upgrade packs by pack level
// contains methods for manipulations with upgrade packs
public class UpgradesContainer : IXmlSerializable
{
	/// <summary>
	/// Per tower upgrade type, packs keyed by level; the methods here keep each key equal to that
	/// pack's level field.
	/// </summary>
	private Dictionary<TowerUpgradeTypes, Dictionary<int, TowerUpgradesPack>> towerUpgradesPacksDictionary;
	/// <summary>
	/// Skill counterpart of the tower dictionary, with the same key-equals-level rule.
	/// </summary>
	private Dictionary<SkillTypes, Dictionary<int, SkillUpgradesPack>> skillUpgradesPacksDictionary;

	/// <summary>
	/// Starts with empty outer dictionaries; unlike Deserialize, it creates no per-type inner
	/// dictionaries, so a fresh container reports every type as absent.
	/// </summary>
	public UpgradesContainer()
	{
		towerUpgradesPacksDictionary = new Dictionary<TowerUpgradeTypes, Dictionary<int, TowerUpgradesPack>>();
		skillUpgradesPacksDictionary = new Dictionary<SkillTypes, Dictionary<int, SkillUpgradesPack>>();
	}

	#region IXmlSerializable members
	public void Serialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		// serializing tower upgrades
		XmlNode upgradesNode = anXmlNode.AddChildNode("towers");
		// One 'tower' element per type, with a 'pack' child per pack; the inner key is not written
		// itself, because each pack writes its own level attribute.
		foreach (TowerUpgradeTypes pKey in towerUpgradesPacksDictionary.Keys)
		{
			XmlNode upgradeTypeNode = upgradesNode.AddChildNode("tower");
			upgradeTypeNode.AddAttribute("type", pKey.ToString());
			foreach (TowerUpgradesPack pUpgradePack in towerUpgradesPacksDictionary[pKey].Values)
			{
				pUpgradePack.Serialize(upgradeTypeNode.AddChildNode("pack"));
			}
		}

		// serializing skill upgrades
		upgradesNode = anXmlNode.AddChildNode("skills");
		// Same layout under 'skills', one 'skill' element per skill type.
		foreach (SkillTypes pKey in skillUpgradesPacksDictionary.Keys)
		{
			XmlNode upgradeTypeNode = upgradesNode.AddChildNode("skill");
			upgradeTypeNode.AddAttribute("type", pKey.ToString());
			foreach (SkillUpgradesPack pUpgradePack in skillUpgradesPacksDictionary[pKey].Values)
			{
				pUpgradePack.Serialize(upgradeTypeNode.AddChildNode("pack"));
			}
		}
	}

	public void Deserialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		towerUpgradesPacksDictionary.Clear();
		// Creates an empty inner dictionary for every TowerUpgradeTypes value before reading, so
		// the two-level indexing below finds one for any type the XML names, and types absent from
		// the XML still get an empty entry.
		foreach (TowerUpgradeTypes pUpgradeType in Enum.GetValues(typeof(TowerUpgradeTypes)))
		{
			towerUpgradesPacksDictionary[pUpgradeType] = new Dictionary<int, TowerUpgradesPack>();
		}
		skillUpgradesPacksDictionary.Clear();
		foreach (SkillTypes pSkill in Enum.GetValues(typeof(SkillTypes)))
		{
			skillUpgradesPacksDictionary[pSkill] = new Dictionary<int, SkillUpgradesPack>();
		}

		// Children other than 'towers' and 'skills' are ignored, while every child of a 'tower' or
		// 'skill' element is read as a pack whatever its name.
		foreach (XmlNode node in anXmlNode.ChildNodes)
		{
			// deserializing tower upgrades
			switch(node.Name)
			{
				case "towers":
					foreach (XmlNode upgradeNode in node.ChildNodes)
					{
						TowerUpgradeTypes upgradeType = (TowerUpgradeTypes)upgradeNode.GetEnumAttributeValue(typeof(TowerUpgradeTypes), "type");
						foreach (XmlNode packNode in upgradeNode.ChildNodes)
						{
							TowerUpgradesPack upgradePack = new TowerUpgradesPack(packNode);
							// Keyed by the pack's own level attribute, so a later pack with the
							// same level overwrites an earlier one, and a pack with no level
							// attribute gets 0 from TowerUpgradesPack.Deserialize and lands under
							// key 0.
							towerUpgradesPacksDictionary[upgradeType][upgradePack.level] = upgradePack;
						}
					}
					break;
				// deserializing skill upgrades
				case "skills":
					foreach (XmlNode upgradeNode in node.ChildNodes)
					{
						SkillTypes upgradeType = (SkillTypes)upgradeNode.GetEnumAttributeValue(typeof(SkillTypes), "type");
						foreach (XmlNode packNode in upgradeNode.ChildNodes)
						{
							SkillUpgradesPack upgradePack = new SkillUpgradesPack(packNode);
							// Skill packs are keyed by their level in the same way.
							skillUpgradesPacksDictionary[upgradeType][upgradePack.level] = upgradePack;
						}
					}
					break;
			}
		}
	}
	#endregion

	// gets upgradse pack as object of type TowerUpgradesPack by tower upgrade type and upgrades pack level
	public TowerUpgradesPack GetTowerUpgradesPack(TowerUpgradeTypes aTowerUpgradeType, int aPackLevel)
	{
		// Checks both dictionary levels before indexing, so a missing type or level yields null
		// instead of an exception.
		return towerUpgradesPacksDictionary.ContainsKey(aTowerUpgradeType) && towerUpgradesPacksDictionary[aTowerUpgradeType].ContainsKey(aPackLevel) ? towerUpgradesPacksDictionary[aTowerUpgradeType][aPackLevel] : null;
	}

	// adds new upgrade pack
	public void AddTowerUpgradesPack(TowerUpgradeTypes aTowerUpgradeType, TowerUpgradesPack aTowerUpgradesPack)
	{
		// Null packs are ignored, a missing type gets a fresh inner dictionary, and an existing
		// pack at the same level is replaced.
		if (aTowerUpgradesPack == null) return;
		if (!towerUpgradesPacksDictionary.ContainsKey(aTowerUpgradeType))
		{
			towerUpgradesPacksDictionary[aTowerUpgradeType] = new Dictionary<int, TowerUpgradesPack>();
		}
		towerUpgradesPacksDictionary[aTowerUpgradeType][aTowerUpgradesPack.level] = aTowerUpgradesPack;
	}

	// removes upgrade pack and reindexes packs
	public bool RemoveTowerUpgradesPack(TowerUpgradeTypes aTowerUpgradeType, int aPackLevel)
	{
		// Returns false before changing anything when the type or level is absent.
		if (!towerUpgradesPacksDictionary.ContainsKey(aTowerUpgradeType) || !towerUpgradesPacksDictionary[aTowerUpgradeType].ContainsKey(aPackLevel)) return false;
		bool result = towerUpgradesPacksDictionary[aTowerUpgradeType].Remove(aPackLevel);
		Dictionary<int, TowerUpgradesPack> reindexedTowerUpgradesPacksDictionary = new Dictionary<int, TowerUpgradesPack>();
		// Assigns levels 1, 2, 3 and so on in the dictionary's enumeration order and rewrites each
		// pack's level field to match. For example, with levels 1, 2 and 3 and level 2 removed,
		// the two remaining packs become levels 1 and 2.
		int reindexedPackLevel = 1;
		foreach (TowerUpgradesPack pPack in towerUpgradesPacksDictionary[aTowerUpgradeType].Values)
		{
			pPack.level = reindexedPackLevel;
			reindexedTowerUpgradesPacksDictionary.Add(reindexedPackLevel++, pPack);
		}
		// Replaces the inner dictionary object, so a key collection obtained earlier from
		// GetTowerUpgradePackLevels for this type no longer reflects it.
		towerUpgradesPacksDictionary[aTowerUpgradeType] = reindexedTowerUpgradesPacksDictionary;
		return result;
	}

	// gets upgradse pack as object of type SkillUpgradesPack by skill type and upgrades pack level
	public SkillUpgradesPack GetSkillUpgradesPack(SkillTypes aSkillType, int aPackLevel)
	{
		return skillUpgradesPacksDictionary.ContainsKey(aSkillType) && skillUpgradesPacksDictionary[aSkillType].ContainsKey(aPackLevel) ? skillUpgradesPacksDictionary[aSkillType][aPackLevel] : null;
	}

	// adds new upgrade pack
	public void AddSkillUpgradesPack(SkillTypes aSkillType, SkillUpgradesPack aSkillUpgradesPack)
	{
		if (aSkillUpgradesPack == null) return;
		if (!skillUpgradesPacksDictionary.ContainsKey(aSkillType))
		{
			skillUpgradesPacksDictionary[aSkillType] = new Dictionary<int, SkillUpgradesPack>();
		}
		skillUpgradesPacksDictionary[aSkillType][aSkillUpgradesPack.level] = aSkillUpgradesPack;
	}

	// removes upgrade pack and reindexes packs
	public bool RemoveSkillUpgradesPack(SkillTypes aSkillType, int aPackLevel)
	{
		if (!skillUpgradesPacksDictionary.ContainsKey(aSkillType) || !skillUpgradesPacksDictionary[aSkillType].ContainsKey(aPackLevel)) return false;
		// Same removal and renumbering as for tower packs, so the remaining skill packs become
		// levels 1 up to the new count.
		bool result = skillUpgradesPacksDictionary[aSkillType].Remove(aPackLevel);
		Dictionary<int, SkillUpgradesPack> reindexedSkillUpgradesPacksDictionary = new Dictionary<int, SkillUpgradesPack>();
		int reindexedPackLevel = 1;
		foreach (SkillUpgradesPack pPack in skillUpgradesPacksDictionary[aSkillType].Values)
		{
			pPack.level = reindexedPackLevel;
			reindexedSkillUpgradesPacksDictionary.Add(reindexedPackLevel++, pPack);
		}
		skillUpgradesPacksDictionary[aSkillType] = reindexedSkillUpgradesPacksDictionary;
		return result;
	}

	// gets all tower upgrade types
	public Dictionary<TowerUpgradeTypes, Dictionary<int, TowerUpgradesPack>>.KeyCollection GetTowerUpgradeTypes()
	{
		// Live view of the outer keys; after Deserialize it holds every enum value, even types
		// that have no packs.
		return towerUpgradesPacksDictionary.Keys;
	}

	// gets all skill upgrade types
	public Dictionary<SkillTypes, Dictionary<int, SkillUpgradesPack>>.KeyCollection GetSkillUpgradeTypes()
	{
		return skillUpgradesPacksDictionary.Keys;
	}

	// gets the list of upgrades packs' levels for the specified tower upgrade type
	public Dictionary<int, TowerUpgradesPack>.KeyCollection GetTowerUpgradePackLevels(TowerUpgradeTypes aTowerUpgradeType)
	{
		// An absent type yields the keys of a new empty dictionary rather than null, so callers
		// can enumerate without checking.
		return towerUpgradesPacksDictionary.ContainsKey(aTowerUpgradeType) ? towerUpgradesPacksDictionary[aTowerUpgradeType].Keys : new Dictionary<int, TowerUpgradesPack>().Keys;
	}

	// gets the list of upgrades packs' levels for the specified skill type
	public Dictionary<int, SkillUpgradesPack>.KeyCollection GetSkillUpgradePackLevels(SkillTypes aSkillType)
	{
		return skillUpgradesPacksDictionary.ContainsKey(aSkillType) ? skillUpgradesPacksDictionary[aSkillType].Keys : new Dictionary<int, SkillUpgradesPack>().Keys;
	}

	// gets the upgrade packs count for the specified tower upgrade type
	public int GetTowerUpgradesPacksCount(TowerUpgradeTypes aTowerUpgradeType)
	{
		// Zero for an absent type; a type that is present but empty also gives zero.
		return towerUpgradesPacksDictionary.ContainsKey(aTowerUpgradeType) ? towerUpgradesPacksDictionary[aTowerUpgradeType].Count : 0;
	}

	// gets the upgrade packs count for the specified skill type
	public int GetSkillUpgradesPacksCount(SkillTypes aSkillType)
	{
		return skillUpgradesPacksDictionary.ContainsKey(aSkillType) ? skillUpgradesPacksDictionary[aSkillType].Count : 0;
	}

	// swaps tower upgrades packs with the specified levels
	public void SwapTowerUpgradesPacks(TowerUpgradeTypes aTowerUpgradeType, int aFirstPackLevel, int aSecondPackLevel)
	{
		// Does nothing unless both levels hold packs, and it swaps the level fields along with the
		// slots. For example, pack A at 1 and pack B at 3 become B at 1 with level 1 and A at 3
		// with level 3.
		if (!towerUpgradesPacksDictionary.ContainsKey(aTowerUpgradeType)) return;
		TowerUpgradesPack firstUpgradePack = GetTowerUpgradesPack(aTowerUpgradeType, aFirstPackLevel);
		TowerUpgradesPack secondUpgradePack = GetTowerUpgradesPack(aTowerUpgradeType, aSecondPackLevel);
		if (firstUpgradePack == null || secondUpgradePack == null) return;

		firstUpgradePack.level = aSecondPackLevel;
		secondUpgradePack.level = aFirstPackLevel;
		towerUpgradesPacksDictionary[aTowerUpgradeType][aFirstPackLevel] = secondUpgradePack;
		towerUpgradesPacksDictionary[aTowerUpgradeType][aSecondPackLevel] = firstUpgradePack;
	}

	// swaps skill upgrades packs with the specified levels
	public void SwapSkillUpgradesPacks(SkillTypes aSkillType, int aFirstPackLevel, int aSecondPackLevel)
	{
		// Skill version of the swap, with the same rule that both packs must exist and their level
		// fields are exchanged.
		if (!skillUpgradesPacksDictionary.ContainsKey(aSkillType)) return;
		SkillUpgradesPack firstUpgradePack = GetSkillUpgradesPack(aSkillType, aFirstPackLevel);
		SkillUpgradesPack secondUpgradePack = GetSkillUpgradesPack(aSkillType, aSecondPackLevel);
		if (firstUpgradePack == null || secondUpgradePack == null) return;

		firstUpgradePack.level = aSecondPackLevel;
		secondUpgradePack.level = aFirstPackLevel;
		skillUpgradesPacksDictionary[aSkillType][aFirstPackLevel] = secondUpgradePack;
		skillUpgradesPacksDictionary[aSkillType][aSecondPackLevel] = firstUpgradePack;
	}
}
