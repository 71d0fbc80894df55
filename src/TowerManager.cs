/*
 * Keeps a process-wide table of TowerAttributes per tower type. The static constructor fills it
 * with defaults for every enum value, then overwrites entries from the "towers" properties XML.
 * Other code reads the table through GetTowerAttributes, and TowerTree uses it to decide which
 * nodes are locked.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public static class TowerManager
{
    private const string PROPS_FILE_NAME = "towers";
    private static readonly Dictionary<TowerTypes, TowerAttributes> towersDictionary; 

    static TowerManager()
    {
        towersDictionary = new Dictionary<TowerTypes, TowerAttributes>();
        foreach (TowerTypes aType in System.Enum.GetValues(typeof (TowerTypes)))
        {
            towersDictionary[aType] = new TowerAttributes();
        }
        // Load runs after the defaults are in place, so a failed or partial load still leaves an
        // entry for every type.
        Load();
    }

    /// <summary>
    /// Any exception is logged and swallowed. Because the try wraps the whole loop, a tower that
    /// fails to parse also keeps the towers after it from loading. Calling Load again updates the
    /// existing TowerAttributes objects in place, so references held elsewhere see the new values.
    /// </summary>
    public static void Load()
    {
        try
        {
            XTDDebug.LogSystem("Loading Tower Attributes...");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ResourcesManager.GetProperties(PROPS_FILE_NAME).text);
            XmlNode root = doc.DocumentElement;

            if (root != null)
            {
                // "//tower" matches tower elements at any depth in the document, not only direct
                // children of the root.
                XmlNodeList towerNodes = root.SelectNodes("//tower");
                if (towerNodes != null)
                {
                    foreach (XmlNode towerNode in towerNodes)
                    {
                        ReadTowerAttributes(towerNode);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            XTDDebug.LogException(e);
        }
    }

    public static TowerAttributes GetTowerAttributes(TowerTypes aTowerType)
    {
        return towersDictionary.ContainsKey(aTowerType) ? towersDictionary[aTowerType] : null;
    }

    public static bool HasTowerAttributes(TowerTypes aTowerType)
    {
        return towersDictionary.ContainsKey(aTowerType);
    }

    public static void AddTowerAttributes(TowerTypes aTowerType, TowerAttributes aTowerAttributes)
    {
        if(aTowerAttributes == null) return;
        towersDictionary[aTowerType] = aTowerAttributes;
    }

    public static bool RemoveTowerAttributes(TowerTypes aTowerType)
    {
        return towersDictionary.Remove(aTowerType);
    }

    /// <summary>
    /// Reflects additions and removals made through this class, unlike GetAllTowerTypes, which
    /// lists every enum value.
    /// </summary>
    public static TowerTypes[] GetTowerTypes()
    {
        List<TowerTypes> list = new List<TowerTypes>(towersDictionary.Keys);
        return list.ToArray();
    }

    public static TowerTypes[] GetAllTowerTypes()
    {
        List<TowerTypes> list = new List<TowerTypes>();
        foreach (TowerTypes aType in System.Enum.GetValues(typeof (TowerTypes)))
        {
            list.Add(aType);
        }
        return list.ToArray();
    }

    private static void ReadTowerAttributes(XmlNode aTowerNode)
    {
        if (aTowerNode == null || aTowerNode.Attributes == null) return;
        // Enum.Parse throws for a name that is not a TowerTypes member, and a missing "type"
        // attribute makes the indexer return null; either case ends the load in Load's catch.
        TowerTypes aType = (TowerTypes)System.Enum.Parse(typeof(TowerTypes), aTowerNode.Attributes["type"].Value);
        TowerAttributes aTowerAttributes;
        if (!towersDictionary.TryGetValue(aType, out aTowerAttributes))
        {
            aTowerAttributes = new TowerAttributes();
            towersDictionary[aType] = aTowerAttributes;
        }
        aTowerAttributes.ReadFromXML(aTowerNode);
    }
}
