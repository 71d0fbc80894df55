/*
 * Raises the attached mob's armor by the aura value and shows a shield effect; Free takes the same
 * value back and stops the effect.
 */
using UnityEngine;


public class ArmorAuraBuff : AuraBuff
{
	private Effect effect = null;	// Armor visual effect
	public override BuffTypes Type					{ get { return BuffTypes.ArmorAura; } }
	
	
	public ArmorAuraBuff( float anArmorValue, float aRadius, Mob aBuffSource ) : base( anArmorValue, aRadius, aBuffSource ) {}
	public ArmorAuraBuff( AuraAbility anAuraAbility, Mob aBuffSource ) : base( anAuraAbility, aBuffSource ) { }

	
	public override void Apply()
	{
		if( mob != null )
		{
			mob.Armor += value;
			// The guard stops a repeated Apply from spawning a second shield, but armor is still
			// added again.
			if( effect == null )
			{
				effect = PoolManager.Spawn( EffectTypes.Shield );
				effect.Attach( mob.transform );
			}
		}
	}


	public override void Free()
	{
		if( mob != null )
			mob.Armor -= value;

		if( effect != null)
		{
			effect.Stop();
			effect = null;
		}
	}
}
