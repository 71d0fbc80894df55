/*
 * Pooled tower projectile: Init aims it at a mob, and FixedUpdate moves it along a type-specific
 * path for a flight time fixed at launch. When that time is up, Hit plays a sound, deals direct
 * and area damage with slow and burn buffs, spawns the impact effect and despawns the projectile.
 * The target reference is cleared through the mob's mobDied event, after which the projectile
 * keeps flying to the last known position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Projectile : CachedMonoBehaviour
{
	public ProjectileTypes type			= ProjectileTypes.None;
	public AudioClip       hitSound;
	public float           speed		     = 0.1f;
	public float           hitSoundVolume = 1.0f;

	private Mob              target;
	private TowerAttributes  towerAttributes;
	private Vector3          startPosition;
	private float            timeSinceShot		   = 0.0f;
	private float            timeToHit             = Mathf.Infinity;
	private Vector3          targetPosition;
	private Vector3          previousPosition;
	private bool             initialized           = false;


	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------

	public virtual void Reset()
	{
		resetTarget();

		towerAttributes = null;
		timeSinceShot   = 0.0f;
		timeToHit       = Mathf.Infinity;
		// Clearing initialized stops FixedUpdate from moving a pooled instance before its next
		// Init.
		initialized     = false;
	}

	public void Init(Mob aTarget, TowerAttributes aTowerAttributes, Vector3 aPosition)
	{
		setTarget(aTarget);

		towerAttributes         = aTowerAttributes;
		transform.position      = aPosition;
		startPosition           = aPosition;
		timeSinceShot           = 0.0f;
		// Flight time is distance over speed: 6 units at speed 3 gives 2 seconds, however far the
		// target moves meanwhile. aTarget must be non-null, as its rootBone is read here.
		timeToHit               = Vector3.Distance(startPosition, target.rootBone.position) / speed;
		initialized             = true;

		OnShotEffect();
	}


	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------

	private void setTarget(Mob aTarget)
	{
		// Unsubscribes from any previous target first, so an old mob's death can't clear the new
		// one.
		resetTarget();

		if (aTarget != null)
		{
			target = aTarget;
			// When this mob dies, resetTarget runs and the projectile stops tracking it.
			target.mobDied += resetTarget;
		}
	}

	private void resetTarget()
	{
		if (target != null)
		{
			target.mobDied -= resetTarget;
			target = null;
		}
	}

	private void CalculateTrajectory()
	{
		// Normalized flight progress from 0 to 1, clamped so later steps stay at the end point.
		float timeProgress = Mathf.Clamp01(timeSinceShot / timeToHit);

		if (target != null)
		{
			// Only updated while the target lives; afterwards the last position stays the
			// destination.
			targetPosition = target.rootBone.position;
		}

		switch (type)
		{
			case ProjectileTypes.Blue:
				Vector3 newCbPosition = new Vector3();

				newCbPosition.x = (1.0f - timeProgress) * startPosition.x + timeProgress * targetPosition.x;
				newCbPosition.z = (1.0f - timeProgress) * startPosition.z + timeProgress * targetPosition.z;
				// Horizontal motion is linear, but height follows 1 - cos(t·π/2): at half time it
				// has covered about 29% of the height change, so the climb or drop speeds up near
				// the end.
				newCbPosition.y = Mathf.Lerp(startPosition.y, targetPosition.y, 1.0f - Mathf.Cos(timeProgress * Mathf.PI * 0.5f));

				transform.position = newCbPosition;
				// Faces along the last step's motion, using the position stored at the end of the
				// previous call.
				transform.rotation = Quaternion.LookRotation(newCbPosition - previousPosition);
				break;

			case ProjectileTypes.Green:
				transform.position = Vector3.Lerp(startPosition, targetPosition, timeProgress);
				break;

			case ProjectileTypes.Red:
				Vector3 newPbPosition = new Vector3();

				float squaredProgress = timeProgress * timeProgress;

				// Horizontal progress is t squared and vertical progress is t cubed: at t 0.5 that
				// is 25% and 12.5% of the way.
				newPbPosition.x = startPosition.x + (targetPosition.x - startPosition.x) * squaredProgress;
				newPbPosition.z = startPosition.z + (targetPosition.z - startPosition.z) * squaredProgress;
				newPbPosition.y = startPosition.y + (targetPosition.y - startPosition.y) * squaredProgress * timeProgress;

				transform.position = newPbPosition;
				break;

			default:
				transform.position = Vector3.Lerp(startPosition, targetPosition, timeProgress);
				break;
		}

		// Stored for the Blue heading on the next call.
		previousPosition = transform.position;
	}

	private void Hit()
	{
		if (hitSound != null)
		{
			AudioController.PlaySound(hitSound, hitSoundVolume);
		}

		InflictedDamage();
		OnHitEffect();

		// Despawn comes last, after damage and effect have read this projectile's state.
		PoolManager.Despawn(this);
	}

	private void OnHitEffect()
	{
		switch (type)
		{
			case ProjectileTypes.CannonBall:
			case ProjectileTypes.ArtilleryBall:
				// Picks the water splash when the target stands on a water track; a target killed
				// by this hit is null and gets the ground splash.
				Effect effect = (target != null && target.currentTrackType == TrackType.Water ?
					PoolManager.Spawn(EffectTypes.CannonWaterExplosion) :
					PoolManager.Spawn(EffectTypes.CannonExplosion)
				);
				effect.transform.position = transform.position;
				
				break;

			case ProjectileTypes.IncinerationBall:
				Effect incEffect = PoolManager.Spawn(EffectTypes.IncinerationExplosion);

				// The blast is sized to the area-damage diameter, radiusArea * 2, or to 1 without
				// that ability.
				if (towerAttributes.HasAbility(TowerAbilityTypes.AreaDamage))
				{
					AreaDamage area = towerAttributes.GetAbility(TowerAbilityTypes.AreaDamage) as AreaDamage;
					incEffect.StartSize = area.radiusArea * 2.0f;
				}
				else
				{
					incEffect.StartSize = 1.0f;
				}

				incEffect.transform.position = transform.position;

				break;

			case ProjectileTypes.Explosion1:
				Effect e1 = PoolManager.Spawn(EffectTypes.Explosion1);

				if (towerAttributes.HasAbility(TowerAbilityTypes.AreaDamage))
				{
					AreaDamage area = towerAttributes.GetAbility(TowerAbilityTypes.AreaDamage) as AreaDamage;
					e1.StartSize = area.radiusArea * 2.0f;
				}
				else
				{
					e1.StartSize = 1.0f;
				}

				e1.transform.position = transform.position;

				break;

			case ProjectileTypes.Explosion2:
				Effect e2 = PoolManager.Spawn(EffectTypes.Explosion2);

				if (towerAttributes.HasAbility(TowerAbilityTypes.AreaDamage))
				{
					AreaDamage area = towerAttributes.GetAbility(TowerAbilityTypes.AreaDamage) as AreaDamage;
					e2.StartSize = area.radiusArea * 2.0f;
				}
				else
				{
					e2.StartSize = 1.0f;
				}

				e2.transform.position = transform.position;

				break;

			case ProjectileTypes.Explosion3:
				Effect e3 = PoolManager.Spawn(EffectTypes.Explosion3);

				if (towerAttributes.HasAbility(TowerAbilityTypes.AreaDamage))
				{
					AreaDamage area = towerAttributes.GetAbility(TowerAbilityTypes.AreaDamage) as AreaDamage;
					e3.StartSize = area.radiusArea * 2.0f;
				}
				else
				{
					e3.StartSize = 1.0f;
				}

				e3.transform.position = transform.position;

				break;

			case ProjectileTypes.Explosion4:
				Effect e4 = PoolManager.Spawn(EffectTypes.Explosion4);

				if (towerAttributes.HasAbility(TowerAbilityTypes.AreaDamage))
				{
					AreaDamage area = towerAttributes.GetAbility(TowerAbilityTypes.AreaDamage) as AreaDamage;
					e4.StartSize = area.radiusArea * 2.0f;
				}
				else
				{
					e4.StartSize = 1.0f;
				}

				e4.transform.position = transform.position;

				break;

			case ProjectileTypes.IceMissile2:
				Effect ice2 = PoolManager.Spawn(EffectTypes.IceMissile2Splash);
				ice2.transform.position = transform.position;
				break;


		}
	}

	private void OnShotEffect()
	{
		if (target == null)
		{
			return;
		}

		// Only cannon and artillery shots get a muzzle effect, placed at the launch point and
		// facing the target.
		switch (type)
		{
			case ProjectileTypes.CannonBall:
				Effect effect = PoolManager.Spawn(EffectTypes.CannonFire);
				effect.transform.position = startPosition;
				effect.transform.LookAt(target.rootBone.position);
				break;

			case ProjectileTypes.ArtilleryBall:
				Effect eff = PoolManager.Spawn(EffectTypes.ArtilleryFire);
				eff.transform.position = startPosition;
				eff.transform.LookAt(target.rootBone.position);
				break;
		}

	}

	private void InflictedDamage()
	{
		// A target already dead or cleared by mobDied takes no direct damage, but area damage
		// still applies.
		if (target != null && !target.IsDead)
		{
			DirectDamage();
		}

		if (towerAttributes.HasAbility(TowerAbilityTypes.AreaDamage))
		{
			AreaDamage();
		}

	}

	private void DirectDamage()
	{
		if (target != null)
		{
			target.ReceiveDamage(towerAttributes.damageValue, towerAttributes.damageType);
		}

		// Checked again because ReceiveDamage can kill the mob and, if mobDied fires, clear target
		// before armor is reduced.
		if (target != null)
		{
			target.ReduceArmor(towerAttributes.reduceArmorOnHit);
		}

		// Buffs are skipped inside InflictedEffects when the target is null or dead.
		InflictedEffects(target);
	}

	private void AreaDamage()
	{
		AreaDamage area = towerAttributes.GetAbility(TowerAbilityTypes.AreaDamage) as AreaDamage;
		// Area damage is dealt around the projectile even when the hit killed the target.
		if (area != null)
		{
			LinkedListNode<Mob> mobNode = GlobalManager.currentLevelController.mobList.Last;
			while (mobNode != null)
			{
				Mob mob = mobNode.Value;
				// Previous is taken before damage, so the backward walk survives a mob's node
				// being unlinked.
				mobNode = mobNode.Previous;

				// Skips the direct target, which was already hit, flyers unless the tower has
				// AntiAir, and mobs farther than the area radius in full 3D distance.
				if (
					mob == null || 
					mob == target ||
					(!towerAttributes.HasAbility(TowerAbilityTypes.AntiAir) && mob.IsFlying) ||
					(transform.position - mob.transform.position).sqrMagnitude > area.SqrRadiusArea 
				)
				{
					continue;
				}

				// Splash damage is scaled from the base: 40 damage with valueOfDamage 0.5 deals
				// 20.
				mob.ReceiveDamage(towerAttributes.damageValue * area.valueOfDamage, towerAttributes.damageType);
				InflictedEffects(mob);
			}
		}
	}

	private void InflictedEffects(Mob aMob)
	{
		if (aMob == null || aMob.IsDead)
		{
			return;
		}

		if (towerAttributes.HasAbility(TowerAbilityTypes.Slow))
		{
			Slow(aMob);
		}

		if (towerAttributes.HasAbility(TowerAbilityTypes.DamageOverTime))
		{
			Burning(aMob);
		}
	}

	private void Slow(Mob aMob)
	{
		SlowAbility slow = towerAttributes.GetAbility(TowerAbilityTypes.Slow) as SlowAbility;
		// A stronger slow replaces the current one through Free, a copy of value and duration,
		// then Apply; an equal slow only extends a shorter duration; a weaker slow is ignored.
		// Existing 0.3 with incoming 0.5 is replaced; existing 0.5 with incoming 0.3 stays.
		if (aMob.HasBuff(BuffTypes.Slow))
		{
			SlowBuff mobSlowBuff = aMob.GetBuff(BuffTypes.Slow) as SlowBuff;
			if (mobSlowBuff.slowValue < slow.slowValue)
			{
				mobSlowBuff.Free();
				mobSlowBuff.slowValue = slow.slowValue;
				mobSlowBuff.slowDuration = slow.slowDuration;
				mobSlowBuff.Apply();
			}
			else if (mobSlowBuff.slowValue == slow.slowValue)
			{
				if (mobSlowBuff.slowDuration < slow.slowDuration)
				{
					mobSlowBuff.slowDuration = slow.slowDuration;
				}
			}
		}
		else
		{
			SlowBuff newSlowBuff = new SlowBuff(slow);
			newSlowBuff.Attach(aMob);
		}
	}

	private void Burning(Mob aMob)
	{
		DamageOverTime burning = towerAttributes.GetAbility(TowerAbilityTypes.DamageOverTime) as DamageOverTime;
		if (aMob.HasBuff(BuffTypes.Burning))
		{
			BurningBuff mobBurningBuff = aMob.GetBuff(BuffTypes.Burning) as BurningBuff;
			// Same rule for burning, keyed on damage: higher damage replaces the buff, equal
			// damage raises interval and duration each to the larger, and lower damage changes
			// nothing.
			if (mobBurningBuff.damageValue < burning.burnDamageValue)
			{
				mobBurningBuff.Free();
				mobBurningBuff.damageValue = burning.burnDamageValue;
				mobBurningBuff.interval = burning.burnInterval;
				mobBurningBuff.duration = burning.burnDuration;
				mobBurningBuff.Apply();
			}
			else if (mobBurningBuff.damageValue == burning.burnDamageValue)
			{
				if (mobBurningBuff.interval < burning.burnInterval)
				{
					mobBurningBuff.interval = burning.burnInterval;
				}

				if (mobBurningBuff.duration < burning.burnDuration)
				{
					mobBurningBuff.duration = burning.burnDuration;
				}
			}
		}
		else
		{
			BurningBuff newBurningBuff = new BurningBuff(burning);
			newBurningBuff.Attach(aMob);
		}
	}

	private void FixedUpdate()
	{
		if (initialized)
		{
			CalculateTrajectory();

			if (timeSinceShot < timeToHit)
			{
				// Each step positions first and then advances time; once the time reaches
				// timeToHit, the next step places the projectile at progress 1 and then hits.
				timeSinceShot += Time.deltaTime;
			}
			else
			{
				Hit();
			}
		}
	}
}
