/// <summary>
/// Panel identifiers with Default first at 0, so an unset field reads as Default; the remaining
/// members number 1 through 37 in declaration order, ending at UICrossPromotionPanel.
/// </summary>
public enum UIPanelType
{
	Default,
	UIFadingPanel,
	UIPreloaderPanel,
	UISlotsPanel,
	UIMessageBoxPanel,
	UIMapPanel,
	UILevelPanel,
	UIOptionsPanel,
	UIPausePanel,
	UIWinPanel,
	UILosePanel,
	UIHelpTowerPanel,
	UIHelpMobPanel,
	UIUpgradeTowerPanel,
	UIUpgradeSkillPanel,
	UILoadingPanel,
	UIHudPanel,
	UIInfoPanel,
	UIBuildingPanel,
	UITooltipPanel,
	UITutorialPanel,
	UISkillsPanel,
	UIBuyGemsPanel,
	UIBuyLifePanel,
	UIUpdatePanel,
	UIWaitingPanel,
	UIInboxMessagesPanel,
	UIFbErrorPanel,
	UIConnectingPanel,
	UISuccessfullyConnectedPanel,
	UIFailedToConnectPanel,
	UIRequestSuccessfullPanel,
	UIGemsShopPanel,
	UIRateAppPanel,
	UIEveryplayPanel,
	UIOurAppsPanel,
	UIAdPanel,
	UICrossPromotionPanel
}

