using UnityEngine;
using System.Xml;


// Class designed for abilities that work as an aura(buff/debuff source): ArmorAura, SpeedAura
public abstract class AuraAbility : MobAbility
{
	public float	value;	// Amount of the bonus/penalty
	public float	radius;	// Radius of the aura

	
	protected override void ReadAttributes( XmlNode anAttributesNode )
	{
		// A missing attribute reads as 0, which gives a zero bonus and a zero radius.
		value				= anAttributesNode.GetFloatAttributeValue( "value", 0f );
		radius				= anAttributesNode.GetFloatAttributeValue( "radius", 0f );
	}
	

	protected override void WriteAttributes( XmlNode anAttributesNode )
	{
		// Writes the same names ReadAttributes looks for.
		anAttributesNode.AddAttribute( "value", value.ToString() );
		anAttributesNode.AddAttribute( "radius", radius.ToString() );
	}
}
