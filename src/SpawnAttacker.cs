/*
 * Spawning ability holding a mob type and a spawn count, loaded from and saved to the attributes
 * node; Summon extends it.
 */
using System.Xml;


// Mob: boss power
public class SpawnAttacker : MobAbility
{
	public MobTypes mobType;
	public int numberOfSpawns;

	
	public override MobAbilityTypes Type				{ get { return MobAbilityTypes.SpawnAttacker; } }
	

	protected override void ReadAttributes( XmlNode anAttributesNode )
	{
		mobType					= (MobTypes)anAttributesNode.GetEnumAttributeValue( typeof(MobTypes), "mobType", null );
		// The count's attribute name is numberOfSpawn, singular, in both the read and the write.
		numberOfSpawns			= anAttributesNode.GetIntAttributeValue( "numberOfSpawn", 0 );
	}
	
	
	protected override void WriteAttributes( XmlNode anAttributesNode )
	{
		anAttributesNode.AddAttribute( "mobType", mobType.ToString() );
		anAttributesNode.AddAttribute( "numberOfSpawn", numberOfSpawns.ToString() );
	}
}
