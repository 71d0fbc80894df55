/*
 * Immunity ability with one flag per damage type, stored as attribute booleans that default to
 * false; GetDamageTypes turns the set flags into an array of damage types.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;


// Mob: boss immunity
public class Immunity : MobAbility
{
    public bool pierceImmune;
    public bool stubImmune;
    public bool magicImmune;
	
	
	public override MobAbilityTypes Type				{ get { return MobAbilityTypes.Immunity; } }
	

	/// <summary>
	/// The order is always Pierce, Stub, Magic for the flags that are set; with pierce and magic
	/// set the result is [Pierce, Magic], and with none it is empty, never null.
	/// </summary>
	public DamageTypes[] GetDamageTypes()
	{
		List<DamageTypes> result = new List<DamageTypes>();
		if( pierceImmune )
			result.Add( DamageTypes.Pierce );
		if( stubImmune )
			result.Add( DamageTypes.Stub );
		if( magicImmune )
			result.Add( DamageTypes.Magic );

		return result.ToArray();
	}
	

	protected override void ReadAttributes( XmlNode anAttributesNode )
	{
		pierceImmune			= anAttributesNode.GetBoolAttributeValue( "pierceImmune", false );
		stubImmune				= anAttributesNode.GetBoolAttributeValue( "stubImmune", false );
		magicImmune				= anAttributesNode.GetBoolAttributeValue( "magicImmune", false );
	}
	
	
	protected override void WriteAttributes( XmlNode anAttributesNode )
	{
		anAttributesNode.AddAttribute( "pierceImmune", pierceImmune.ToString() );
		anAttributesNode.AddAttribute( "stubImmune", stubImmune.ToString() );
		anAttributesNode.AddAttribute( "magicImmune", magicImmune.ToString() );
	}
}
