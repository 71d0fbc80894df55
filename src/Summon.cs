/*
 * Summon ability that adds a trigger condition, an endless flag, a use count and a cooldown to the
 * spawn settings it inherits, sharing one attributes node with them.
 */
using System.Xml;


// Mob: boss power
public class Summon : SpawnAttacker
{
	public enum ConditionTypes
	{
		Attacked,
		Cooldown
	}
	
	public ConditionTypes	conditionType;
	public bool				summonEndlessly;
	public int				numberOfUses;
	public float			cooldownOfUse;

	
	public override MobAbilityTypes Type				{ get { return MobAbilityTypes.Summon; } }
	

	protected override void ReadAttributes( XmlNode anAttributesNode )
	{
		// Base fields are read first from the same node, so mobType and the spawn count load here
		// too; writing follows the same order.
		base.ReadAttributes( anAttributesNode );
		conditionType			= (ConditionTypes)anAttributesNode.GetEnumAttributeValue( typeof(ConditionTypes), "conditionType", null );
		summonEndlessly			= anAttributesNode.GetBoolAttributeValue( "summonEndlessly", false );
		numberOfUses			= anAttributesNode.GetIntAttributeValue( "numberOfUses", 0 );
		cooldownOfUse			= anAttributesNode.GetFloatAttributeValue( "cooldownOfUse", 0f );
	}
	
	
	protected override void WriteAttributes( XmlNode anAttributesNode )
	{
		base.WriteAttributes( anAttributesNode );
		// conditionType is saved by its enum name, Attacked or Cooldown.
		anAttributesNode.AddAttribute( "conditionType", conditionType.ToString() );
		anAttributesNode.AddAttribute( "summonEndlessly", summonEndlessly.ToString() );
		anAttributesNode.AddAttribute( "numberOfUses", numberOfUses.ToString() );
		anAttributesNode.AddAttribute( "cooldownOfUse", cooldownOfUse.ToString() );
	}
}
