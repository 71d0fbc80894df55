/*
 * Tower ability holding how many targets a shot hits, kept as an integer in an "attributes" child
 * node.
 */
using System.Xml;

public class Multishot : TowerAbility
{
  public int numberOfTargets = 1;

  public override TowerAbilityTypes Type
  {
    get
    {
      return TowerAbilityTypes.Multishot;
    }
  }

  public override void ReadFromXml (XmlNode anAbilityNode)
  {
    foreach (XmlNode node in anAbilityNode.ChildNodes)
    {
      switch (node.Name)
      {
        case "attributes":
          // Replaces the default of 1 only when an "attributes" child exists.
          numberOfTargets = XmlExtensions.GetIntAttributeValue (node, "numberOfTargets", 0);
          break;
      }
    }
  }

  public override void WriteToXml (XmlNode anAbilityNode)
  {
    XmlNode root = anAbilityNode.AddChildNode ("attributes");
    root.AddAttribute ("numberOfTargets", numberOfTargets.ToString());
  }
}
