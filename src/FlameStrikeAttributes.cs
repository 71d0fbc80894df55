/*
 * Holds the tunable numbers of the flame strike skill: an area radius, a damage amount and two
 * extra-damage values, on top of the unlock and cooldown values kept by the base class. The values
 * are filled from an XML attributes node, written back to one, and changed in place by upgrade
 * entries. After every read or upgrade the squared radius is recomputed, so distance checks can
 * compare squared distances without taking a square root.
 */
using System.Xml;

public class FlameStrikeAttributes : SkillAttributes {
	public float radius = 0;
    /// <summary>
    /// Cached square of radius. It stays null until SqrRadius is first read, or until a read from
    /// XML or an upgrade sets it. Once set, only those two paths refresh it.
    /// </summary>
    private float? sqrRadius;

	public float damage = 0;

	public float additionalDamagePerSecond = 0;
	public float additionalDamageDuration = 0;
	
	
    public override SkillTypes SkillType { get { return SkillTypes.FlameStrike; } }

    public float SqrRadius {
        get {
            if (!sqrRadius.HasValue) {
                sqrRadius = radius * radius;
            }

            return sqrRadius.Value;
        }
    }

    protected override void ReadAttributesFromXML(XmlNode anAttributesNode) {
        base.ReadAttributesFromXML(anAttributesNode);

		radius = anAttributesNode.GetFloatAttributeValue("radius");
		damage = anAttributesNode.GetFloatAttributeValue("damage");
        // The two extra-damage values are reset to zero on every read and are neither read from
        // nor written to XML. They only become non-zero through upgrades, and a later reload sets
        // them back to zero.
        additionalDamagePerSecond = 0;
        additionalDamageDuration = 0;

        sqrRadius = radius * radius;
    }

    protected override void WriteAttributesToXml(XmlNode anAttributesNode) {
        base.WriteAttributesToXml(anAttributesNode);
        
		anAttributesNode.AddAttribute("radius", radius.ToString());
		anAttributesNode.AddAttribute("damage", damage.ToString());
    }

    protected override void UpgradeAttribute(SkillUpgradeAttribute aSkillUpgradeAttribute) {
        base.UpgradeAttribute(aSkillUpgradeAttribute);

        switch (aSkillUpgradeAttribute.type) {
			case SkillUpgradeAttributeTypes.Damage:
                damage = aSkillUpgradeAttribute.Calculate(damage);
				break;
			case SkillUpgradeAttributeTypes.Radius:
                radius = aSkillUpgradeAttribute.Calculate(radius);
				break;
            case SkillUpgradeAttributeTypes.AdditionalDamagePerSecond:
                additionalDamagePerSecond = aSkillUpgradeAttribute.Calculate(additionalDamagePerSecond);
                break;
            case SkillUpgradeAttributeTypes.AdditionalDamageDuration:
                additionalDamageDuration = aSkillUpgradeAttribute.Calculate(additionalDamageDuration);
                break;
        }

        // Recomputed after every upgrade entry, even one that did not touch radius. For example, a
        // radius of 3 gives 9.
        sqrRadius = radius*radius;
    }
}
