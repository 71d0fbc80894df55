/*
 * Tower ability of the AntiAir type with no attributes; XML reading and writing do nothing.
 */
using System.Xml;

public class AntiAir : TowerAbility
{
  public override TowerAbilityTypes Type
  {
    get
    {
      return TowerAbilityTypes.AntiAir;
    }
  }

  public override void ReadFromXml (XmlNode anAbilityNode)
  {
  }

  public override void WriteToXml (XmlNode anAbilityNode)
  {
  }
}
