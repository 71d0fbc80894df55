/*
 * Casts a frost nova by taking a pooled FrostNova object, placing it at the target position and
 * activating it, which starts its throw-and-freeze sequence. While the skill is active, the range
 * indicator uses the attribute radius. The constructor fetches the shared attributes and adds the
 * same five collider tags as the flame strike skill.
 */
using System;
using UnityEngine;

public class FrostNovaSkill : DamageSkill {
	private readonly FrostNovaAttributes frostNovaAttributes;
	
	public FrostNovaSkill() {
		frostNovaAttributes = GetAttributes<FrostNovaAttributes>();

        colliderTagList.Add(TrackPair.TRACK_PAIR_TAG);
        colliderTagList.Add(TrackPair.WATER_TRACK_PAIR_TAG);
        colliderTagList.Add(TrackPair.NON_INTERACTIVE_STRING + TrackPair.TRACK_PAIR_TAG);
        colliderTagList.Add(TrackPair.NON_INTERACTIVE_STRING + TrackPair.WATER_TRACK_PAIR_TAG);
        colliderTagList.Add(Location.GROUND_TAG);
	}
	
	public override SkillTypes Type { get { return SkillTypes.FrostNova; } }
	
	public override void OnActive(bool isSkillActive) {
		base.OnActive(isSkillActive);
		
		if (isSkillActive && skillRange != null) {
			skillRange.Radius = frostNovaAttributes.radius;
		}
	}
	
	protected override void Perform() {
		// Spawns by this skill's own Type. A null or wrongly typed result skips placement, but
		// base.Perform still fires the callback and deactivates the skill.
		FrostNova frostNova = PoolManager.Spawn(Type) as FrostNova;
		if(frostNova != null) {
			frostNova.transform.position = targetPosition;
			frostNova.IsActive = true;
		}
		
		base.Perform();
	}
}
