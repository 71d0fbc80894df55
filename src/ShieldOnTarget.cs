/*
 * Shield ability holding radius, numberOfUses, duration and cooldownOfUse, each loaded from and
 * saved to the attributes node under its own field name.
 */
using System.Xml;


// Mob: shield die one time
public class ShieldOnTarget : MobAbility
{
	public float	radius;
	public int		numberOfUses;		// Count of usages
	public float 	duration;
	public float	cooldownOfUse;


	public override MobAbilityTypes Type			{ get { return MobAbilityTypes.ShieldOnTarget; } }
	

	protected override void ReadAttributes( XmlNode anAttributesNode )
	{
		radius				= anAttributesNode.GetFloatAttributeValue( "radius", 0f );
		// Missing attributes read as 0, so a node without numberOfUses yields numberOfUses 0.
		numberOfUses		= anAttributesNode.GetIntAttributeValue( "numberOfUses", 0 );
		duration			= anAttributesNode.GetFloatAttributeValue( "duration", 0f );
		cooldownOfUse		= anAttributesNode.GetFloatAttributeValue( "cooldownOfUse", 0f );
	}
	

	protected override void WriteAttributes( XmlNode anAttributesNode )
	{
		// The attribute names written here match the names read above.
		anAttributesNode.AddAttribute( "radius", radius.ToString() );
		anAttributesNode.AddAttribute( "numberOfUses", numberOfUses.ToString() );
		anAttributesNode.AddAttribute( "duration", duration.ToString() );
		anAttributesNode.AddAttribute( "cooldownOfUse", cooldownOfUse.ToString() );
	}
}
