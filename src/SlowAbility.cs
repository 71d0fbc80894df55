/*
 * Tower ability holding a slow amount and a slow duration, read from and written to an
 * "attributes" child node.
 */
using System.Xml;

public class SlowAbility : TowerAbility
{
  /// <summary>
  /// Both fields start at 0 and keep that value when no "attributes" child is present.
  /// </summary>
  public float slowValue;
  public float slowDuration;

  public override TowerAbilityTypes Type
  {
    get
    {
      return TowerAbilityTypes.Slow;
    }
  }

  public override void ReadFromXml (XmlNode anAbilityNode)
  {
    foreach (XmlNode node in anAbilityNode.ChildNodes)
    {
      switch (node.Name)
      {
        case "attributes":
          slowValue = XmlExtensions.GetFloatAttributeValue (node, "slowValue", 0f);
          slowDuration = XmlExtensions.GetFloatAttributeValue (node, "slowDuration", 0f);
          break;
      }
    }
  }

  public override void WriteToXml (XmlNode anAbilityNode)
  {
    XmlNode root = anAbilityNode.AddChildNode ("attributes");
    root.AddAttribute ("slowValue", slowValue.ToString());
    root.AddAttribute ("slowDuration", slowDuration.ToString());
  }
}
