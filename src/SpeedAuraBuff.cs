/// <summary>
/// Sets the mob's SpeedBonus to the inherited value on Apply and back to zero on Free, skipping a
/// null mob.
/// </summary>
public class SpeedAuraBuff : AuraBuff
{
	public override BuffTypes Type					{ get { return BuffTypes.SpeedAura; } }

	public SpeedAuraBuff( AuraAbility anAuraAbility, Mob aBuffSource ) : base( anAuraAbility, aBuffSource ) { }

	public override void Apply()
	{
		if( mob != null )
			mob.SpeedBonus = value;
	}

	public override void Free()
	{
		if( mob != null )
			mob.SpeedBonus = 0f;
	}
}
