/*
 * Freeze ability whose target count, interval and effect type are loaded from and saved to the
 * attributes node.
 */
using System.Xml;


// Mob: freeze power
public class Freezer : MobAbility
{
	public int			numberOfTargets = 1; // value 0 - powers cannot be used
	public float		interval;
	public EffectTypes	effectType;
	
	public override MobAbilityTypes Type { get { return MobAbilityTypes.Freezer; } }

	
	protected override void ReadAttributes( XmlNode anAttributesNode )
	{
		// A missing attribute gives 0 here, replacing the field's initial 1 once attributes are
		// read.
		numberOfTargets		= anAttributesNode.GetIntAttributeValue( "numberOfTargets", 0 );
		interval			= anAttributesNode.GetFloatAttributeValue( "interval", 0f );
		effectType			= (EffectTypes)anAttributesNode.GetEnumAttributeValue( typeof(EffectTypes), "effectType", null );
	}
	

	protected override void WriteAttributes( XmlNode anAttributesNode )
	{
		anAttributesNode.AddAttribute( "numberOfTargets", numberOfTargets.ToString() );
		anAttributesNode.AddAttribute( "interval", interval.ToString() );
		// effectType is saved by its enum name.
		anAttributesNode.AddAttribute( "effectType", effectType.ToString() );
	}
}
