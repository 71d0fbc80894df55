/*
 * Casts a flame strike by taking a pooled flame strike object, placing it at the target position
 * and activating it. While the skill is active, its range indicator is sized to the attribute
 * radius. The constructor fetches the shared attributes once and adds five collider tags to
 * colliderTagList: track pairs, water track pairs, their non-interactive variants, and ground.
 */
using System;
using UnityEngine;

public class FlameStrikeSkill : DamageSkill {
	private readonly FlameStrikeAttributes flameStrikeAttributes;
	
	public FlameStrikeSkill() {
		// GetAttributes looks the attributes up by the overridden Type. This works here because
		// Type returns a constant and does not depend on constructor state.
		flameStrikeAttributes = GetAttributes<FlameStrikeAttributes>();

        colliderTagList.Add(TrackPair.TRACK_PAIR_TAG);
        colliderTagList.Add(TrackPair.WATER_TRACK_PAIR_TAG);
        colliderTagList.Add(TrackPair.NON_INTERACTIVE_STRING + TrackPair.TRACK_PAIR_TAG);
        colliderTagList.Add(TrackPair.NON_INTERACTIVE_STRING + TrackPair.WATER_TRACK_PAIR_TAG);
        colliderTagList.Add(Location.GROUND_TAG);
	}
	
	public override SkillTypes Type { get { return SkillTypes.FlameStrike; } }
	
	public override void OnActive(bool isSkillActive) {
		base.OnActive(isSkillActive);
		
		if (isSkillActive && skillRange != null) {
			skillRange.Radius = flameStrikeAttributes.radius;
		}
	}
	
	protected override void Perform() {
		// If the pool returns nothing, or returns something that is not a FlameStrike, nothing is
		// placed. base.Perform still runs, so the callback fires and the skill is deactivated
		// either way.
		FlameStrike flameStrike = PoolManager.Spawn(SkillTypes.FlameStrike) as FlameStrike;
		if(flameStrike != null) {
			flameStrike.transform.position = targetPosition;
			flameStrike.IsActive = true;
		}
		
		base.Perform();
	}
}
