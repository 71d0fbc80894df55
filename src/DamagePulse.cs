/*
 * Tower ability for a repeating damage pulse with an amount, a radius, an interval, a damage type
 * and a useTowerAttributes flag. All five values are loaded from and saved to attributes of an
 * "attributes" child node; other children are ignored.
 */
using System.Xml;

public class DamagePulse : TowerAbility
{
  public bool useTowerAttributes;
  public float damageValue = 1.0f;
  public float radiusOfPulse = 1.0f;
  public float intervalOfPulse = 1.0f;
  public DamageTypes damageType = DamageTypes.Stub;

  public override TowerAbilityTypes Type
  {
    get
    {
      return TowerAbilityTypes.DamagePulse;
    }
  }

  public override void ReadFromXml (XmlNode anAbilityNode)
  {
    foreach (XmlNode node in anAbilityNode.ChildNodes)
    {
      switch (node.Name)
      {
        case "attributes":
          damageValue = XmlExtensions.GetFloatAttributeValue (node, "damageValue", 0f);
          radiusOfPulse = XmlExtensions.GetFloatAttributeValue (node, "radiusOfPulse", 0f);
          intervalOfPulse = XmlExtensions.GetFloatAttributeValue (node, "intervalOfPulse", 0f);
          // Read by enum type with no default argument and cast back; WriteToXml stores the member
          // by name through ToString, e.g. Stub.
          damageType = (DamageTypes) XmlExtensions.GetEnumAttributeValue (node, typeof (DamageTypes), "damageType");
          // A missing flag falls back to false, unlike the numeric fields, which default to 0
          // here.
          useTowerAttributes = XmlExtensions.GetBoolAttributeValue (node, "useTowerAttributes", false);
          break;
      }
    }
  }

  public override void WriteToXml (XmlNode anAbilityNode)
  {
    XmlNode root = anAbilityNode.AddChildNode ("attributes");
    root.AddAttribute ("damageValue", damageValue.ToString());
    root.AddAttribute ("radiusOfPulse", radiusOfPulse.ToString());
    root.AddAttribute ("intervalOfPulse", intervalOfPulse.ToString());
    root.AddAttribute ("damageType", damageType.ToString());
    root.AddAttribute ("useTowerAttributes", useTowerAttributes.ToString());
  }
}
