/*
 * Freezes a mob: Apply sets Mob.IsFrozen, which Mob.Move turns into zero speed, and attaches a
 * pooled ice effect; Update counts duration down, then detaches the buff; Free clears the flag and
 * sends the effect back.
 */
using UnityEngine;

/// <summary>
/// Holds the mob still, in a block of ice, for duration seconds.
/// </summary>
public class FreezingBuff : Buff
{
	public override BuffTypes Type { get { return BuffTypes.Freezing; } }

	public float duration;	// Seconds left

	private Effect freezingEffect;


	public FreezingBuff( float aDuration )
	{
		duration = aDuration;
	}


	public override void Apply()
	{
		mob.IsFrozen = true;
		// Keeps a repeated Apply from spawning a second effect.
		if( freezingEffect == null )
		{
			freezingEffect = PoolManager.Spawn( EffectTypes.Freezing );
			if( freezingEffect != null )
				freezingEffect.Attach( mob.transform );
		}
	}


	public override void Free()
	{
		mob.IsFrozen = false;
		if( freezingEffect != null )
		{
			freezingEffect.Stop();
			freezingEffect = null;
		}
	}


	public override void Update()
	{
		// The detach comes on the update after the time runs out, not on the one that crosses
		// zero.
		if( duration <= 0f )
		{
			Detach( mob );
			return;
		}

		duration -= Time.deltaTime;
	}
}
