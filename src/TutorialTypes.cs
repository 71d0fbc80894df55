/// <summary>
/// Enumerations naming tutorial actions, the event categories that trigger them, in-game and UI
/// helpers, tutorial panels and UI elements. Members take implicit values from 0 in declaration
/// order, so inserting one renumbers all later members.
/// </summary>
public enum GameActionTypes
{
	BlockScreen,
	BlockAction,
	MultiAction,
	ShowDialog,
	ShowHint,
	ShowGameHelper,
	ShowUIHelper,
	ShowUIElement,
	/// <summary>
	/// Wave is 8 here but 4 in GameEventTypes, so the two enums are not interchangeable by integer.
	/// </summary>
	Wave,
	BlockConstruction,
	Accrual,
	DisableUIElement
}

public enum GameEventTypes
{
	GameState,
	Tower,
	PopupWindow,
	GUIElement,
	Wave,
	Player,
	Skill,
	Upgrade
}

public enum GameHelperTypes
{
	TowerRange,
	TowerMarker,
	TowerPointer,
	SkillRange,
	SwapTarget
}

public enum TutorialPanelTypes
{
	UITutorialDialog,
	UITutorialHint
}

public enum UIHelperTypes
{
	UITutorialPointer
}

public enum UIElementTypes
{
	/// <summary>
	/// BuildButton is 0 and the default; the list ends with PauseScreenUpgradeButton at 42.
	/// </summary>
	BuildButton,
	SellButton,
	SealButton,
	WaveButton,
	SkillButton,
	WinScreenContinueButton,
	SpeedUpButton,
	SlowDownButton,
	SkillUpgradesButton,
	UpgradeButton,
	PauseButton,
	PauseScreenInfoButton,
	TowerUpgradesButton,
	WinScreenRestartButton,
	WinScreenUpgradesButton,
	WinScreenQuitButton,
	BuyGoldButton,
	BuyGemsButton,
	UpgradeSkillBackButton,
	UpgradeSkillSwitchButton,
	UpgradeSkillResetButton,
	UpgradeSkillBuyButton,
	UpgradeSkillUpgradeButton,
	UpgradeTowerBackButton,
	UpgradeTowerSwitchButton,
	UpgradeTowerResetButton,
	UpgradeTowerBuyButton,
	UpgradeTowerUpgradeButton,
	HelpMobBackButton,
	HelpMobSwitchButton,
	HelpMobRegionButton,
	HelpMobInfoButton,
	HelpMobLeftPageButton,
	HelpMobRightPageButton,
	HelpTowerBackButton,
	HelpTowerSwitchButton,
	HelpTowerTabButton,
	HelpTowerInfoButton,
	PauseScreenCloseButton,
	PauseScreenRestartButton,
	PauseScreenQuitButton,
	BuyHealthButton,
	PauseScreenUpgradeButton
}
