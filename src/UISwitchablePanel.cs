using UnityEngine;

/// <summary>
/// A screen opened over another (the pause or score screen, or the map) that goes back to it, or
/// switches to its companion screen, which then goes back to the same one.
/// </summary>
public abstract class UISwitchablePanel : UIBasePanel
{
	public UIButton buttonBack;
	public UIButton buttonSwitch;

	protected abstract UIPanelType SwitchPanelType { get; }

	public override void OnEscape()
	{
		OnBack();
	}

	protected void OnBack()
	{
		Hide();
		ShowPrevious();
	}

	protected void OnSwitch()
	{
		UISwitchablePanel panel = UIManager.GetPanel(SwitchPanelType) as UISwitchablePanel;
		if (panel != null)
		{
			UIPanelObject backPanel = previousPanel;
			panel.ShowInstead(this);
			panel.previousPanel = backPanel;
		}
	}

	/// <summary>
	/// The content is rebuilt each time the screen opens, from the profile as it is then.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		Refresh();
	}
}
