using System.Collections.Generic;
using System.Xml;

// class represents the concrete tower upgrade
// has level and cost of upgrading
// has a list of towers that can be upgraded
// has collection of attributes for upgrading
public class TowerUpgrade : IXmlSerializable
{
	// upgrade of the tower to the level that is specified with this parametr
	public int level = 0;
	// upgrade price
	public int cost = 0;
	// a list of towers that can be upgraded
	public List<TowerTypes> towers = new List<TowerTypes>();
	// a collection of attributes that must be upgraded
	public List<TowerUpgradeAttribute> attributes = new List<TowerUpgradeAttribute>();

	#region IXmlSerializable members
	public void Serialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		// Tower types and attributes go in separate child lists, matching what Deserialize reads.
		anXmlNode.AddAttribute("level", level.ToString());
		anXmlNode.AddAttribute("cost", cost.ToString());
		XmlNode upgradableTowersNode = anXmlNode.AddChildNode("towersList");
		foreach (TowerTypes pType in towers)
		{
			XmlNode towerNode = upgradableTowersNode.AddChildNode("upgradableTower");
			towerNode.AddAttribute("type", pType.ToString());
		}
		XmlNode upgradesNode = anXmlNode.AddChildNode("attributes");
		foreach (TowerUpgradeAttribute pAttribute in attributes)
		{
			pAttribute.Serialize(upgradesNode.AddChildNode("attribute"));
		}
	}

	public void Deserialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		// Missing "level" or "cost" attributes become 0.
		level = anXmlNode.GetIntAttributeValue("level", 0);
		cost = anXmlNode.GetIntAttributeValue("cost", 0);
		// Lists are cleared so deserializing into a reused object does not append to old data.
		towers.Clear();
		attributes.Clear();

		foreach (XmlNode node in anXmlNode.ChildNodes)
		{
			// Unrecognised child nodes are skipped.
			switch(node.Name)
			{
				case "towersList":
					foreach (XmlNode towerNode in node.ChildNodes)
					{
						// Each "upgradableTower" node's "type" must name a TowerTypes value.
						towers.Add((TowerTypes)towerNode.GetEnumAttributeValue(typeof(TowerTypes), "type"));
					}
					break;
				case "attributes":
					foreach (XmlNode attributeNode in node.ChildNodes)
					{
						attributes.Add(new TowerUpgradeAttribute(attributeNode));
					}
					break;
			}
		}
	}
	#endregion

	public TowerUpgrade()
	{
		level = 0;
		cost = 0;
		towers = new List<TowerTypes>();
		attributes = new List<TowerUpgradeAttribute>();
	}

	public TowerUpgrade(XmlNode anXmlNode) : this()
	{
		Deserialize(anXmlNode);
	}
}
