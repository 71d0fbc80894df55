/*
 * Supplies the generic upgrade list with one skill's data, keyed by skillType. Pack levels and
 * upgrades come from UpgradeManager.Upgrades, while ownership, eligibility and unlocking go to the
 * current profile. UIUpgradeList.Generate reads PackLevels to make one UIUpgradeButton per pack,
 * and each button then calls these methods back with its pack level and an upgrade level.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The upgrade packs of one skill.
/// </summary>
public class UISkillUpgradeList : UIUpgradeList
{
	public SkillTypes skillType;

	public override string Title
	{
		get { return LanguageManager.GetText("SkillTypes", skillType.ToString()); }
	}

	public override UpgradeEvent.ActionTypes UpgradeType
	{
		get { return UpgradeEvent.ActionTypes.SkillUpgrade; }
	}

	public override EventListener.Types ButtonType
	{
		get { return EventListener.Types.UpgradeSkillUpgradeButton; }
	}

	protected override IEnumerable<int> PackLevels
	{
		get { return UpgradeManager.Upgrades.GetSkillUpgradePackLevels(skillType); }
	}

	public override int GetUpgradeCount(int aPackLevel)
	{
		SkillUpgradesPack pack = UpgradeManager.Upgrades.GetSkillUpgradesPack(skillType, aPackLevel);
		// A missing pack counts as zero upgrades, so its button's NextLevel loop never runs and
		// returns 0, and the label reads "0/0".
		return pack != null ? pack.upgrades.Count : 0;
	}

	public override int GetCost(int aPackLevel, int aLevel)
	{
		return GetUpgrade(aPackLevel, aLevel).cost;
	}

	public override bool HasUpgrade(int aPackLevel, int aLevel)
	{
		return ProfileManager.CurrentProfile.HasSkillUpgrade(skillType, aPackLevel, aLevel);
	}

	public override bool CanUpgrade(int aPackLevel, int aLevel)
	{
		return ProfileManager.CurrentProfile.CanUpgradeSkill(skillType, aPackLevel, aLevel);
	}

	public override void Unlock(int aPackLevel, int aLevel)
	{
		ProfileManager.CurrentProfile.UnlockSkillUpgrade(skillType, aPackLevel, aLevel);
	}

	public override string GetDescription(int aPackLevel, int aLevel)
	{
		StringBuilder builder = new StringBuilder();
		// Each attribute adds one line from Describe; an Increase of 5 gives the localized name, "
		// +5" and a newline. No attributes give an empty string.
		foreach (SkillUpgradeAttribute attribute in GetUpgrade(aPackLevel, aLevel).attributes)
		{
			builder.Append(Describe(LanguageManager.GetText("SkillUpgradeAttributeTypes", attribute.type.ToString()), attribute));
		}
		return builder.ToString();
	}

	/// <summary>
	/// Unlike GetUpgradeCount, this does not test the pack for null, so GetCost and GetDescription
	/// need a pack that exists for aPackLevel.
	/// </summary>
	private SkillUpgrade GetUpgrade(int aPackLevel, int aLevel)
	{
		return UpgradeManager.Upgrades.GetSkillUpgradesPack(skillType, aPackLevel).GetSkillUpgrade(aLevel);
	}
}
