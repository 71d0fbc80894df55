using System.Collections.Generic;
using System.Xml;

// class represents a collection of skill upgrades of one skill
// has a pack level and an unlock level: the number of upgrades of the previous pack
// that must be owned before this one opens
public class SkillUpgradesPack : IXmlSerializable
{
	public int level = 1;
	public int unlockLevel = 1;
	// upgrades by upgrade level
	public Dictionary<int, SkillUpgrade> upgrades = new Dictionary<int, SkillUpgrade>();

	public SkillUpgradesPack()
	{	}

	public SkillUpgradesPack(XmlNode anXmlNode) : this()
	{
		Deserialize(anXmlNode);
	}

	#region IXmlSerializable members
	public void Serialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		anXmlNode.AddAttribute("level", level.ToString());
		anXmlNode.AddAttribute("unlockLevel", unlockLevel.ToString());
		foreach (SkillUpgrade pSkillUpgrade in upgrades.Values)
		{
			pSkillUpgrade.Serialize(anXmlNode.AddChildNode("upgrade"));
		}
	}

	public void Deserialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		level = anXmlNode.GetIntAttributeValue("level", 0);
		unlockLevel = anXmlNode.GetIntAttributeValue("unlockLevel", 0);
		upgrades.Clear();

		foreach (XmlNode node in anXmlNode.ChildNodes)
		{
			SkillUpgrade skillUpgrade = new SkillUpgrade(node);
			upgrades.Add(skillUpgrade.level, skillUpgrade);
		}
	}
	#endregion

	// gets upgrade by upgrade level, or null
	public SkillUpgrade GetSkillUpgrade(int aLevel)
	{
		return upgrades.ContainsKey(aLevel) ? upgrades[aLevel] : null;
	}
}
