/*
 * Shows the tower help: one grid for each branch, of which only the current tab's grid is active,
 * and the attributes of a clicked tower. The tab is the only state; each tab handler sets it and
 * calls Refresh. All three grids share OnSelectTower, and a tower reaches it only when its button
 * forwards the click, which it does for unlocked towers.
 */
using UnityEngine;

/// <summary>
/// The tower help: a tab for each branch of towers (arrow, cannon, mage) and the attributes of the
/// chosen tower.
/// </summary>
public class UIHelpTowerPanel : UISwitchablePanel
{
	public UIButton buttonArrow;
	public UIButton buttonCannon;
	public UIButton buttonMage;
	public UIHelpTowerGrid arrowTowers;
	public UIHelpTowerGrid cannonTowers;
	public UIHelpTowerGrid mageTowers;
	public UIAttributeBox attributeBox;

	private TowerUpgradeTypes tab = TowerUpgradeTypes.ArrowTower;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIHelpTowerPanel; }
	}

	/// <summary>
	/// The switch button leads from the tower help to the mob help.
	/// </summary>
	protected override UIPanelType SwitchPanelType
	{
		get { return UIPanelType.UIHelpMobPanel; }
	}

	public override void Refresh()
	{
		// All three grids are refilled, so lock marks stay current even in the hidden tabs.
		arrowTowers.Fill();
		cannonTowers.Fill();
		mageTowers.Fill();
		// Exactly one grid is active for each of the three tab values.
		arrowTowers.gameObject.SetActive(tab == TowerUpgradeTypes.ArrowTower);
		cannonTowers.gameObject.SetActive(tab == TowerUpgradeTypes.CannonTower);
		mageTowers.gameObject.SetActive(tab == TowerUpgradeTypes.MageTower);
		// A tab change clears the tower chosen before it.
		attributeBox.ClearContent();
		attributeBox.Title = string.Empty;
	}

	protected override void Awake()
	{
		base.Awake();
		buttonBack.SetOnClick(OnBack, EventListener.Types.HelpTowerBackButton);
		buttonSwitch.SetOnClick(OnSwitch, EventListener.Types.HelpTowerSwitchButton);
		buttonArrow.SetOnClick(OnArrow, EventListener.Types.HelpTowerArrowButton);
		buttonCannon.SetOnClick(OnCannon, EventListener.Types.HelpTowerCannonButton);
		buttonMage.SetOnClick(OnMage, EventListener.Types.HelpTowerMageButton);
		arrowTowers.onSelect += OnSelectTower;
		cannonTowers.onSelect += OnSelectTower;
		mageTowers.onSelect += OnSelectTower;
	}

	private void ShowTab(TowerUpgradeTypes aTab)
	{
		tab = aTab;
		Refresh();
	}

	private void OnArrow()
	{
		ShowTab(TowerUpgradeTypes.ArrowTower);
	}

	private void OnCannon()
	{
		ShowTab(TowerUpgradeTypes.CannonTower);
	}

	private void OnMage()
	{
		ShowTab(TowerUpgradeTypes.MageTower);
	}

	private void OnSelectTower(UIHelpTowerButton aButton)
	{
		TowerAttributes attributes = TowerManager.GetTowerAttributes(aButton.TowerType);
		attributeBox.ClearContent();
		// The title is set before the null check, so a tower without attributes still shows its
		// name.
		attributeBox.Title = LanguageManager.GetText("TowerTypes", aButton.TowerType.ToString());
		if (attributes == null)
		{
			return;
		}
		attributeBox.AddAttribute(LanguageManager.GetText("TowerAttributes", "GoldCost"), attributes.goldCost.ToString());
		attributeBox.AddAttribute(LanguageManager.GetText("TowerAttributes", "DamageValue"), attributes.damageValue.ToString());
		attributeBox.AddAttribute(LanguageManager.GetText("TowerAttributes", "RateOfFire"), attributes.rateOfFire.ToString());
		attributeBox.AddAttribute(LanguageManager.GetText("TowerAttributes", "AttackRange"), attributes.attackRange.ToString());
		attributeBox.AddAttribute(LanguageManager.GetText("TowerAttributes", "DamageType"), LanguageManager.GetText("DamageTypes", attributes.damageType.ToString()));
		// Abilities become name-only rows with an empty value.
		foreach (TowerAbilityTypes ability in attributes.GetAbilityTypes())
		{
			attributeBox.AddAttribute(LanguageManager.GetText("TowerAbilities", ability.ToString()), string.Empty);
		}
	}
}
