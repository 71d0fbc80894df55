/*
 * Tower ability describing burn damage as an amount, an interval and a duration, read from and
 * written to an "attributes" child node as text.
 */
using System.Xml;

public class DamageOverTime : TowerAbility
{
  public float burnDamageValue = 1.0f;
  public float burnInterval = 1.0f;
  public float burnDuration = 1.0f;

  public override TowerAbilityTypes Type
  {
    get
    {
      return TowerAbilityTypes.DamageOverTime;
    }
  }

  /// <summary>
  /// Only children named "attributes" are read; with none the defaults of 1 stay, and with several
  /// the last one wins.
  /// </summary>
  public override void ReadFromXml (XmlNode anAbilityNode)
  {
    foreach (XmlNode node in anAbilityNode.ChildNodes)
    {
      switch (node.Name)
      {
        case "attributes":
          burnDamageValue = XmlExtensions.GetFloatAttributeValue (node, "burnDamageValue", 0f);
          burnInterval = XmlExtensions.GetFloatAttributeValue (node, "burnInterval", 0f);
          burnDuration = XmlExtensions.GetFloatAttributeValue (node, "burnDuration", 0f);
          break;
      }
    }
  }

  public override void WriteToXml (XmlNode anAbilityNode)
  {
    XmlNode root = anAbilityNode.AddChildNode ("attributes");
    root.AddAttribute ("burnDamageValue", burnDamageValue.ToString());
    root.AddAttribute ("burnInterval", burnInterval.ToString());
    root.AddAttribute ("burnDuration", burnDuration.ToString());
  }
}
