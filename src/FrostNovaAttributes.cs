/*
 * Holds the frost nova's area radius and freeze duration, on top of the base unlock and cooldown
 * values. They are read from and written to an XML attributes node and changed by Radius and
 * Duration upgrade entries. A cached squared radius is recomputed after every read and every
 * upgrade, so callers can compare it with squared distances.
 */
using System.Xml;

public class FrostNovaAttributes : SkillAttributes {
	public float radius = 0;
    /// <summary>
    /// Cached square of radius. It is filled lazily by SqrRadius and overwritten on every read and
    /// upgrade.
    /// </summary>
    private float? sqrRadius;

	public float duration = 0;
	
	
    public override SkillTypes SkillType { get { return SkillTypes.FrostNova; } }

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
		duration = anAttributesNode.GetFloatAttributeValue("duration");

        // Kept in step with the freshly read radius, so the lazy branch in SqrRadius is not needed
        // afterwards.
        sqrRadius = radius*radius;
    }

    protected override void WriteAttributesToXml(XmlNode anAttributesNode) {
        base.WriteAttributesToXml(anAttributesNode);
        
		anAttributesNode.AddAttribute("radius", radius.ToString());
		anAttributesNode.AddAttribute("duration", duration.ToString());
    }

    protected override void UpgradeAttribute(SkillUpgradeAttribute aSkillUpgradeAttribute) {
        base.UpgradeAttribute(aSkillUpgradeAttribute);

        switch (aSkillUpgradeAttribute.type) {
			case SkillUpgradeAttributeTypes.Radius:
                radius = aSkillUpgradeAttribute.Calculate(radius);
				break;
			case SkillUpgradeAttributeTypes.Duration:
                duration = aSkillUpgradeAttribute.Calculate(duration);
				break;
		}

        // Recomputed even when the entry changed only duration. Upgrade types other than Radius
        // and Duration leave both values as they were here.
        sqrRadius = radius*radius;
    }
}
