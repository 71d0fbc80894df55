/*
 * Scene object for a frost nova. When it is activated, it throws a projectile effect from a point
 * at camera height down to its own position. When the projectile lands, Freeze runs: it plays the
 * hit sound, spawns the on-hit effect, shakes the camera, freezes every mob within the attribute
 * radius on the ground plane, and then removes itself. If no projectile effect can be spawned, the
 * object removes itself at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FrostNova : BaseSkill {
    public AudioClip hitSound;
    public EffectTypes projectileEffectType;
    public EffectTypes onHitEffectType;
    public float timeToHit = 2;
    public float hitSoundVolume = 1;

    public override SkillTypes Type { get { return SkillTypes.FrostNova; } }
    public override bool IsActive {
        get { return base.IsActive; }
        set {
            base.IsActive = value;

            if (value) {
                Effect effect = PoolManager.Spawn(projectileEffectType);
                if (effect != null) {
                    // The start point has x and z at zero, with only the height taken from the
                    // camera start position.
                    Vector3 startPosition = Vector3.zero;
                    startPosition.y = TouchController.CameraStartPosition.y;

                    // Freeze is passed as the landing callback, so all freezing happens when the
                    // throw completes, not at activation.
                    effect.Throw(startPosition, transform.position, timeToHit, Freeze, 0);
                } else {
                    // Without a projectile, nothing would ever call Freeze, so the object is
                    // removed straight away instead of staying in the scene.
                    RemoveFromScene();
                }
            }            
        }
    }

    
    private void Freeze() {
        if (hitSound != null) {
            AudioController.PlaySound(hitSound, hitSoundVolume);
        }

        FrostNovaAttributes attributes = GetAttributes<FrostNovaAttributes>();

        // Particle effect
        Effect onHitEffect = PoolManager.Spawn(onHitEffectType);
        // The effect is sized from the radius: start size is the diameter, scale is the radius on
        // each axis. With no on-hit effect in the pool, the mobs are still frozen.
        if (onHitEffect != null) {
            onHitEffect.StartSize = attributes.radius * 2;
            onHitEffect.transform.localScale = new Vector3(attributes.radius, attributes.radius, attributes.radius);
            onHitEffect.transform.position = this.transform.position;
        }

        // Shaking camera
        GameCamera.Shake(10);

        // Freezing 
        LinkedListNode<Mob> mobNode = GlobalManager.currentLevelController.mobList.Last;
        // The next node is taken before the mob is handled, so the walk does not rely on the
        // current node staying linked. The list is walked from last to first.
        while (mobNode != null) {
            Mob mob = mobNode.Value;
            mobNode = mobNode.Previous;

            // Compares squared distances on the plane. With radius 3, SqrRadius is 9, so a mob at
            // plane distance 2.9 (8.41) is frozen and one at 3.1 (9.61) is not.
            if (mob != null && mob.GetSqrPlaneDistanceTo(transform.position) <= attributes.SqrRadius) {
                Freeze(mob);
            }
        }

        RemoveFromScene();
    }

    /// <summary>
    /// Unfreezable mobs are logged and skipped. A mob that already has a FreezingBuff has it freed,
    /// its duration raised only if the new one is longer, and then re-applied. With an existing 5
    /// and a nova duration of 3, it stays 5. With an existing 2, it becomes 3. If the existing buff
    /// is not a FreezingBuff, nothing is changed.
    /// </summary>
    private void Freeze(Mob aMob) {
        if (aMob.IsUnfreezable) {
            XTDDebug.Log(string.Format("{0} is unfreezable", aMob.type));
            return;
        }

        FrostNovaAttributes attributes = GetAttributes<FrostNovaAttributes>();

        if (aMob.HasBuff(BuffTypes.Freezing)) {
            FreezingBuff freezing = aMob.GetBuff(BuffTypes.Freezing) as FreezingBuff;
            if (freezing != null) {
                freezing.Free();

                if (freezing.duration < attributes.duration) {
                    freezing.duration = attributes.duration;
                }
                
                freezing.Apply();
            }

        } else {
            FreezingBuff freezing = new FreezingBuff(attributes.duration);
            freezing.Attach(aMob);
        }
    }

    /// <summary>
    /// Puts the object into its reset state as soon as Unity creates it.
    /// </summary>
    private void Awake() {
        Reset();
    }
}
