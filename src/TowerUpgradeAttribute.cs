/*
 * Adds a tower-specific type to the inherited action and value; all three are read and written as
 * attributes of one XML node, and the XmlNode constructor fills a new instance by calling
 * Deserialize.
 */
using System.Xml;

// the part of upgrade
// has the type that is defined by TowerUpgradeAttributeTypes
public class TowerUpgradeAttribute : UpgradeAttribute, IXmlSerializable
{
	// attribute type
	public TowerUpgradeAttributeTypes type;

	public TowerUpgradeAttribute()
	{
	}

	public TowerUpgradeAttribute(XmlNode anXmlNode) : this()
	{
		Deserialize(anXmlNode);
	}

	#region IXmlSerializable members
	public void Serialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		base.Serialize(anXmlNode);
		anXmlNode.AddAttribute("type", type.ToString());
	}

	public void Deserialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		base.Deserialize(anXmlNode);
		type = (TowerUpgradeAttributeTypes)anXmlNode.GetEnumAttributeValue(typeof(TowerUpgradeAttributeTypes), "type");
	}
	#endregion
}
