using System;
using UnityEngine;

/// <summary>
/// A dialog of the tooltip panel. It is no panel type of its own, so while shown it takes a place
/// in the manager's order itself, on top.
/// </summary>
public class UITooltipDialog : UIPanelObject
{
	public UIButton buttonClose;

	public event Action<UITooltipDialog> onHide;

	public void ShowAboveAll()
	{
		UIManager.PutPanelInOrderLast(this);
		UIManager.UpdatePanelsOrder();
		Show();
	}

	public override void Hide()
	{
		bool wasShown = IsShown;
		base.Hide();
		UIManager.RemoveFromOrder(this);
		if (wasShown && onHide != null)
		{
			onHide(this);
		}
	}

	protected virtual void Awake()
	{
		if (buttonClose != null)
		{
			EventDelegate.Add(buttonClose.onClick, Hide);
		}
	}

	protected virtual void OnDestroy()
	{
		UIManager.RemoveFromOrder(this);
	}

	private void OnEscape()
	{
		Hide();
	}
}
