/*
 * Fills in UIUpgradePanel's hooks for tower upgrades. It names its own panel type, the skill panel
 * to switch to, the popup window and its four button event types. It hands its lists to the base
 * class and resets the profile's tower upgrades when the base class asks.
 */
using UnityEngine;

/// <summary>
/// The tower branches' upgrade screen.
/// </summary>
public class UIUpgradeTowerPanel : UIUpgradePanel
{
	public UITowerUpgradeList[] lists;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIUpgradeTowerPanel; }
	}

	protected override UIPanelType SwitchPanelType
	{
		get { return UIPanelType.UIUpgradeSkillPanel; }
	}

	protected override UIUpgradeList[] Lists
	{
		get { return lists; }
	}

	protected override PopupWindowEvent.WindowTypes WindowType
	{
		get { return PopupWindowEvent.WindowTypes.TowerUpgradeWindow; }
	}

	protected override EventListener.Types[] ButtonTypes
	{
		get
		{
			return new EventListener.Types[] { EventListener.Types.UpgradeTowerBackButton, EventListener.Types.UpgradeTowerSwitchButton,
				EventListener.Types.UpgradeTowerResetButton, EventListener.Types.UpgradeTowerBuyButton };
		}
	}

	/// <summary>
	/// Searches the lists in order by towerUpgradeType and returns the first match, or null when no
	/// list has that type.
	/// </summary>
	public UITowerUpgradeList GetList(TowerUpgradeTypes aTowerUpgradeType)
	{
		foreach (UITowerUpgradeList list in lists)
		{
			if (list.towerUpgradeType == aTowerUpgradeType)
			{
				return list;
			}
		}
		return null;
	}

	protected override void ResetUpgrades(Profile aProfile)
	{
		aProfile.ResetTowerUpgrades();
	}
}
