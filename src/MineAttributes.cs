/*
 * Holds the mine's blast radius, damage and trigger radius, on top of the base unlock and cooldown
 * values. Each radius has a cached square used for distance checks. Both squares are recomputed
 * after a read from XML and after every upgrade entry, so they never lag behind a value changed
 * through those paths.
 */
using System.Xml;

public class MineAttributes : SkillAttributes {
    public float radius = 0;
    /// <summary>
    /// Cached square of radius, the blast area. Filled lazily or refreshed on read and upgrade.
    /// </summary>
    private float? sqrRadius;

    public float damage = 0;

    public float detonateRadius = 0;
    /// <summary>
    /// Cached square of detonateRadius, the trigger distance. Handled the same way as sqrRadius.
    /// </summary>
    private float? sqrDetonateRadius;
	
    public override SkillTypes SkillType { get { return SkillTypes.Mine; } }

    public float SqrRadius {
        get {
            if (!sqrRadius.HasValue) {
                sqrRadius = radius * radius;
            }

            return sqrRadius.Value;
        }
    }

    /// <summary>
    /// Lazily squares detonateRadius on first use. For example, a value of 1.5 gives 2.25.
    /// </summary>
    public float SqrDetonateRadius {
        get {
            if (!sqrDetonateRadius.HasValue) {
                sqrDetonateRadius = detonateRadius * detonateRadius;
            }

            return sqrDetonateRadius.Value;
        }
    }

    protected override void ReadAttributesFromXML(XmlNode anAttributesNode) {
        base.ReadAttributesFromXML(anAttributesNode);

        radius = anAttributesNode.GetFloatAttributeValue("radius");

        damage = anAttributesNode.GetFloatAttributeValue("damage");

        detonateRadius = anAttributesNode.GetFloatAttributeValue("detonateRadius");

        sqrRadius = radius*radius;
        // Both caches are refreshed together, so a reload cannot leave one square from the old
        // values.
        sqrDetonateRadius = detonateRadius*detonateRadius;
    }

    protected override void WriteAttributesToXml(XmlNode anAttributesNode) {
        base.WriteAttributesToXml(anAttributesNode);

        anAttributesNode.AddAttribute("radius", radius.ToString());
        anAttributesNode.AddAttribute("damage", damage.ToString());

        anAttributesNode.AddAttribute("detonateRadius", detonateRadius.ToString());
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
            case SkillUpgradeAttributeTypes.DetonateRadius:
                detonateRadius = aSkillUpgradeAttribute.Calculate(detonateRadius);
                break;
        }

        // Both squares are recomputed for every entry, whichever field it changed. Unknown upgrade
        // types only reach the base cooldown handling.
        sqrRadius = radius * radius;
        sqrDetonateRadius = detonateRadius * detonateRadius;
    }
}
