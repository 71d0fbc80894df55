/*
 * Supplies the generic upgrade list with one tower branch's data, keyed by towerUpgradeType. Packs
 * and their upgrades are read from UpgradeManager.Upgrades, while what is owned, what may be
 * bought and the unlocking itself are asked of the current profile. Generate makes one
 * UIUpgradeButton per entry of PackLevels, and the buttons and UIUpgradeInfo query the remaining
 * methods with a pack level and a 1-based upgrade level.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The upgrade packs of one branch of towers.
/// </summary>
public class UITowerUpgradeList : UIUpgradeList
{
	public TowerUpgradeTypes towerUpgradeType;

	public override string Title
	{
		get { return LanguageManager.GetText("TowerUpgradeTypes", towerUpgradeType.ToString()); }
	}

	public override UpgradeEvent.ActionTypes UpgradeType
	{
		get { return UpgradeEvent.ActionTypes.TowerUpgrade; }
	}

	public override EventListener.Types ButtonType
	{
		get { return EventListener.Types.UpgradeTowerUpgradeButton; }
	}

	protected override IEnumerable<int> PackLevels
	{
		get { return UpgradeManager.Upgrades.GetTowerUpgradePackLevels(towerUpgradeType); }
	}

	public override int GetUpgradeCount(int aPackLevel)
	{
		TowerUpgradesPack pack = UpgradeManager.Upgrades.GetTowerUpgradesPack(towerUpgradeType, aPackLevel);
		// A null pack gives 0, so a button made for it has nothing to buy: NextLevel is 0, the
		// lock mark stays off and Buy returns false.
		return pack != null ? pack.upgrades.Count : 0;
	}

	public override int GetCost(int aPackLevel, int aLevel)
	{
		return GetUpgrade(aPackLevel, aLevel).cost;
	}

	public override bool HasUpgrade(int aPackLevel, int aLevel)
	{
		return ProfileManager.CurrentProfile.HasTowerUpgrade(towerUpgradeType, aPackLevel, aLevel);
	}

	public override bool CanUpgrade(int aPackLevel, int aLevel)
	{
		return ProfileManager.CurrentProfile.CanUpgradeTower(towerUpgradeType, aPackLevel, aLevel);
	}

	public override void Unlock(int aPackLevel, int aLevel)
	{
		ProfileManager.CurrentProfile.UnlockTowerUpgrade(towerUpgradeType, aPackLevel, aLevel);
	}

	public override string GetDescription(int aPackLevel, int aLevel)
	{
		StringBuilder builder = new StringBuilder();
		// Lines are concatenated in the attributes' order, one per attribute, each ending in a
		// newline from Describe.
		foreach (TowerUpgradeAttribute attribute in GetUpgrade(aPackLevel, aLevel).attributes)
		{
			builder.Append(Describe(LanguageManager.GetText("TowerUpgradeAttributeTypes", attribute.type.ToString()), attribute));
		}
		return builder.ToString();
	}

	/// <summary>
	/// The pack is dereferenced without a null test, so callers must only pass levels that
	/// GetUpgradeCount reports as non-zero.
	/// </summary>
	private TowerUpgrade GetUpgrade(int aPackLevel, int aLevel)
	{
		return UpgradeManager.Upgrades.GetTowerUpgradesPack(towerUpgradeType, aPackLevel).GetTowerUpgrade(aLevel);
	}
}
