/*
 * Projectile whose particle effect is restarted on Reset and scaled by a recharge fraction in
 * SetStage, using the size and color captured once in Awake.
 */
using UnityEngine;

public class MagicProjectile : Projectile {
    #region Fields
    public ParticleSystem projectileEffect;
    protected float baseStartSize;
    protected Color baseStartColor;
    #endregion
    #region Methods
    protected virtual void Awake() {
        if (projectileEffect != null) {
            // Base values are read once here so each SetStage scales from them rather than from
            // its own last result; e.g. base size 2 with 0.5 gives size 1.
            baseStartSize = projectileEffect.startSize;
            baseStartColor = projectileEffect.startColor;
        }
    }

    public override void Reset() {
        base.Reset();

        if (projectileEffect != null) {
            // Resetting 
            projectileEffect.Stop();
            projectileEffect.Clear();
            projectileEffect.Play();
        }
    }

    public virtual void SetStage(float aRechargePercent) {
        if (projectileEffect == null) {
            return;
        }

        projectileEffect.startSize  = this.baseStartSize * aRechargePercent; 
        
        // Alpha equals the fraction, so 0.5 gives half-transparent particles.
        Color color = new Color(this.baseStartColor.r, this.baseStartColor.g, this.baseStartColor.b, aRechargePercent);
        projectileEffect.startColor = color;
    }
    #endregion
}
