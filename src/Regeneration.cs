/*
 * Regeneration ability holding regeneratedLife and interval, both loaded from and saved to the
 * attributes node, with 0 as the default when an attribute is missing.
 */
using System.Xml;

// Mob: regeneration of hit points
public class Regeneration : MobAbility
{
	public float	regeneratedLife;
	public float	interval;

	public override MobAbilityTypes Type					{ get { return MobAbilityTypes.Regeneration; } }
	
	
	protected override void ReadAttributes( XmlNode anAttributesNode )
	{
		regeneratedLife		= anAttributesNode.GetFloatAttributeValue( "regeneratedLife", 0f );
		interval			= anAttributesNode.GetFloatAttributeValue( "interval", 0f );
	}
	

	protected override void WriteAttributes( XmlNode anAttributesNode )
	{
		anAttributesNode.AddAttribute( "regeneratedLife", regeneratedLife.ToString() );
		anAttributesNode.AddAttribute( "interval", interval.ToString() );
	}
}
