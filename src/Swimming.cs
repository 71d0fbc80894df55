// Mob: swimming passive
public class Swimming : MobAbility
{
	/// <summary>
	/// Has no attributes. Only an empty attributes node is written.
	/// </summary>
	public override MobAbilityTypes Type					{ get { return MobAbilityTypes.Swimming; } }
}
