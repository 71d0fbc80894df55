using System.Xml;

// the part of a skill upgrade
// has the type that is defined by SkillUpgradeAttributeTypes
public class SkillUpgradeAttribute : UpgradeAttribute, IXmlSerializable
{
	// attribute type
	public SkillUpgradeAttributeTypes type;

	public SkillUpgradeAttribute()
	{
	}

	public SkillUpgradeAttribute(XmlNode anXmlNode) : this()
	{
		Deserialize(anXmlNode);
	}

	#region IXmlSerializable members
	public new void Serialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		base.Serialize(anXmlNode);
		anXmlNode.AddAttribute("type", type.ToString());
	}

	public new void Deserialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		base.Deserialize(anXmlNode);
		type = (SkillUpgradeAttributeTypes)anXmlNode.GetEnumAttributeValue(typeof(SkillUpgradeAttributeTypes), "type");
	}
	#endregion
}
