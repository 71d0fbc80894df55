/*
 * Base for mob abilities: reading hands each child named attributes to ReadAttributes, and writing
 * adds one such child filled by WriteAttributes.
 */
using System;
using System.Xml;


// Base classes for Mob abilities
public abstract class MobAbility
{
	public abstract MobAbilityTypes Type { get; }

	
	public void ReadFromXml( XmlNode anAbilityNode )
	{
		// Any exception is logged and swallowed, so fields read before the failure keep their new
		// values.
		try
		{
			foreach( XmlNode node in anAbilityNode.ChildNodes )
			{
				switch( node.Name )
				{
					case "attributes":
						ReadAttributes( node );
						break;
				}
			}
		}
		catch( Exception e ) { XTDDebug.LogException( e ); }
	}


	public void WriteToXml( XmlNode anAbilityNode )
	{
		var node = anAbilityNode.AddChildNode( "attributes" );
		WriteAttributes( node );
	}
	
	
	protected virtual void ReadAttributes( XmlNode anAttributesNode ) {}
	protected virtual void WriteAttributes( XmlNode anAttributesNode ) {}
}
