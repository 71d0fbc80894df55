/*
 * Binds the shared upgrade screen to skills: its lists are the skill lists set on the component,
 * its switch button opens the tower upgrade screen, and reset clears the profile's skill upgrades.
 */
using UnityEngine;

/// <summary>
/// The skills' upgrade screen.
/// </summary>
public class UIUpgradeSkillPanel : UIUpgradePanel
{
	public UISkillUpgradeList[] lists;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIUpgradeSkillPanel; }
	}

	protected override UIPanelType SwitchPanelType
	{
		get { return UIPanelType.UIUpgradeTowerPanel; }
	}

	protected override UIUpgradeList[] Lists
	{
		get { return lists; }
	}

	protected override PopupWindowEvent.WindowTypes WindowType
	{
		get { return PopupWindowEvent.WindowTypes.SkillUpgradeWindow; }
	}

	protected override EventListener.Types[] ButtonTypes
	{
		get
		{
			// The order must match UIUpgradePanel.Awake, which reads back, switch, reset and buy
			// from indexes 0 to 3.
			return new EventListener.Types[] { EventListener.Types.UpgradeSkillBackButton, EventListener.Types.UpgradeSkillSwitchButton,
				EventListener.Types.UpgradeSkillResetButton, EventListener.Types.UpgradeSkillBuyButton };
		}
	}

	public UISkillUpgradeList GetList(SkillTypes aSkillType)
	{
		foreach (UISkillUpgradeList list in lists)
		{
			if (list.skillType == aSkillType)
			{
				return list;
			}
		}
		// Null when no list has the skill.
		return null;
	}

	protected override void ResetUpgrades(Profile aProfile)
	{
		aProfile.ResetSkillUpgrades();
	}
}
