/*
 * Attributes of the swap position skill: a tower level on top of the base unlock and cooldown
 * values, read from and written to the same XML attributes node. Upgrades are passed straight to
 * the base, so only cooldown can be upgraded.
 */
using System.Xml;

public class SwapPositionAttributes : SkillAttributes {
	public int towerLevel = 1;

    public override SkillTypes SkillType { get { return SkillTypes.SwapPosition; } }

    protected override void ReadAttributesFromXML(XmlNode anAttributesNode) {
        base.ReadAttributesFromXML(anAttributesNode);

		// Read after the base values from the same attributes node.
		towerLevel = anAttributesNode.GetIntAttributeValue("towerLevel");
    }

    protected override void WriteAttributesToXml(XmlNode anAttributesNode) {
        base.WriteAttributesToXml(anAttributesNode);

		anAttributesNode.AddAttribute("towerLevel", towerLevel.ToString());
    }

    /// <summary>
    /// No cases of its own, so a towerLevel upgrade entry changes nothing here.
    /// </summary>
    protected override void UpgradeAttribute(SkillUpgradeAttribute aSkillUpgradeAttribute) {
        base.UpgradeAttribute(aSkillUpgradeAttribute);
    }
}
