using UnityEngine;

/// <summary>
/// A message with two choices, shown above the panel that asks.
/// </summary>
public class UIMessageBoxPanel : UIBaseDialog
{
	public UILabel labelDescription;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIMessageBoxPanel; }
	}

	public static void ShowWithBothButtons(string aMessage, UIPanelObject aTargetPanel, EventDelegate.Callback onOk, EventDelegate.Callback onCancel)
	{
		UIMessageBoxPanel panel = UIManager.GetPanel<UIMessageBoxPanel>();
		// Without the panel the flow goes on as if the second choice had been taken.
		if (panel == null)
		{
			if (onCancel != null)
			{
				onCancel();
			}
			return;
		}
		panel.labelDescription.text = aMessage;
		panel.Attach(onOk, onCancel);
		panel.ShowAbove(aTargetPanel);
	}
}
