/*
 * Holds the combat stats of one mob type, plus a map from ability type to ability object. The
 * constructor supplies defaults, and ReadFromXML then overwrites them from the "attributes" and
 * "abilities" children of a mob element. WriteToXml appends children with those same two names.
 * ToString and GetDescriptionAs turn the stats and ability names into localized multi-line text
 * through LanguageManager. The abilities are reached only through the lookup, add and remove
 * methods, which keep at most one ability per type.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

public class MobAttributes
{
    public float lifePoints;                                    // Lebenspunkte
    public float movingSpeed;                                   // Bewegungsgeschwindigkeit
    public ArmorTypes armorType;                                // Rüstungstyp
    public float armorValue;                                    // Rüstungswert
    public int loot;                                            // Beute
    public bool isLowPriority;                                  // niedrige Priorität bei Spawner mit mehreren Spawnpunkten
    /// <summary>
    /// Keyed by ability type, so a mob holds at most one ability of each kind; reading from XML
    /// uses Add, so a second element with the same type throws there.
    /// </summary>
    private Dictionary<MobAbilityTypes, MobAbility> abilitiesDictionary;


    /// <summary>
    /// Defaults are 100 life points, 100 loot, unarmored with armor value 1, speed 1 and normal
    /// priority. A field keeps its default whenever the XML does not reach or set it.
    /// </summary>
    public MobAttributes()
    {
        lifePoints = 100;
        loot = 100;
        armorType = ArmorTypes.Unarmored;
        armorValue = 1.0f;
        movingSpeed = 1;
        isLowPriority = false;

        abilitiesDictionary = new Dictionary<MobAbilityTypes, MobAbility>();
    }

    /// <summary>
    /// Lade Mob-Daten aus Xml
    /// </summary>
    /// <param name="aMobNode"></param>
    public void ReadFromXML(XmlNode aMobNode)
    {
        // Any exception is logged here and ends reading at that point, for example a missing
        // attribute, an unparsable number, an unknown enum name or a duplicate ability. Fields and
        // abilities assigned before the failure keep their new values, and later children of the
        // mob node are not read.
        try
        {
            foreach (XmlNode node in aMobNode.ChildNodes)
            {
                // Children with any other name are skipped. A repeated "attributes" or "abilities"
                // child is read again and replaces the earlier result.
                switch (node.Name)
                {
                    case "attributes":
                        ReadAttributesFromXML(node);
                        break;
                    case "abilities":
                        ReadAbilitiesFromXML(node);
                        break;
                }
            }
        }
        catch (System.Exception e)
        {
            XTDDebug.LogException(e);
        }
    }

    /// <summary>
    /// Serialisiere Mob-Daten in Xml
    /// </summary>
    /// <param name="aMobNode"></param>
    public void WriteToXml(XmlNode aMobNode)
    {
        // Elements are created through the owner document of aMobNode, and "attributes" is
        // appended before "abilities". These are the names ReadFromXML switches on.
        XmlNode attributesNode = aMobNode.OwnerDocument.CreateElement("attributes");
        aMobNode.AppendChild(attributesNode);
        WriteAttributesToXml(attributesNode);

        XmlNode abilitiesNode = aMobNode.OwnerDocument.CreateElement("abilities");
        aMobNode.AppendChild(abilitiesNode);
        WriteAbilitiesToXml(abilitiesNode);
    }

    public bool HasAbility(MobAbilityTypes aMobAbilityType) { return abilitiesDictionary.ContainsKey(aMobAbilityType); }
    public MobAbility GetAbility(MobAbilityTypes aMobAbilityType)
    {
        MobAbility lAbility = null;
        // Returns null for a type this mob does not have; TryGetValue needs only one lookup.
        if (abilitiesDictionary.TryGetValue(aMobAbilityType, out lAbility)) { return lAbility; }

        return null;
    }
    public MobAbility[] GetAbilities()
    {
        // The array is new on each call, but its entries are the same ability objects held here.
        // Changing one of them changes this mob.
        List<MobAbility> lMobAbilityList = new List<MobAbility>(abilitiesDictionary.Values);
        return lMobAbilityList.ToArray();
    }
    public MobAbilityTypes[] GetAbilityTypes()
    {
        List<MobAbilityTypes> lMobAbilityTypesList = new List<MobAbilityTypes>(abilitiesDictionary.Keys);
        return lMobAbilityTypesList.ToArray();
    }

    /// <summary>
    /// AddAbility replaces any ability already stored for that type. RemoveAbility does nothing
    /// when the type is absent.
    /// </summary>
    public void AddAbility(MobAbilityTypes aMobAbilityType, MobAbility aMobAbility) { abilitiesDictionary[aMobAbilityType] = aMobAbility; }
    public void RemoveAbility(MobAbilityTypes aMobAbilityType) { abilitiesDictionary.Remove(aMobAbilityType); }

    public string GetDescriptionAs(MobTypes aMobType)
    {
        // The first line is the localized "Name" label, a colon and the localized name of
        // aMobType, for example the entry for Monster_Fast_S. The ToString block follows it.
        return string.Format("{0}: {1}\n{2}", LanguageManager.GetText("MobAttributes", "Name"),
            LanguageManager.GetText("MobTypes", aMobType.ToString()),
            ToString());
    }

    public override string ToString()
    {
        // Each line is a localized label followed directly by its value, with no separator added.
        // With the default lifePoints of 100, the first line is the LifePoints label text
        // immediately followed by "100", so any spacing must come from the label text.
        StringBuilder lBuilder = new StringBuilder();

        lBuilder.Append(LanguageManager.GetText("MobAttributes", "LifePoints"));
        lBuilder.Append(lifePoints);
        lBuilder.Append("\n");

        lBuilder.Append(LanguageManager.GetText("MobAttributes", "MovingSpeed"));
        lBuilder.Append(movingSpeed);
        lBuilder.Append("\n");

        lBuilder.Append(LanguageManager.GetText("MobAttributes", "ArmorType"));
        lBuilder.Append(LanguageManager.GetText("ArmorTypes", armorType.ToString()));
        lBuilder.Append("\n");

        lBuilder.Append(LanguageManager.GetText("MobAttributes", "ArmorValue"));
        lBuilder.Append(armorValue);
        lBuilder.Append("\n");

        lBuilder.Append(LanguageManager.GetText("MobAttributes", "Loot"));
        lBuilder.Append(loot);
        lBuilder.Append("\n");

        lBuilder.Append(LanguageManager.GetText("MobAttributes", "Ability"));
        lBuilder.Append("\n");
        // Only the localized names of the ability types are listed, one per line; the settings of
        // each ability are not shown.
        foreach (MobAbilityTypes ability in abilitiesDictionary.Keys)
        {
            lBuilder.Append(LanguageManager.GetText("MobAbilities", ability.ToString()));
            lBuilder.Append("\n");
        }

        return lBuilder.ToString();
    }

    private void ReadAttributesFromXML(XmlNode anAttributesNode)
    {
        // The first five attributes are required: a missing one throws, and the catch in
        // ReadFromXML handles it. Fractions are parsed with the invariant culture, the form of the
        // data files, whatever the machine's locale.
        lifePoints   = float.Parse(anAttributesNode.Attributes["lifePoints"].Value, System.Globalization.CultureInfo.InvariantCulture);
        loot         = int.Parse(anAttributesNode.Attributes["loot"].Value);
        // Enum.Parse with this overload is case-sensitive, so the XML must spell the ArmorTypes
        // name exactly.
        armorType    = (ArmorTypes)System.Enum.Parse(typeof(ArmorTypes), anAttributesNode.Attributes["armorType"].Value);
        armorValue   = float.Parse(anAttributesNode.Attributes["armorValue"].Value, System.Globalization.CultureInfo.InvariantCulture);
        movingSpeed  = float.Parse(anAttributesNode.Attributes["movingSpeed"].Value, System.Globalization.CultureInfo.InvariantCulture);
        // This is the only optional attribute, and false is passed as its fallback.
        isLowPriority = anAttributesNode.GetBoolAttributeValue("isLowPriority",false);
    }

    private void ReadAbilitiesFromXML(XmlNode anAbilitiesNode)
    {
        // Cleared first, so reading an "abilities" node replaces the current abilities instead of
        // merging with them.
        abilitiesDictionary.Clear();

        foreach (XmlNode childNode in anAbilitiesNode.ChildNodes)
        {
            // Every child must be an element with a "type" attribute naming a MobAbilityTypes
            // value; otherwise the exception ends the read through the catch in ReadFromXML.
            MobAbilityTypes lMobAbilityType = (MobAbilityTypes)System.Enum.Parse(typeof(MobAbilityTypes), childNode.Attributes["type"].Value);

            MobAbility lMobAbility = null;

            // A type with no case here leaves lMobAbility null, so it is skipped without error.
            switch (lMobAbilityType)
            {
	            case MobAbilityTypes.Flying:
                    lMobAbility = new Flying();
                    break;
	            case MobAbilityTypes.Swimming:
                    lMobAbility = new Swimming();
                    break;
	            case MobAbilityTypes.Regeneration:
                    lMobAbility = new Regeneration();
                    break;
	            case MobAbilityTypes.Boss:
                    lMobAbility = new BossAbility();
                    break;
	            case MobAbilityTypes.Immunity:
                    lMobAbility = new Immunity();
                    break;
	            case MobAbilityTypes.SpawnAttacker:
                    lMobAbility = new SpawnAttacker();
                    break;
	            case MobAbilityTypes.Summon:
                    lMobAbility = new Summon();
                    break;
	            case MobAbilityTypes.ArmorAura:
                    lMobAbility = new ArmorAura();
                    break;
	            case MobAbilityTypes.SpeedAura:
                    lMobAbility = new SpeedAura();
                    break;
	            case MobAbilityTypes.ShieldOnTarget:
                    lMobAbility = new ShieldOnTarget();
                    break;
	            case MobAbilityTypes.Freezer:
                    lMobAbility = new Freezer();
                    break;
	            case MobAbilityTypes.Inhibitor:
                    lMobAbility = new Inhibitor();
                    break;
                case MobAbilityTypes.Unfreezable:
                    lMobAbility = new Unfreezable();
                    break;
            }

            if (lMobAbility != null)
            {
                // Each ability reads its own settings from the same element before it is stored.
                lMobAbility.ReadFromXml(childNode);
                abilitiesDictionary.Add(lMobAbilityType, lMobAbility);
            }
        }
    }

    private void WriteAttributesToXml(XmlNode anAttributesNode)
    {
        // The enum is written by name, the same form that Enum.Parse reads. isLowPriority is
        // written as "True" or "False".
        XmlAttribute lHpAttribute = anAttributesNode.OwnerDocument.CreateAttribute("lifePoints");
        lHpAttribute.Value = lifePoints.ToString();
        anAttributesNode.Attributes.Append(lHpAttribute);

        XmlAttribute lLootAttribute = anAttributesNode.OwnerDocument.CreateAttribute("loot");
        lLootAttribute.Value = loot.ToString();
        anAttributesNode.Attributes.Append(lLootAttribute);

        XmlAttribute lArmorTypeAttribute = anAttributesNode.OwnerDocument.CreateAttribute("armorType");
        lArmorTypeAttribute.Value = armorType.ToString();
        anAttributesNode.Attributes.Append(lArmorTypeAttribute);

        XmlAttribute lArmorValueAttribute = anAttributesNode.OwnerDocument.CreateAttribute("armorValue");
        lArmorValueAttribute.Value = armorValue.ToString();
        anAttributesNode.Attributes.Append(lArmorValueAttribute);

        XmlAttribute lMovingSpeedAttribute = anAttributesNode.OwnerDocument.CreateAttribute("movingSpeed");
        lMovingSpeedAttribute.Value = movingSpeed.ToString();
        anAttributesNode.Attributes.Append(lMovingSpeedAttribute);

        XmlAttribute lLowPriority = anAttributesNode.OwnerDocument.CreateAttribute("isLowPriority");
        lLowPriority.Value = isLowPriority.ToString();
        anAttributesNode.Attributes.Append(lLowPriority);
    }

    private void WriteAbilitiesToXml(XmlNode anAbilitiesNode)
    {
        // Writes one "ability" element per stored type. The "type" attribute is written first,
        // then the ability adds its own data to that element.
        foreach (MobAbilityTypes mobAbilityType in abilitiesDictionary.Keys)
        {
            XmlNode mobAbilityNode = anAbilitiesNode.OwnerDocument.CreateElement("ability");
            anAbilitiesNode.AppendChild(mobAbilityNode);

            XmlAttribute mobAbilityTypeAttribute = mobAbilityNode.OwnerDocument.CreateAttribute("type");
            mobAbilityTypeAttribute.Value = mobAbilityType.ToString();
            mobAbilityNode.Attributes.Append(mobAbilityTypeAttribute);

            abilitiesDictionary[mobAbilityType].WriteToXml(mobAbilityNode);
        }
    }
}
