/*
 * Armor aura ability: only its type tag differs from the aura base.
 */
using UnityEngine;

// Mob: ArmorAura
public class ArmorAura : AuraAbility
{
	public override MobAbilityTypes Type								{ get { return MobAbilityTypes.ArmorAura; } }
}
