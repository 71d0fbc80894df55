using System.Collections.Generic;

/// <summary>
/// Conditions a mob at a waypoint must meet: one of the listed types and every listed ability.
/// An empty list matches any mob.
/// </summary>
[System.Serializable]
public abstract class MobSelector
{
	public List<MobTypes> mobTypeList = new List<MobTypes>();
	public List<MobAbilityTypes> abilityList = new List<MobAbilityTypes>();

	public bool CheckConditions(Mob aMob)
	{
		if (aMob == null || aMob.Attributes == null)
		{
			return false;
		}

		if (mobTypeList != null && mobTypeList.Count > 0 && !mobTypeList.Contains(aMob.type))
		{
			return false;
		}

		if (abilityList != null)
		{
			foreach (MobAbilityTypes abilityType in abilityList)
			{
				if (!aMob.Attributes.HasAbility(abilityType))
				{
					return false;
				}
			}
		}

		return true;
	}
}
