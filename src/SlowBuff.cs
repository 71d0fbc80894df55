/*
 * Copies the slow from a SlowAbility; Apply sets the mob's SlowValue, Free resets it to zero, and
 * Update counts the seconds down.
 */
using UnityEngine;

/// <summary>
/// Cuts the mob's speed by slowValue (0.4 leaves 60%) for slowDuration seconds.
/// </summary>
public class SlowBuff : Buff
{
	public override BuffTypes Type { get { return BuffTypes.Slow; } }

	public float slowValue;
	public float slowDuration;	// Seconds left


	public SlowBuff( SlowAbility aSlowAbility )
	{
		if( aSlowAbility != null )
		{
			slowValue = aSlowAbility.slowValue;
			slowDuration = aSlowAbility.slowDuration;
		}
	}


	public override void Apply()
	{
		mob.SlowValue = slowValue;
		XTDDebug.Log( string.Format( "{0} walks at {1:0}% speed for {2}s", mob.type, ( 1f - slowValue ) * 100f, slowDuration ) );
	}


	public override void Free()
	{
		mob.SlowValue = 0f;
	}


	public override void Update()
	{
		// Checked before subtracting, so detaching waits a frame after time runs out; a null
		// ability leaves zero, detaching on the first Update.
		if( slowDuration <= 0f )
		{
			Detach( mob );
			return;
		}

		slowDuration -= Time.deltaTime;
	}
}
