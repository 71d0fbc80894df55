using UnityEngine;

// Class designed for buffs taken from aura: AddArmor, AddSpeed
public abstract class AuraBuff : Buff
{
	public float	value;		// Amount of the bonus/penalty
	public float	radius;		// Radius of the aura
	public Mob		buffSource;	// Mob that emits the aura
	
	public AuraBuff() { value = 0f; radius = 0f; buffSource = null; }
	public AuraBuff( float aValue, float aRadius, Mob aBuffSource ) { value = aValue; radius = aRadius; buffSource = aBuffSource; }
	public AuraBuff( AuraAbility anAuraAbility, Mob aBuffSource ) : this()
	{ 
		buffSource = aBuffSource;
		if( anAuraAbility != null )
		{
			value = anAuraAbility.value;
			radius = anAuraAbility.radius;
		}
	}
	
	
	public override void Update()
	{
		// Compares squared plane distances to avoid a square root, e.g. radius 3 detaches beyond a
		// squared distance of 9.
		if( buffSource == null || buffSource.IsDead || ( mob.GetSqrPlaneDistanceTo( buffSource.transform.position ) > radius * radius ) )
			Detach( mob );
	}
}
