// Mob: flying passive
public class Flying : MobAbility
{
    /// <summary>
    /// Has no attributes. Only an empty attributes node is written, and reading ignores it.
    /// </summary>
    public override MobAbilityTypes Type			{ get { return MobAbilityTypes.Flying; } }
}
