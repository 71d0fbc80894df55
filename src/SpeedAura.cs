/*
 * Speed aura ability: only its type tag differs from the aura base.
 */
using UnityEngine;


// Mob: speedAura
public class SpeedAura : AuraAbility
{
	public override MobAbilityTypes Type			{ get { return MobAbilityTypes.SpeedAura; } }
}
