/*
 * Keeps a static registry from each MobTypes value to its MobAttributes. The static constructor
 * fills it once, on first use, from the "mobs" properties resource. Load parses every mob element
 * and then, even after a failure, adds default attributes for every enum value still missing.
 * GetMobAttributes therefore finds every type until RemoveMobAttributes takes one out. A fixed
 * table, separate from the XML, lists which mob types belong to each region.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public static class MobManager
{
    /// <summary>
    /// Only Forest has an entry, so GetMobTypes returns an empty array for any other region.
    /// </summary>
    private static readonly Dictionary<RegionTypes, List<MobTypes>> regionMobsDictionary = new Dictionary<RegionTypes, List<MobTypes>>
    {
        {RegionTypes.Forest, new List<MobTypes>{
            MobTypes.Monster_Blocker_M,
            MobTypes.Monster_Blocker_S,
            MobTypes.Monster_Carrier_Basic,
            MobTypes.Monster_Fast_M,
            MobTypes.Monster_Fast_S,
            MobTypes.Monster_Fast_XS,
            MobTypes.Monster_Flying_L,
            MobTypes.Monster_Flying_S,
            MobTypes.Monster_Flying_SpeedBooster_L,
            MobTypes.Monster_Flying_XS,
            MobTypes.Monster_Fodder_Spectral_XS,
            MobTypes.Monster_Fodder_XS,
            MobTypes.Monster_Normal_L,
            MobTypes.Monster_Normal_M,
            MobTypes.Monster_Regen_L,
            MobTypes.Monster_Regen_S,
            MobTypes.Monster_StrongCarrier_XL,
            MobTypes.Monster_Summoner,
            MobTypes.Monster_Ultra_XXL,
            MobTypes.Monster_StrongArmor_Blue_XL,
            MobTypes.Monster_StrongArmor_Green_XL,
            MobTypes.Monster_StrongArmor_Red_XL,
            MobTypes.Monster_Ultra_Blue_XL,
            MobTypes.Monster_Ultra_Green_XL,
            MobTypes.Monster_Ultra_Red_XL,
            MobTypes.Monster_Ultra_NoArmor_XL,
            MobTypes.Monster_Armor_Blue_M,
            MobTypes.Monster_Armor_Green_M,
            MobTypes.Monster_Armor_Red_M,
            MobTypes.Monster_Armor_NoAmor_M,
            MobTypes.Monster_Armor_S,
            MobTypes.Monster_Armor_XS,
            MobTypes.Monster_Strong_XL,
            MobTypes.Monster_SpeedBooster_Cylinder_S_2
        }}
    };

    private const string PROPS_FILE_NAME = "mobs";



    private static Dictionary<MobTypes, MobAttributes> mobsDictionary;

    static MobManager()
    {
        // Created before Load runs, because Load clears it first.
        mobsDictionary = new Dictionary<MobTypes, MobAttributes>();

        Load();
    }

    public static void Load()
    {
        try
        {
            XTDDebug.LogSystem("Loading Mob Attributes...");

            // Clearing makes Load a full reload; any changes made through AddMobAttributes or
            // RemoveMobAttributes are discarded.
            mobsDictionary.Clear();

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(ResourcesManager.GetProperties(PROPS_FILE_NAME).text);

            XmlNode rootNode = xmlDocument.DocumentElement;
            if (rootNode != null)
            {
                // "//mob" selects mob elements at any depth in the document, not only the direct
                // children of the root.
                XmlNodeList mobNodeList = rootNode.SelectNodes("//mob");
                if (mobNodeList != null)
                {
                    foreach (XmlNode mobNode in mobNodeList)
                    {
                        // A repeated mob type makes Add in ReadMobAttributes throw. The catch
                        // below then stops the loop, so later mob elements are not read.
                        ReadMobAttributes(mobNode);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            XTDDebug.LogException(e);
        }
        finally
        {
            //Sicherstellen, das alle Mobs vorhanden sind
            foreach (MobTypes mobType in System.Enum.GetValues(typeof(MobTypes)))
            {
                if (!HasMobAttributes(mobType)) { AddMobAttributes(mobType, new MobAttributes()); }
            }
        }
    }

    public static MobTypes[] GetMobTypes(RegionTypes aRegionType)
    {
        if (regionMobsDictionary.ContainsKey(aRegionType))
        {
            // ToArray returns a new array, so callers cannot change the static region list.
            return regionMobsDictionary[aRegionType].ToArray();
        }
        return new MobTypes[] {};
    }
    public static MobAttributes GetMobAttributes(MobTypes aMobType)
    {
        if (mobsDictionary.ContainsKey(aMobType)) { return mobsDictionary[aMobType]; }

        return null;
    }
    public static bool HasMobAttributes(MobTypes aMobType) { return mobsDictionary.ContainsKey(aMobType); }
    public static void AddMobAttributes(MobTypes aMobType, MobAttributes aMobAttributes)
    {
        // A null value is ignored; any other value replaces the current entry for that type.
        if (aMobAttributes == null) { return; }

        mobsDictionary[aMobType] = aMobAttributes;
    }

    public static bool RemoveMobAttributes(MobTypes aMobType) { return mobsDictionary.Remove(aMobType); }


    /// <summary>
    /// Lists the keys actually stored. GetAllMobTypes lists every enum value regardless of
    /// contents, so the two differ only after a removal.
    /// </summary>
    public static MobTypes[] GetMobTypes()
    {
        List<MobTypes> lMobTypes = new List<MobTypes>(mobsDictionary.Keys);
        return lMobTypes.ToArray();
    }

    public static MobTypes[] GetAllMobTypes()
    {
        List<MobTypes> mobTypes = new List<MobTypes>();
        foreach (MobTypes mobtype in System.Enum.GetValues(typeof(MobTypes)))
        {
            mobTypes.Add(mobtype);
        }

        return mobTypes.ToArray();
    }

    /// <summary>
    /// Read single mob attributes
    /// </summary>
    private static void ReadMobAttributes(XmlNode aMobNode)
    {
        MobTypes lMobType = (MobTypes)aMobNode.GetEnumAttributeValue(typeof(MobTypes), "type");

        MobAttributes lMobAttributes = new MobAttributes();
        // ReadFromXML catches its own errors, so a mob with a faulty body is still stored with
        // partly default values.
        lMobAttributes.ReadFromXML(aMobNode);

        mobsDictionary.Add(lMobType, lMobAttributes);
    }
}
