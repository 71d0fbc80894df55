/*
 * Inhibitor ability carrying a value and a radius, each loaded from and saved to the attributes
 * node and read as 0 when missing.
 */
using System.Xml;


// Mob: inhibitor
public class Inhibitor : MobAbility
{
	public float value;
	public float radius;

	public override MobAbilityTypes Type						{ get { return MobAbilityTypes.Inhibitor; } }


	protected override void ReadAttributes( XmlNode anAttributesNode )
	{
		value				= anAttributesNode.GetFloatAttributeValue( "value", 0f );
		radius				= anAttributesNode.GetFloatAttributeValue( "radius", 0f );
	}
	

	protected override void WriteAttributes( XmlNode anAttributesNode )
	{
		anAttributesNode.AddAttribute( "value", value.ToString() );
		anAttributesNode.AddAttribute( "radius", radius.ToString() );
	}
}
