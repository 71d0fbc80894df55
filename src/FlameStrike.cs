/*
 * Timed area strike: activation drops a fireball from camera height above the origin toward the
 * skill's position over timeToHit seconds, then deals area damage, shows a splash and a ground
 * fire, and keeps dealing burn damage once a second. FixedUpdate steps the fireball, splash,
 * ground fire and burn in that order while the skill is active, and the end of the ground fire
 * removes the skill from the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlameStrike : BaseSkill
{
	public    AudioClip       detonateSound;
	public    float           detonateSoundVolume  =   1.0f;
	public    float           timeToHit            =   2.0f;
	
	private   Effect          fireball;						// everything that falling down toward ground
	private   Effect          flameSplash;					// fire that appeared then fireball come to ground
	private   Effect          flameGround;					// fire that cover ground
	
	private   Vector3         fireballStartPosition;
	
	/// <summary>
	/// Timers advanced by Time.deltaTime in FixedUpdate; Reset zeroes them so a pooled instance
	/// starts fresh.
	/// </summary>
	private   float           timeSinceActive           = 0.0f;
	private	  float			  timeSinceLastBurnHit	  = 0.0f;
	private	  float			  timeSinceStartBurnHitting	  = 0.0f;
	private	  bool			  hasBurnHitting		  = false;


	//--------------------------------------
	// PROPERTIES
	//--------------------------------------

	public override SkillTypes Type 
	{
		get { return SkillTypes.FlameStrike; }
	}
	
	public override bool IsActive 
	{
		get 
		{
			return base.IsActive; 
		}
		set 
		{
			base.IsActive = value;
			if (value) 
			{
				fireball			   = PoolManager.Spawn(EffectTypes.Fireball);
				// Starts at x and z zero, not above the target, at the camera's starting height.
				fireballStartPosition  = new Vector3(0.0f, TouchController.CameraStartPosition.y, 0.0f);
				fireball.transform.position = fireballStartPosition;
			}
		}
	}


	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------

	public override void Reset()
	{
		base.Reset();

		
		fireball                = null;
		flameSplash				= null;
		flameGround				= null;

		fireballStartPosition   = Vector3.zero;

		timeSinceActive			  = 0.0f;
		timeSinceLastBurnHit	  = 0.0f;
		timeSinceStartBurnHitting = 0.0f;
		hasBurnHitting			  = false;
	}


	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------

	private void FireballEffect()
	{
		if (fireball != null)
		{
			// Arrival: the fireball is dropped, and the splash, the first damage and the burn
			// phase all start on this step.
			if (timeSinceActive >= timeToHit)
            {
                fireball.Stop();
                fireball = null;

                FlameStrikeAttributes attrs = GetAttributes<FlameStrikeAttributes>();

                flameSplash = PoolManager.Spawn(EffectTypes.FlameSplash);
                flameSplash.StartSize			 = attrs.radius * 2.0f;
                flameSplash.transform.localScale = new Vector3(attrs.radius, attrs.radius, attrs.radius);
				flameSplash.transform.position   = transform.position;

                HitInArea(attrs.damage);

				hasBurnHitting = true;

				GameCamera.Shake(10);

				if (detonateSound != null)
				{
					AudioController.PlaySound(detonateSound, detonateSoundVolume);
				}
            }
			else
			{
				timeSinceActive			   += Time.deltaTime;
				// Linear fall: with timeToHit 2, after 1 second the fireball is halfway between
				// start and target.
				fireball.transform.position = Vector3.Lerp(fireballStartPosition, transform.position, timeSinceActive / timeToHit);
				fireball.transform.LookAt(transform.position);
			}
		}
	}

	private void FlameSplashEffect()
	{
		if (flameSplash != null)
		{
			// The flameGround null check means the ground fire spawns once per strike.
			if (flameGround == null && flameSplash.TimeLeft > flameSplash.Duration * 0.1f)
			{
				FlameStrikeAttributes attrs = GetAttributes<FlameStrikeAttributes>();

				flameGround                 = PoolManager.Spawn(EffectTypes.FlameGround);
				flameGround.StartSize			 = attrs.radius * 2.0f;
	            flameGround.transform.localScale = new Vector3(attrs.radius, attrs.radius, attrs.radius);
				flameGround.transform.position   = transform.position;
				flameGround.transform.Translate(0.0f, 0.05f, 0.0f);
			}

			if (!flameSplash.IsPlaying)
			{
				flameSplash = null;
			}
		}
	}

	private void FlameGroundEffect()
	{
		if (flameGround != null)
		{
			// Stopping once the burn window ends lets the effect finish, and its end is what
			// removes the skill.
			if (!hasBurnHitting)
			{
				flameGround.Stop();
			}

			if (!flameGround.IsPlaying)
			{
				flameGround = null;
				RemoveFromScene();
			}
		}
	}

	private void HitInArea(float aDamageValue)
	{
		LinkedListNode<Mob> mobNode = GlobalManager.currentLevelController.mobList.Last;
		FlameStrikeAttributes attrs = GetAttributes<FlameStrikeAttributes>();
		while (mobNode != null)
		{
			Mob mob = mobNode.Value;
			// Previous is read before damaging, so the walk goes on even if the damage unlinks
			// this mob's node.
			mobNode = mobNode.Previous;

			// Distance is measured in the ground plane against the squared radius.
			if (mob != null && mob.GetSqrPlaneDistanceTo(transform.position) <= attrs.SqrRadius)
			{
				mob.ReceiveDamage(aDamageValue);
			}
		}
	}
 
	private void BurnHitting()
	{
		if (hasBurnHitting)
		{
			FlameStrikeAttributes attrs = GetAttributes<FlameStrikeAttributes>();
			
			// The window runs half a second past additionalDamageDuration; with 3 seconds, ticks
			// come about 1, 2 and 3 seconds in and the burn stops at 3.5.
			if (timeSinceStartBurnHitting >= (attrs.additionalDamageDuration + 0.5f))
			{
				hasBurnHitting = false;
			}
			else
			{
				if (timeSinceLastBurnHit >= 1.0f)
				{
					HitInArea(attrs.additionalDamagePerSecond);
					timeSinceLastBurnHit = 0.0f;
				}
				
				timeSinceLastBurnHit      += Time.deltaTime;
				timeSinceStartBurnHitting += Time.deltaTime;
			}

		}
	}


	//--------------------------------------
	// UNITY METHODS
	//--------------------------------------

	void Awake()
    {
		// Clears all state before first use.
		Reset();
    }

	void FixedUpdate()
	{
		if (IsActive)
		{
			FireballEffect();
			FlameSplashEffect();
			FlameGroundEffect();
			BurnHitting();
		}
	}
}
