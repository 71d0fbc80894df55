/*
 * Static registry that holds one attributes object per skill type. The static constructor
 * registers four types and then loads the "skills" properties XML, which updates those registered
 * objects in place. Skills and other callers get the attributes by type, and availability is
 * checked per level by walking every value of the skill type enum.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class SkillManager : MonoBehaviour {
    private const string PROPS_FILE_NAME = "skills";
    /// <summary>
    /// A single shared instance per type, so every skill of that type reads the same values and an
    /// upgrade affects all of them.
    /// </summary>
    private static readonly Dictionary<SkillTypes, SkillAttributes> skillsDictionary = new Dictionary<SkillTypes, SkillAttributes>();


    /// <summary>
    /// Runs before SkillManager is first used, so the first attributes lookup, even from a Skill
    /// constructor, triggers the loading.
    /// </summary>
    static SkillManager() {
        AddSkillAttributes(SkillTypes.FlameStrike, new FlameStrikeAttributes());
        AddSkillAttributes(SkillTypes.Mine, new MineAttributes());
        AddSkillAttributes(SkillTypes.SwapPosition, new SwapPositionAttributes());
        AddSkillAttributes(SkillTypes.FrostNova, new FrostNovaAttributes());

        Load();
    }

    public static void Load() {
        try {
            XTDDebug.LogSystem("Loading Skill Attributes...");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ResourcesManager.GetProperties(PROPS_FILE_NAME).text);
            XmlNode documentElement = doc.DocumentElement;
            if(documentElement != null) {
                // "//skill" selects skill elements at any depth. A failed load is logged, and the
                // registered objects keep their default field values.
                XmlNodeList skillNodes = documentElement.SelectNodes("//skill");
                if(skillNodes != null) {
                    foreach (XmlNode skillNode in skillNodes) {
                        ReadSkillAttributes(skillNode);
                    }
                }
            }
        }
        catch (Exception e) {
            XTDDebug.LogException(e);
        }
    }

    public static SkillAttributes GetSkillAttributes(SkillTypes aSkillType) {
        SkillAttributes skillAttributes;
        // Returns null for a type that was never registered.
        return skillsDictionary.TryGetValue(aSkillType, out skillAttributes) ? skillAttributes : null;
    }

    public static bool HasSkillAttributes(SkillTypes aSkillType) {
        return skillsDictionary.ContainsKey(aSkillType);
    }

    public static void AddSkillAttributes(SkillTypes aSkillType, SkillAttributes aSkillAttributes) {
        // A null object, or one whose SkillType differs from the key, is silently ignored. For
        // example, MineAttributes offered under FlameStrike is dropped. A matching type replaces
        // any existing entry.
        if (aSkillAttributes == null || aSkillAttributes.SkillType != aSkillType) {
            return;
        }

        skillsDictionary[aSkillType] = aSkillAttributes;
    }

    public static SkillTypes[] GetSkillTypes() {
        List<SkillTypes> skillsList = new List<SkillTypes>(skillsDictionary.Keys);
        return skillsList.ToArray();
    }

    public static SkillTypes[] GetAvailableSkills(LevelInfo aLevelInfo) {
        List<SkillTypes> availableList = new List<SkillTypes>();

        // Walks all enum values rather than the dictionary keys, so the result follows enum order,
        // and types without attributes are skipped.
        foreach (SkillTypes skillType in Enum.GetValues(typeof(SkillTypes))) {
            SkillAttributes skillAttributes = GetSkillAttributes(skillType);
            if (skillAttributes != null && skillAttributes.IsAvailableOn(aLevelInfo)) {
                availableList.Add(skillType);
            }
        }

        return availableList.ToArray();
    }

    /// <summary>
    /// Nodes whose type has no registered attributes are skipped. Calling Load again re-reads the
    /// values over the current ones, including any upgraded values.
    /// </summary>
    private static void ReadSkillAttributes(XmlNode aSkillNode) {
        SkillTypes skillType = (SkillTypes) aSkillNode.GetEnumAttributeValue(typeof (SkillTypes), "type");
        SkillAttributes skillAttributes = GetSkillAttributes(skillType);
        if (skillAttributes != null) {
            skillAttributes.ReadFromXML(aSkillNode);
        }
    }
}
