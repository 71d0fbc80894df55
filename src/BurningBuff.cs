/*
 * Deals periodic damage to the attached mob while a burning effect plays, sized by its health-bar
 * height clamped to 0.5–10; Update counts time up toward each tick and down toward expiry, then
 * detaches itself.
 */
using UnityEngine;


// Burning damage buff. Similar to HealthOverTime debuff but with burn effect
public class BurningBuff : Buff
{
	public override BuffTypes Type 		{ get { return BuffTypes.Burning; } }
	
	public float damageValue;	// Amount of damage per interval
	public float interval;		// Damage application interval
	public float duration;

	private const float BURN_DURATION_EPSILON = 0.1f;
	private float burnTime;
	private Effect burningEffect;


	public BurningBuff ( float aDamageValue, float anInterval, float aDuration )
	{
		damageValue = aDamageValue;
		interval = anInterval;
		duration = aDuration;
		burnTime = 0;
	}
	
	
	public BurningBuff( DamageOverTime aDamageOverTime )
	{
		if( aDamageOverTime != null )
		{
			damageValue = aDamageOverTime.burnDamageValue;
			interval = aDamageOverTime.burnInterval;
			duration = aDamageOverTime.burnDuration;
		}
		else
		{
			damageValue = 0;
			// Without a source, infinite interval and duration mean no damage is dealt and the
			// buff never expires on its own.
			interval = float.PositiveInfinity;
			duration = float.PositiveInfinity;
		}
		
		burnTime = 0;
	}


	public override void Apply() 
	{
		burnTime = 0;
		burningEffect = PoolManager.Spawn( EffectTypes.Burning );
		burningEffect.Attach( mob.rootBone );
		burningEffect.StartSize = Mathf.Clamp( mob.healthBarOffset.y, 0.5f, 10f );
	}

	
	public override void Free() 
	{
		// Remove visual effect
		if( burningEffect != null )
		{
			burningEffect.Stop();
			burningEffect = null;
		}
	}


	public override void Update()
	{
		// With duration 3, interval 1 and 0.5 s frames, damage lands on Updates 3, 5 and 7, and
		// the buff detaches on Update 8, when duration is -0.5.
		if( duration <= -BURN_DURATION_EPSILON )
		{
			Detach( mob );
			return;
		}
		
		if( burnTime >= interval )
		{
			burnTime = 0f;
            mob.ReceiveDamage(damageValue);
		}
		burnTime += Time.deltaTime;
		duration -= Time.deltaTime;
	}
}
