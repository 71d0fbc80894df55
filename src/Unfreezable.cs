// Mob: unfreezable
public class Unfreezable : MobAbility
{
	/// <summary>
	/// Has no attributes; XML reads and writes use the empty base hooks.
	/// </summary>
	public override MobAbilityTypes Type					{ get { return MobAbilityTypes.Unfreezable; } }
}
