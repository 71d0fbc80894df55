/*
 * Tower ability holding an area damage amount and radius, loaded from and saved to an "attributes"
 * child node, with the squared radius cached for distance comparisons.
 */
using System.Xml;

public class AreaDamage : TowerAbility
{
  public float valueOfDamage = 0.5f;
  public float radiusArea = 2.0f;

  /// <summary>
  /// Cache of radiusArea squared; it stays null until first read or until ReadFromXml fills it, and
  /// later changes to radiusArea do not refresh it.
  /// </summary>
  private float? sqrRadiusArea = null;

  public override TowerAbilityTypes Type
  {
    get
    {
      return TowerAbilityTypes.AreaDamage;
    }
  }

  public float SqrRadiusArea
  {
    get
    {
      if (!sqrRadiusArea.HasValue)
      {
        sqrRadiusArea = radiusArea * radiusArea;
      }
      return sqrRadiusArea.Value;
    }
  }

  public override void ReadFromXml (XmlNode anAbilityNode)
  {
    foreach (XmlNode node in anAbilityNode.ChildNodes)
    {
      switch (node.Name)
      {
        case "attributes":
          valueOfDamage = XmlExtensions.GetFloatAttributeValue (node, "valueOfDamage", 0f);
          radiusArea = XmlExtensions.GetFloatAttributeValue (node, "radiusArea", 0f);
          break;
      }
    }
    // Refreshed after loading so the cache matches the radius just read, e.g. radius 2 gives 4;
    // without an "attributes" child the field defaults stay.
    sqrRadiusArea = radiusArea * radiusArea;
  }

  public override void WriteToXml (XmlNode anAbilityNode)
  {
    XmlNode root = anAbilityNode.AddChildNode ("attributes");
    root.AddAttribute ("valueOfDamage", valueOfDamage.ToString ());
    root.AddAttribute ("radiusArea", radiusArea.ToString ());
  }
}
