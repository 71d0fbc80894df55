using UnityEngine;

/// <summary>
/// The pause screen, opened by the HUD's pause button over a paused game: go on, restart the
/// level, go to the map, or look at the upgrades or the mob help.
/// </summary>
public class UIPausePanel : UIBasePanel
{
	public UIButton buttonClose;
	public UIButton buttonRestart;
	public UIButton buttonMap;
	public UIButton buttonUpgrade;
	public UIButton buttonInfo;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIPausePanel; }
	}

	public override void Show()
	{
		bool wasShown = IsShown;
		base.Show();
		if (!wasShown)
		{
			GameEventManager.Notify(new PopupWindowEvent(PopupWindowEvent.WindowTypes.PauseWindow, true));
		}
	}

	public override void Hide()
	{
		bool wasShown = IsShown;
		base.Hide();
		if (wasShown)
		{
			GameEventManager.Notify(new PopupWindowEvent(PopupWindowEvent.WindowTypes.PauseWindow, false));
		}
	}

	public override void OnEscape()
	{
		OnClose();
	}

	protected override void Awake()
	{
		base.Awake();
		buttonClose.SetOnClick(OnClose, EventListener.Types.PauseScreenCloseButton);
		buttonRestart.SetOnClick(OnRestart, EventListener.Types.PauseScreenRestart);
		buttonMap.SetOnClick(OnMap, EventListener.Types.PauseScreenQuit);
		buttonUpgrade.SetOnClick(OnUpgrade, EventListener.Types.PauseScreenUpgrade);
		buttonInfo.SetOnClick(OnInfo, EventListener.Types.PauseScreenInfo);
	}

	private void OnClose()
	{
		Hide();
		GameManager.PauseGame(false);
	}

	private void OnRestart()
	{
		GameManager.RestartLevel();
	}

	private void OnMap()
	{
		GameManager.LoadMainMenu(UIPanelType.UIMapPanel);
	}

	private void OnUpgrade()
	{
		UIManager.ShowInstead(UIPanelType.UIUpgradeTowerPanel, this);
	}

	private void OnInfo()
	{
		UIManager.ShowInstead(UIPanelType.UIHelpMobPanel, this);
	}
}
