/*
 * Base of every skill's attribute set: unlock region and level, plus cooldown. Public ReadFromXML,
 * WriteToXml and Upgrade hand off to protected virtual hooks, which subclasses extend by calling
 * the base first and then handling their own fields. IsAvailableOn compares the unlock level
 * against a given level.
 */
using System;
using System.Xml;

public abstract class SkillAttributes {
    public RegionTypes unlockRegion = RegionTypes.Forest;
    public int unlockLevel = 1;
    public float cooldown = 0;

    public abstract SkillTypes SkillType { get; }

    /// <summary>
    /// Only children named "attributes" are read, and any others are ignored. An exception is
    /// logged and swallowed, so fields already read keep their new values.
    /// </summary>
    public void ReadFromXML(XmlNode aSkillNode) {
        try {
            foreach (XmlNode childNode in aSkillNode.ChildNodes) {
                switch (childNode.Name) {
                    case "attributes":
                        ReadAttributesFromXML(childNode);
                        break;
                }
            }
        } catch (Exception e) {
            XTDDebug.LogException(e);
        }
    }

    public void WriteToXml(XmlNode aSkillNode) {
        // Writes a single "attributes" child, the same shape that ReadFromXML expects.
        XmlNode attributesNode = aSkillNode.AddChildNode("attributes");
        WriteAttributesToXml(attributesNode);
    }

    public void Upgrade(SkillUpgrade aSkillUpgrade) {
        // A null upgrade is ignored. Otherwise each entry is applied in list order, so entries on
        // the same field compound.
        if (aSkillUpgrade == null) {
            return;
        }

        foreach (SkillUpgradeAttribute skillUpgradeAttribute in aSkillUpgrade.attributes) {
            UpgradeAttribute(skillUpgradeAttribute);
        }
    }

    /// <summary>
    /// A null level gives false. Otherwise the skill is available when its unlock level can be
    /// resolved and is less than or equal to the given level.
    /// </summary>
    public bool IsAvailableOn(LevelInfo aLevelInfo) {
        if (aLevelInfo == null) {
            return false;
        }

        LevelInfo unlockLevelInfo = RegionManager.GetLevelInfo(unlockRegion, unlockLevel);
        return unlockLevelInfo != null && unlockLevelInfo.IsLessOrEqualTo(aLevelInfo);
    }

    /// <summary>
    /// Subclasses call this first, then read their own attributes from the same node.
    /// </summary>
    protected virtual void ReadAttributesFromXML(XmlNode anAttributesNode) {
        unlockRegion = (RegionTypes) anAttributesNode.GetEnumAttributeValue(typeof (RegionTypes), "unlockRegion");
        unlockLevel = anAttributesNode.GetIntAttributeValue("unlockLevel");
        cooldown = anAttributesNode.GetFloatAttributeValue("cooldown");
    }

    protected virtual void WriteAttributesToXml(XmlNode anAttributesNode) {
        anAttributesNode.AddAttribute("unlockRegion", unlockRegion.ToString());
        anAttributesNode.AddAttribute("unlockLevel", unlockLevel.ToString());
        anAttributesNode.AddAttribute("cooldown", cooldown.ToString());
    }

    protected virtual void UpgradeAttribute(SkillUpgradeAttribute aSkillUpgradeAttribute) {
        // Only Cooldown is handled at this level. Subclasses add their own cases after calling the
        // base.
        switch (aSkillUpgradeAttribute.type) {
            case SkillUpgradeAttributeTypes.Cooldown:
                cooldown = aSkillUpgradeAttribute.Calculate(cooldown);
                break;
        }
    }
}
