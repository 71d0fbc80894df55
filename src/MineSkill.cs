/*
 * Places a mine by dragging. While the skill is active, the first move spawns a pooled Mine, and
 * each move keeps it at the target position as a preview. Perform drops it at the final target,
 * activates it and lets go of it, so the next use spawns a fresh mine. Reset despawns a preview
 * that was never placed.
 */
using UnityEngine;

public class MineSkill : DamageSkill {
    private readonly MineAttributes mineAttributes;
    private Mine mine;
    public MineSkill() {
        mineAttributes = GetAttributes<MineAttributes>();

        // Only the track pair tag is added here, unlike the five tags of the other area skills.
        colliderTagList.Add(TrackPair.TRACK_PAIR_TAG);
    }

    public override SkillTypes Type { get { return SkillTypes.Mine; } }

    public override void Reset() {
        base.Reset();

        if (mine != null) {
            PoolManager.Despawn(mine);
            mine = null;
        }
    }

    public override void OnMove(Vector2 aCurrentPosition) {
        base.OnMove(aCurrentPosition);

        // Spawns at most once per activation, because the reference is kept until Perform or Reset
        // clears it.
        if (isActive && mine == null) {
            mine = PoolManager.Spawn(SkillTypes.Mine) as Mine;
        }

        if (mine != null) {
            mine.transform.position = targetPosition;
        }
    }

    public override void OnActive(bool isSkillActive) {
        base.OnActive(isSkillActive);

        if (isSkillActive && skillRange != null) {
            skillRange.Radius = mineAttributes.radius;
        }
    }

    protected override void Perform() {
        if (mine != null) {
            mine.transform.position = targetPosition;
            mine.IsActive = true;
            // Clearing the reference hands the placed mine over to itself, so a later Reset does
            // not despawn a mine that is already armed.
            mine = null;
        }

        base.Perform();
    }
}
