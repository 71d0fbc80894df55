/*
 * Holds one tower type's stats and abilities, loads and saves them as XML, applies upgrades, and
 * builds a localized, marked-up description. ReadFromXML sends an "attributes" child to the scalar
 * fields and an "abilities" child to a rebuilt ability dictionary. WriteToXml emits the same two
 * children, so its output can be read back. Upgrade walks an upgrade's attribute entries and
 * routes each by type either to a scalar field or to a field of the matching ability object, doing
 * nothing when the tower lacks that ability. The squared attack range is cached lazily and must be
 * reset whenever attackRange changes.
 */
using Assets.Scripts.Signals;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

public class TowerAttributes
{
    public RegionTypes unlockRegion;
    public int unlockLevel;
    public int goldCost;
    public float rateOfFire;
    public float attackRange;
    public DamageTypes damageType;
    public float damageValue;
    public float reduceArmorOnHit;
    public float protectionCooldown;
    /// <summary>
    /// Lazily filled cache of attackRange squared, where null means it must be recomputed. Any code
    /// that changes attackRange has to set this back to null, as ReadAttributesFromXML and the
    /// Range upgrade do, or SqrAttackRange keeps returning the old square.
    /// </summary>
    private float? sqrAttackRange;
    public readonly Signal<TowerAttributes> onChanged = new Signal<TowerAttributes>();
    /// <summary>
    /// Holds one ability per type. AddAbility replaces an existing entry, while
    /// ReadAbilitiesFromXML uses Add and so throws ArgumentException when the XML lists the same
    /// type twice.
    /// </summary>
    private readonly Dictionary<TowerAbilityTypes, TowerAbility> abilitiesDictionary = new Dictionary<TowerAbilityTypes, TowerAbility>();

    /// <summary>
    /// These defaults hold until XML overwrites them. TowerManager creates one instance per tower
    /// type before loading, so types missing from the XML keep exactly these values.
    /// </summary>
    public TowerAttributes()
    {
        unlockRegion = RegionTypes.Forest;
        unlockLevel = 1;
        goldCost = 100;
        rateOfFire = 1f;
        attackRange = 3f;
        damageType = DamageTypes.Pierce;
        damageValue = 10f;
        reduceArmorOnHit = 0f;
        protectionCooldown = 1f;
    }

    public float SqrAttackRange
    {
        get
        {
            // Computed on first read and reused after that; for the default range of 3 this yields
            // 9, which can be compared with squared distances without taking a square root.
            if(!sqrAttackRange.HasValue) sqrAttackRange = attackRange * attackRange;
            return sqrAttackRange.Value; 
        }
    }
    
    /// <summary>
    /// Children named anything other than "attributes" or "abilities" are ignored. If the node has
    /// no "abilities" child, the current abilities are kept; if a child appears twice, the later
    /// one wins because each read overwrites.
    /// </summary>
    public void ReadFromXML(XmlNode aTowerNode)
    {
        foreach (XmlNode node in aTowerNode.ChildNodes)
        {
            switch(node.Name)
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

    /// <summary>
    /// Does nothing on a null node. The child names match the cases in ReadFromXML, so the written
    /// node can be fed back to it.
    /// </summary>
    public void WriteToXml(XmlNode aTowerNode)
    {
        if (aTowerNode == null) return;
        XmlNode attributesNode = aTowerNode.AddChildNode("attributes");
        WriteAttributesToXml(attributesNode);
        XmlNode abilitiesNode = aTowerNode.AddChildNode("abilities");
        WriteAbilitiesToXml(abilitiesNode);
    }

    public bool HasAbility(TowerAbilityTypes aTowerAbilityType)
    {
        return abilitiesDictionary.ContainsKey(aTowerAbilityType);
    }

    /// <summary>
    /// Returns null instead of throwing when the tower lacks the ability.
    /// </summary>
    public TowerAbility GetAbility(TowerAbilityTypes aTowerAbilityType)
    {
        TowerAbility ability;
        return abilitiesDictionary.TryGetValue(aTowerAbilityType, out ability) ? ability : null;
    }

    /// <summary>
    /// Builds a new array on each call, so changing the array leaves the dictionary alone, but the
    /// elements are the same ability objects this tower uses.
    /// </summary>
    public TowerAbility[] GetAbilities()
    {
        List<TowerAbility> list = new List<TowerAbility>(abilitiesDictionary.Values);
        return list.ToArray();
    }

    public TowerAbilityTypes[] GetAbilityTypes()
    {
        List<TowerAbilityTypes> list = new List<TowerAbilityTypes>(abilitiesDictionary.Keys);
        return list.ToArray();
    }

    /// <summary>
    /// A null ability is ignored rather than stored, so a null from GetAbility always means the
    /// type is absent. An existing ability of the same type is replaced.
    /// </summary>
    public void AddAbility(TowerAbilityTypes aTowerAbilityType, TowerAbility aTowerAbility)
    {
        if(aTowerAbility == null) return;
        abilitiesDictionary[aTowerAbilityType] = aTowerAbility;
    }

    public void RemoveAbility(TowerAbilityTypes aTowerAbilityType)
    {
        abilitiesDictionary.Remove(aTowerAbilityType);
    }

    /// <summary>
    /// Entries are applied in list order and each one works on the value left by the previous one,
    /// so two entries for the same stat compound.
    /// </summary>
    public void Upgrade(TowerUpgrade aTowerUpgrade)
    {
        if (aTowerUpgrade == null) return;
        foreach (TowerUpgradeAttribute towerUpgradeAttribute in aTowerUpgrade.attributes)
        {
            UpgradeAttributes(towerUpgradeAttribute);
        }
    }

    /// <summary>
    /// Produces the localized tower type name inside the "[FFD800]"…"[-]" markup pair, a newline,
    /// then the stat block from ToString.
    /// </summary>
    public string GetDescriptionAs(TowerTypes aTowerType)
    {
        return string.Format("{0}\n{1}", "[FFD800]" + LanguageManager.GetText("TowerTypes", aTowerType.ToString()) + "[-]" , ToString());
    }

    /// <summary>
    /// Builds one line per stat: a localized label followed by the value inside the
    /// "[FFD800]"…"[-]" markup pair. It then adds an ability heading and one marked-up, localized
    /// name per ability. A float such as a rate of fire of 1 prints as "1".
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(LanguageManager.GetText("TowerAttributes", "GoldCost"));
        sb.Append("[FFD800]");        
	    sb.Append(goldCost);
        sb.Append("[-]");
	    sb.Append("\n");
        sb.Append(LanguageManager.GetText("TowerAttributes", "DamageValue"));
        sb.Append("[FFD800]");        
	    sb.Append(damageValue);
        sb.Append("[-]");
	    sb.Append("\n");
	    sb.Append(LanguageManager.GetText("TowerAttributes", "RateOfFire"));
        sb.Append("[FFD800]");        
	    sb.Append(rateOfFire);
        sb.Append("[-]");
	    sb.Append("\n");    
	    sb.Append(LanguageManager.GetText("TowerAttributes", "AttackRange"));
        sb.Append("[FFD800]");        
	    sb.Append(attackRange);
        sb.Append("[-]");
	    sb.Append("\n");
        sb.Append(LanguageManager.GetText("TowerAttributes", "DamageType"));
        sb.Append("[FFD800]");        
	    sb.Append(LanguageManager.GetText("DamageTypes", damageType.ToString()));
        sb.Append("[-]");
	    sb.Append("\n");
        sb.Append(LanguageManager.GetText("TowerAttributes", "Ability"));
	    sb.Append("\n");

        // Ability lines follow the dictionary's enumeration order, not the declaration order of
        // the ability enum.
        foreach (TowerAbilityTypes aType in abilitiesDictionary.Keys)
        {
            sb.Append("[FFD800]");	  
            sb.Append(LanguageManager.GetText("TowerAbilities", aType.ToString()));
            sb.Append("[-]");
            sb.Append("\n");
        }

        return sb.ToString();
    }

    /// <summary>
    /// The tower is available when the level that unlocks it is at or before the given level, as
    /// judged by LevelInfo.IsLessOrEqualTo. A null argument, or an unlock region and level that
    /// RegionManager cannot resolve, makes the tower unavailable.
    /// </summary>
    public bool IsAvailableOn(LevelInfo aLevelInfo)
    {
        if (aLevelInfo == null) return false;
        LevelInfo attributesLevelInfo = RegionManager.GetLevelInfo(unlockRegion, unlockLevel);
        return attributesLevelInfo != null && attributesLevelInfo.IsLessOrEqualTo(aLevelInfo);
    }

    /// <summary>
    /// Every listed stat is overwritten from the node; what a missing attribute yields depends on
    /// the Get…AttributeValue helpers. reduceArmorOnHit is not read here, so it keeps its current
    /// value.
    /// </summary>
    private void ReadAttributesFromXML(XmlNode anAttributesNode)
    {
        if (anAttributesNode == null) return;
        unlockRegion = (RegionTypes)anAttributesNode.GetEnumAttributeValue(typeof(RegionTypes), "unlockRegion");
        unlockLevel = anAttributesNode.GetIntAttributeValue("unlockLevel");
        goldCost = anAttributesNode.GetIntAttributeValue("goldCost");
        rateOfFire = anAttributesNode.GetFloatAttributeValue("rateOfFire");
        attackRange = anAttributesNode.GetFloatAttributeValue("attackRange");
        // Reset because attackRange just changed; the next SqrAttackRange read recomputes it.
        sqrAttackRange = null;
        damageType = (DamageTypes)anAttributesNode.GetEnumAttributeValue(typeof(DamageTypes), "damageType");
        damageValue = anAttributesNode.GetFloatAttributeValue("damageValue");
        protectionCooldown = anAttributesNode.GetFloatAttributeValue("protectionCooldown");
    }

    private void ReadAbilitiesFromXML(XmlNode anAbilitiesNode)
    {
        // Cleared first so the result reflects only this node's children, not abilities from an
        // earlier read.
        abilitiesDictionary.Clear();

        foreach (XmlNode abilityNode in anAbilitiesNode.ChildNodes)
        {
            // Each child's "type" attribute selects the concrete ability class; a type without a
            // case leaves ability null and the child is skipped.
            TowerAbilityTypes aType = (TowerAbilityTypes) abilityNode.GetEnumAttributeValue(typeof(TowerAbilityTypes), "type");
            TowerAbility ability = null;
            switch (aType)
            {
                case TowerAbilityTypes.AreaDamage:
                    ability = new AreaDamage();
                    break;
                case TowerAbilityTypes.AntiAir:
                    ability = new AntiAir();
                    break;
                case TowerAbilityTypes.Slow:
                    ability = new SlowAbility();
                    break;
                case TowerAbilityTypes.Multishot:
                    ability = new Multishot();
                    break;
                case TowerAbilityTypes.DamagePulse:
                    ability = new DamagePulse();
                    break;
                case TowerAbilityTypes.DamageOverTime:
                    ability = new DamageOverTime();
                    break;
            }
            if (ability != null)
            {
                // The ability reads its own settings from the same child node before it is stored.
                ability.ReadFromXml(abilityNode);
                abilitiesDictionary.Add(aType, ability);
            }
        }
    }

    /// <summary>
    /// Skips writing when the node is null, has no owner document, or has no attribute collection,
    /// which holds for nodes other than elements.
    /// </summary>
    private void WriteAttributesToXml(XmlNode anAttributesNode)
    {
        if(anAttributesNode == null || anAttributesNode.OwnerDocument == null || anAttributesNode.Attributes == null) return;
        // Values are written in the same order ReadAttributesFromXML reads them, with enums
        // written by name so the enum parsing on read can match them.
        anAttributesNode.AddAttribute("unlockRegion", unlockRegion.ToString());
        anAttributesNode.AddAttribute("unlockLevel", unlockLevel.ToString());
        anAttributesNode.AddAttribute("goldCost", goldCost.ToString());
        anAttributesNode.AddAttribute("rateOfFire", rateOfFire.ToString());
        anAttributesNode.AddAttribute("attackRange", attackRange.ToString());
        anAttributesNode.AddAttribute("damageType", damageType.ToString());
        anAttributesNode.AddAttribute("damageValue", damageValue.ToString());
        anAttributesNode.AddAttribute("protectionCooldown", protectionCooldown.ToString());
    }

    private void WriteAbilitiesToXml(XmlNode anAbilitiesNode)
    {
        if (anAbilitiesNode == null) return;
        foreach (TowerAbilityTypes aType in abilitiesDictionary.Keys)
        {
            // Each ability becomes an "ability" child carrying its "type" name, which
            // ReadAbilitiesFromXML uses to pick the class when reading back, plus whatever the
            // ability writes itself.
            XmlNode abilityNode = anAbilitiesNode.AddChildNode("ability");
            abilityNode.AddAttribute("type", aType.ToString());
            abilitiesDictionary[aType].WriteToXml(abilityNode);
        }
    }

    /// <summary>
    /// Scalar stats are replaced by Calculate applied to their current value. Ability stats change
    /// only when the tower has that ability and the stored object is of the expected class;
    /// otherwise the entry is ignored, as is any upgrade type without a case.
    /// </summary>
    private void UpgradeAttributes(TowerUpgradeAttribute aTowerUpgradeAttribute)
    {
        switch (aTowerUpgradeAttribute.type)
        {
            case TowerUpgradeAttributeTypes.Range:
                attackRange = aTowerUpgradeAttribute.Calculate(attackRange);
                // The range changed, so the cached square is dropped; range 3 upgraded to 4 makes
                // the next SqrAttackRange read 16 instead of 9.
                sqrAttackRange = null;
                break;
            case TowerUpgradeAttributeTypes.Damage:
                damageValue = aTowerUpgradeAttribute.Calculate(damageValue);
                break;
            case TowerUpgradeAttributeTypes.RateOfFire:
                rateOfFire = aTowerUpgradeAttribute.Calculate(rateOfFire);
                break;
            case TowerUpgradeAttributeTypes.AreaDamagePercent:
                if (HasAbility(TowerAbilityTypes.AreaDamage))
                {
                    AreaDamage areaDamageAbility = GetAbility(TowerAbilityTypes.AreaDamage) as AreaDamage;
                    if (areaDamageAbility != null)
                        areaDamageAbility.valueOfDamage = aTowerUpgradeAttribute.Calculate(areaDamageAbility.valueOfDamage);
                }
                break;
            case TowerUpgradeAttributeTypes.AreaDamageRadius:
                if (HasAbility(TowerAbilityTypes.AreaDamage))
                {
                    AreaDamage areaDamageAbility = GetAbility(TowerAbilityTypes.AreaDamage) as AreaDamage;
                    if (areaDamageAbility != null)
                        areaDamageAbility.radiusArea = aTowerUpgradeAttribute.Calculate(areaDamageAbility.radiusArea);
                }
                break;
            case TowerUpgradeAttributeTypes.ReduceArmorOnHit:
                reduceArmorOnHit = aTowerUpgradeAttribute.Calculate(reduceArmorOnHit);
                break;
            case TowerUpgradeAttributeTypes.SlowValue:
                if (HasAbility(TowerAbilityTypes.Slow))
                {
                    SlowAbility slowAbility = GetAbility(TowerAbilityTypes.Slow) as SlowAbility;
                    if (slowAbility != null)
                        slowAbility.slowValue = aTowerUpgradeAttribute.Calculate(slowAbility.slowValue);
                }
                break;
            case TowerUpgradeAttributeTypes.SlowDuration:
                if (HasAbility(TowerAbilityTypes.Slow))
                {
                    SlowAbility slowAbility = GetAbility(TowerAbilityTypes.Slow) as SlowAbility;
                    if (slowAbility != null)
                        slowAbility.slowDuration = aTowerUpgradeAttribute.Calculate(slowAbility.slowDuration);
                }
                break;
            case TowerUpgradeAttributeTypes.NumberOfTargets:
                if (HasAbility(TowerAbilityTypes.Multishot))
                {
                    Multishot multishotAbility = GetAbility(TowerAbilityTypes.Multishot) as Multishot;
                    // The target count is widened to float for Calculate and cast back, which
                    // truncates toward zero, so a result of 3.9 becomes 3.
                    if (multishotAbility != null)
                        multishotAbility.numberOfTargets = (int) aTowerUpgradeAttribute.Calculate(multishotAbility.numberOfTargets * 1f);
                }
                break;
            case TowerUpgradeAttributeTypes.DamagePulseDamage:
                if (HasAbility(TowerAbilityTypes.DamagePulse))
                {
                    DamagePulse damagePulseAbility = GetAbility(TowerAbilityTypes.DamagePulse) as DamagePulse;
                    if (damagePulseAbility != null)
                        damagePulseAbility.damageValue = aTowerUpgradeAttribute.Calculate(damagePulseAbility.damageValue);
                }
                break;
            case TowerUpgradeAttributeTypes.DamagePulseRadius:
                if (HasAbility(TowerAbilityTypes.DamagePulse))
                {
                    DamagePulse damagePulseAbility = GetAbility(TowerAbilityTypes.DamagePulse) as DamagePulse;
                    if (damagePulseAbility != null)
                        damagePulseAbility.radiusOfPulse = aTowerUpgradeAttribute.Calculate(damagePulseAbility.radiusOfPulse);
                }
                break;
            case TowerUpgradeAttributeTypes.DamagePulseInterval:
                if (HasAbility(TowerAbilityTypes.DamagePulse))
                {
                    DamagePulse damagePulseAbility = GetAbility(TowerAbilityTypes.DamagePulse) as DamagePulse;
                    if (damagePulseAbility != null)
                        damagePulseAbility.intervalOfPulse = aTowerUpgradeAttribute.Calculate(damagePulseAbility.intervalOfPulse);
                }
                break;
            case TowerUpgradeAttributeTypes.BurningDamage:
                if (HasAbility(TowerAbilityTypes.DamageOverTime))
                {
                    DamageOverTime damageOverTimeAbility = GetAbility(TowerAbilityTypes.DamageOverTime) as DamageOverTime;
                    if (damageOverTimeAbility != null)
                        damageOverTimeAbility.burnDamageValue = aTowerUpgradeAttribute.Calculate(damageOverTimeAbility.burnDamageValue);
                }
                break;
            case TowerUpgradeAttributeTypes.BurningInterval:
                if (HasAbility(TowerAbilityTypes.DamageOverTime))
                {
                    DamageOverTime damageOverTimeAbility = GetAbility(TowerAbilityTypes.DamageOverTime) as DamageOverTime;
                    if (damageOverTimeAbility != null)
                        damageOverTimeAbility.burnInterval = aTowerUpgradeAttribute.Calculate(damageOverTimeAbility.burnInterval);
                }
                break;
            case TowerUpgradeAttributeTypes.BurningDuration:
                if (HasAbility(TowerAbilityTypes.DamageOverTime))
                {
                    DamageOverTime damageOverTimeAbility = GetAbility(TowerAbilityTypes.DamageOverTime) as DamageOverTime;
                    if (damageOverTimeAbility != null)
                        damageOverTimeAbility.burnDuration = aTowerUpgradeAttribute.Calculate(damageOverTimeAbility.burnDuration);
                }
                break;
        }
    }

}
