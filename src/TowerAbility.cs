using System.Xml;

/// <summary>
/// Base for tower abilities. Each subclass reads and writes its own attributes under the given
/// node.
/// </summary>
public abstract class TowerAbility
{
  // Property to implement for every ability
  // Must return corresponding enum value
  public abstract TowerAbilityTypes Type
  {
    get;
  }

  // Method to read custom attributes from XML
  public abstract void ReadFromXml (XmlNode anAbilityNode);

  // Method to write custom attributes to XML
  public abstract void WriteToXml (XmlNode anAbilityNode);
}
