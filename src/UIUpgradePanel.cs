using UnityEngine;

/// <summary>
/// An upgrade screen: lists of upgrade packs bought with the profile's experience points, the
/// chosen pack's next upgrade with its buy button, and a reset that refunds every upgrade.
/// </summary>
public abstract class UIUpgradePanel : UISwitchablePanel
{
	public UIButton buttonReset;
	public UIUpgradeInfo upgradeInfo;
	public UILabel labelExperience;

	private UIUpgradeButton selectedButton;

	protected abstract UIUpgradeList[] Lists { get; }

	protected abstract PopupWindowEvent.WindowTypes WindowType { get; }

	/// <summary>
	/// The event types of the back, switch, reset and buy buttons, in that order.
	/// </summary>
	protected abstract EventListener.Types[] ButtonTypes { get; }

	protected abstract void ResetUpgrades(Profile aProfile);

	/// <summary>
	/// Rebuilds the lists from the upgrade data.
	/// </summary>
	public void GenerateLists()
	{
		selectedButton = null;
		foreach (UIUpgradeList list in Lists)
		{
			list.Generate();
		}
		Refresh();
	}

	public override void Refresh()
	{
		foreach (UIUpgradeList list in Lists)
		{
			list.Refresh();
		}
		upgradeInfo.Show(selectedButton);
		if (labelExperience != null && ProfileManager.CurrentProfile != null)
		{
			labelExperience.text = ProfileManager.CurrentProfile.ExperiencePoints.ToString();
		}
	}

	public override void Show()
	{
		bool wasShown = IsShown;
		base.Show();
		if (!wasShown)
		{
			GameEventManager.Notify(new PopupWindowEvent(WindowType, true));
		}
	}

	public override void Hide()
	{
		bool wasShown = IsShown;
		base.Hide();
		if (wasShown)
		{
			GameEventManager.Notify(new PopupWindowEvent(WindowType, false));
		}
	}

	protected override void Awake()
	{
		base.Awake();
		EventListener.Types[] types = ButtonTypes;
		buttonBack.SetOnClick(OnBack, types[0]);
		buttonSwitch.SetOnClick(OnSwitch, types[1]);
		buttonReset.SetOnClick(OnReset, types[2]);
		EventListener.Get(upgradeInfo.buttonUpgrade.cachedGameObject, types[3]).onClick += OnBuy;
		foreach (UIUpgradeList list in Lists)
		{
			list.onSelect += OnSelect;
		}
	}

	protected override void Start()
	{
		base.Start();
		GenerateLists();
	}

	private void OnSelect(UIUpgradeButton aButton)
	{
		selectedButton = aButton;
		Refresh();
	}

	private void OnBuy()
	{
		if (selectedButton != null && selectedButton.Buy())
		{
			Refresh();
		}
	}

	private void OnReset()
	{
		if (ProfileManager.CurrentProfile != null)
		{
			ResetUpgrades(ProfileManager.CurrentProfile);
			Refresh();
		}
	}
}
