/*
 * Boss ability holding three on/off flags that are loaded from and saved to the ability's
 * attributes node; a missing attribute reads as false.
 */
using System.Xml;


// Mob: boss power
public class BossAbility : MobAbility
{
    public bool	removeInfiniteFlag;
	public bool	stopAllWaves;
	public bool	stopCurrent;
	
	
    public override MobAbilityTypes Type				{ get { return MobAbilityTypes.Boss; } }
	
	protected override void ReadAttributes( XmlNode anAttributesNode )
	{
		removeInfiniteFlag		= anAttributesNode.GetBoolAttributeValue( "removeInfiniteFlag", false );
		stopAllWaves			= anAttributesNode.GetBoolAttributeValue( "stopAllWaves", false );
		stopCurrent				= anAttributesNode.GetBoolAttributeValue( "stopCurrent", false );
	}

	
	protected override void WriteAttributes( XmlNode anAttributesNode )
	{
		// Values are written with bool.ToString, so they appear as True or False.
		anAttributesNode.AddAttribute( "removeInfiniteFlag", removeInfiniteFlag.ToString() );
		anAttributesNode.AddAttribute( "stopAllWaves", stopAllWaves.ToString() );
		anAttributesNode.AddAttribute( "stopCurrent", stopCurrent.ToString() );
	}
}
