/*
 * Magic projectile with a second particle system whose size also scales with recharge progress.
 */
using UnityEngine;

public class ShadowProjectile : MagicProjectile
{
	public ParticleSystem projectileEffect2;

	protected float baseStartSize2;

	protected override void Awake()
	{
		if (projectileEffect != null)
		{
			// Base sizes are recorded once, so SetStage scales from the prefab values and not from
			// already scaled ones.
			baseStartSize = projectileEffect.startSize;
		}

		if (projectileEffect2 != null)
		{
			baseStartSize2 = projectileEffect2.startSize;
		}
	}

	public override void Reset()
	{
		base.Reset();

		if (projectileEffect2 != null)
		{
			projectileEffect2.Stop();
			projectileEffect2.Clear();
			// Stop, Clear, then Play restarts the second system with no leftover particles.
			projectileEffect2.Play();
		}
	}

	public override void SetStage(float aRechargePercent)
	{
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1];

		if (projectileEffect != null)
		{
			projectileEffect.startSize = baseStartSize * aRechargePercent;
			
			// The first live particle is also resized now; the one-slot buffer reaches only it.
			// Base 0.4 at 0.5 gives 0.2.
			int count = projectileEffect.GetParticles(particles);
			if (count > 0)
			{
				particles[0].size = baseStartSize * aRechargePercent;
				projectileEffect.SetParticles(particles, 1);
			}
		}
		
		if (projectileEffect2 != null)
		{
			projectileEffect2.startSize = baseStartSize2 * aRechargePercent;
			
			int count = projectileEffect2.GetParticles(particles);
			if (count > 0)
			{
				particles[0].size = baseStartSize2 * aRechargePercent;
				projectileEffect2.SetParticles(particles, 1);
			}
		}
	}
}
