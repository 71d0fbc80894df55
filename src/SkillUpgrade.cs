using System.Collections.Generic;
using System.Xml;

// class represents the concrete skill upgrade
// has level and cost of upgrading
// has collection of attributes for upgrading
public class SkillUpgrade : IXmlSerializable
{
	// level of this upgrade within its pack
	public int level = 0;
	// upgrade price
	public int cost = 0;
	// a collection of attributes that must be upgraded
	public List<SkillUpgradeAttribute> attributes = new List<SkillUpgradeAttribute>();

	#region IXmlSerializable members
	public void Serialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		anXmlNode.AddAttribute("level", level.ToString());
		anXmlNode.AddAttribute("cost", cost.ToString());
		XmlNode upgradesNode = anXmlNode.AddChildNode("attributes");
		foreach (SkillUpgradeAttribute pAttribute in attributes)
		{
			pAttribute.Serialize(upgradesNode.AddChildNode("attribute"));
		}
	}

	public void Deserialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		level = anXmlNode.GetIntAttributeValue("level", 0);
		cost = anXmlNode.GetIntAttributeValue("cost", 0);
		attributes.Clear();

		foreach (XmlNode node in anXmlNode.ChildNodes)
		{
			if (node.Name == "attributes")
			{
				foreach (XmlNode attributeNode in node.ChildNodes)
				{
					attributes.Add(new SkillUpgradeAttribute(attributeNode));
				}
			}
		}
	}
	#endregion

	public SkillUpgrade()
	{
	}

	public SkillUpgrade(XmlNode anXmlNode) : this()
	{
		Deserialize(anXmlNode);
	}
}
