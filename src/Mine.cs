/*
 * Mine placed in the scene. On each physics step while it is active, it looks for any mob within
 * the detonate radius. The first mob found triggers Detonate, which damages every mob within the
 * blast radius, spawns an explosion effect at the mine's geometry, hides that geometry and removes
 * the mine. Reset shows the geometry again, so a pooled mine can be reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mine : BaseSkill {
    public GameObject geometry;
    public AudioClip detonateSound;

    public float detonateRadius = 1;
    public float detonateSoundVolume = 1;
    public override SkillTypes Type { get { return SkillTypes.Mine; } }

    public override void Reset() {
        base.Reset();

        geometry.SetActive(true);
    }
    private void CheckTargets() {
        LinkedListNode<Mob> mobNode = GlobalManager.currentLevelController.mobList.Last;
        MineAttributes attributes = GetAttributes<MineAttributes>();
        while (mobNode != null) {
            Mob mob = mobNode.Value;
            mobNode = mobNode.Previous;

            if (mob != null && mob.GetSqrPlaneDistanceTo(transform.position) <= attributes.SqrDetonateRadius) {
                Detonate();
                // Stops after the first mob found, so a mine detonates at most once per check.
                break;
            }
        }
    }
    private void Detonate() {
        if (detonateSound != null) {
            AudioController.PlaySound(detonateSound, detonateSoundVolume);
        }

        LinkedListNode<Mob> mobNode = GlobalManager.currentLevelController.mobList.Last;
        MineAttributes attributes = GetAttributes<MineAttributes>();
        while (mobNode != null) {
            Mob mob = mobNode.Value;
            mobNode = mobNode.Previous;

            // Two different radii are used: detonateRadius triggers the mine and radius decides
            // who is hit. With detonate 1 and radius 3, a mob at 0.8 sets the mine off, and every
            // mob within 3 takes damage, including the trigger.
            if (mob != null && mob.GetSqrPlaneDistanceTo(transform.position) <= attributes.SqrRadius) {
                mob.ReceiveDamage(attributes.damage);
            }
        }

        Effect effect = PoolManager.Spawn(EffectTypes.MineExplosion);
        effect.transform.position = geometry.transform.position;
        // Hiding the geometry makes the mine vanish at once. Reset turns it back on for the next
        // use.
        geometry.SetActive(false);

        RemoveFromScene();
    }
    private void Awake() {
        Reset();
    }

    /// <summary>
    /// Checks run only while the mine is active, so an inactive mine never detonates.
    /// </summary>
    private void FixedUpdate() {
        if (IsActive) {
            CheckTargets();
        }
    }
}
