/*
 * Models the tower upgrade tree. Each TowerNode holds a tower type, a locked flag, a depth-based
 * level and its child nodes, and TowerTree holds the roots plus a lookup from type to node. A
 * shared default tree is loaded from the "tree" properties file, and Create hands out deep copies
 * so each caller can lock and unlock nodes for a level through UpdateNodes without altering the
 * default. Init has to run after the tree's shape changes, since only Init assigns levels and
 * fills the lookup.
 */
using System.Collections.Generic;
using System.Xml;

[System.Serializable]
public class TowerNode : IXmlSerializable
{
    public TowerTypes type;
    public bool isLocked;
    public List<TowerNode> branchList;
    public int towerLevel;

    /// <summary>
    /// A fresh node is locked, has type none and level -1, meaning TowerTree.Init has not assigned
    /// it a level yet.
    /// </summary>
    public TowerNode()
    {
        type = TowerTypes.none;
        isLocked = true;
        branchList = new List<TowerNode>();
        towerLevel = -1;
    }

    public TowerNode(TowerTypes aTowerType, bool isLocked)
        : this()
    {
        this.type = aTowerType;
        this.isLocked = isLocked;
    }

    /// <summary>
    /// Deep copy: every descendant is copied recursively, so the copy shares no nodes with the
    /// source. A null source leaves the defaults.
    /// </summary>
    public TowerNode(TowerNode aTowerNode)
        : this()
    {
        if (aTowerNode == null) return;
        this.type = aTowerNode.type;
        this.isLocked = aTowerNode.isLocked;
        this.towerLevel = aTowerNode.towerLevel;
        foreach (TowerNode childTowerNode in aTowerNode.branchList)
        {
            branchList.Add(new TowerNode(childTowerNode));
        }
    }

    public TowerNode(XmlNode anXmlNode)
        : this()
    {
        Deserialize(anXmlNode);
    }

    /// <summary>
    /// Only the type and the children are written; isLocked and towerLevel are not, so a round trip
    /// brings them back to their defaults.
    /// </summary>
    public void Serialize(XmlNode anXmlNode)
    {
        if (anXmlNode == null) return;
        anXmlNode.AddAttribute("type", type.ToString());

        foreach (TowerNode node in branchList)
        {
            node.Serialize(anXmlNode.AddChildNode("tower"));
        }
    }

    public void Deserialize(XmlNode anXmlNode)
    {
        if (anXmlNode == null) return;
        type = (TowerTypes)anXmlNode.GetEnumAttributeValue(typeof(TowerTypes), "type");
        branchList.Clear();
        // Every child node becomes a TowerNode, whatever its element name.
        foreach (XmlNode childXmlNode in anXmlNode.ChildNodes)
        {
            branchList.Add(new TowerNode(childXmlNode));
        }

    }

    public TowerNode[] GetUnlockedChildNodes()
    {
        List<TowerNode> list = new List<TowerNode>();
        foreach (TowerNode node in branchList)
        {
            if (!node.isLocked)
            {
                list.Add(node);
            }
        }
        return list.ToArray();
    }

}

[System.Serializable]
public class TowerTree : IXmlSerializable
{
    private const string PROPS_FILE_NAME = "tree";

    public List<TowerNode> rootList;
    /// <summary>
    /// Maps each type to its node; when a type appears more than once in the tree, the last one
    /// visited by Init wins.
    /// </summary>
    private Dictionary<TowerTypes, TowerNode> towerNodeDictionary; 

    private static TowerTree defaultTowerTree;

    public TowerTree()
    {
        rootList = new List<TowerNode>();
        towerNodeDictionary = new Dictionary<TowerTypes, TowerNode>();
    }

    static TowerTree()
    {
        // This empty tree is in place only until Load replaces it on the next line.
        defaultTowerTree = new TowerTree();
        Load();
    }

    public static TowerTree DefaultTowerTree
    {
        get { return defaultTowerTree; }
    }

    public void Serialize(XmlNode anXmlNode)
    {
        if (anXmlNode == null) return;
        foreach (TowerNode node in rootList)
        {
            node.Serialize(anXmlNode.AddChildNode("tower"));
        }
    }

    public void Deserialize(XmlNode anXmlNode)
    {
        if (anXmlNode == null) return;
        rootList.Clear();

        foreach (XmlNode childXmlNode in anXmlNode.ChildNodes)
        {
            rootList.Add(new TowerNode(childXmlNode));
        }
        Init();
    }

    public void Init()
    {
        towerNodeDictionary.Clear();
        foreach (TowerNode towerNode in rootList)
        {
            Init(towerNode);
        }
    }

    /// <summary>
    /// Deep-copies the roots and then runs Init on the copy, so the copy's lookup points at the
    /// copied nodes rather than the originals.
    /// </summary>
    public TowerTree Copy()
    {
        TowerTree treeCopy = new TowerTree();
        foreach (TowerNode node in rootList)
        {
            treeCopy.rootList.Add(new TowerNode(node));
        }
        treeCopy.Init();
        return treeCopy;
    }

    public void UpdateNodes(LevelInfo aLevelInfo)
    {
        if (aLevelInfo == null) return;
        foreach (TowerNode towerNode in rootList)
        {
            UpdateNode(towerNode, aLevelInfo);
        }
    }

    /// <summary>
    /// A node is locked only when its type has attributes and those say it is not available on the
    /// level; a type with no attributes is left unlocked. Children are updated independently of
    /// their parent's lock state.
    /// </summary>
    private void UpdateNode(TowerNode aRoot, LevelInfo aLevelInfo)
    {
        if(aRoot == null || aLevelInfo == null) return;
        TowerAttributes attributes = TowerManager.GetTowerAttributes(aRoot.type);
        aRoot.isLocked = attributes != null && !attributes.IsAvailableOn(aLevelInfo);

        foreach (TowerNode node in aRoot.branchList)
        {
            UpdateNode(node, aLevelInfo);
        }
    }

    public TowerNode GetNode(TowerTypes aTowerType)
    {
        return towerNodeDictionary.ContainsKey(aTowerType) ? towerNodeDictionary[aTowerType] : null;
    }

    /// <summary>
    /// Looks only at the roots; unlocked descendants are reached through
    /// GetUnlockedNodes(TowerTypes).
    /// </summary>
    public TowerNode[] GetUnlockedNodes()
    {
        List<TowerNode> list = new List<TowerNode>();
        foreach (TowerNode node in rootList)
        {
            if (!node.isLocked)
            {
                list.Add(node);
            }
        }
        return list.ToArray();
    }

    public TowerNode[] GetUnlockedNodes(TowerTypes aTowerType)
    {
        // Returns an empty array, never null, when the type is not in the tree.
        return towerNodeDictionary.ContainsKey(aTowerType) ? towerNodeDictionary[aTowerType].GetUnlockedChildNodes() : new TowerNode[0];
    }

    public int GetTowerLevel(TowerTypes aTowerType)
    {
        return towerNodeDictionary.ContainsKey(aTowerType) ? towerNodeDictionary[aTowerType].towerLevel : -1;
    }

    /// <summary>
    /// Roots get level 1 and each step down adds one, so a root's grandchild gets level 3.
    /// </summary>
    private void Init(TowerNode aRoot, int aTowerLevel = 1)
    {
        if (aRoot != null)
        {
            aRoot.towerLevel = aTowerLevel;
            towerNodeDictionary[aRoot.type] = aRoot;
       
            foreach (TowerNode node in aRoot.branchList)
            {
                Init(node, aTowerLevel + 1);
            }
        }
    }

    /// <summary>
    /// Removes the first match from the roots, or otherwise searches every subtree; the removed
    /// node's own children go with it. towerNodeDictionary is left as it was, so GetNode and
    /// GetTowerLevel keep returning the node until Init runs again.
    /// </summary>
    public void Remove(TowerNode aTowerNode)
    {
        if (rootList.Contains(aTowerNode))
        {
            rootList.Remove(aTowerNode);
        }
        else
        {
            foreach (TowerNode node in rootList)
            {
                Remove(node, aTowerNode);
            }
        }
    }

    private void Remove(TowerNode aRoot, TowerNode aTowerNode)
    {
        if (aRoot == null) return;
        if (aRoot.branchList.Contains(aTowerNode))
        {
            aRoot.branchList.Remove(aTowerNode);
        }
        else
        {
            foreach (TowerNode node in aRoot.branchList)
            {
                Remove(node, aTowerNode);
            }
        }
    }

    public static void Load()
    {
        defaultTowerTree = Properties.Load<TowerTree>(PROPS_FILE_NAME);
    }

    /// <summary>
    /// Returns a deep copy so changes made by the caller never reach the shared default tree.
    /// </summary>
    public static TowerTree Create()
    {
        return defaultTowerTree.Copy();
    }

}
