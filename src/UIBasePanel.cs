using System.Collections;
using UnityEngine;

/// <summary>
/// A panel that UIManager keeps by its type: registered on creation, unregistered on destroy, and
/// put in order (first = bottom, last = top) by the Show* methods, which then renumber the depths.
/// </summary>
public abstract class UIBasePanel : UIPanelObject
{
	/// <summary>
	/// The panel this one was shown instead of or above, shown again by ShowPrevious.
	/// </summary>
	protected UIPanelObject previousPanel;

	private bool isHiddenByEvent;

	public abstract UIPanelType PanelType { get; }

	public virtual void OnEscape()
	{
	}

	public void ShowAbove(UIPanelObject aTargetPanel)
	{
		previousPanel = aTargetPanel;
		UIManager.PutPanelInOrderAfter(this, aTargetPanel);
		UIManager.UpdatePanelsOrder();
		Show();
	}

	public void ShowBelow(UIPanelObject aTargetPanel)
	{
		UIManager.PutPanelInOrderBefore(this, aTargetPanel);
		UIManager.UpdatePanelsOrder();
		Show();
	}

	public void ShowAboveAll()
	{
		UIManager.PutPanelInOrderLast(this);
		UIManager.UpdatePanelsOrder();
		Show();
	}

	public void ShowBelowAll()
	{
		UIManager.PutPanelInOrderFirst(this);
		UIManager.UpdatePanelsOrder();
		Show();
	}

	/// <summary>
	/// Takes the target's place: shown just above it while the target hides, after aFrameDelay frames.
	/// </summary>
	public void ShowInstead(UIPanelObject aTargetPanel, int aFrameDelay = 0)
	{
		ShowInstead(aTargetPanel, aTargetPanel, aFrameDelay);
	}

	/// <summary>
	/// Hides the target and shows this panel just above aBottomPanel.
	/// </summary>
	public void ShowInstead(UIPanelObject aTargetPanel, UIPanelObject aBottomPanel, int aFrameDelay = 0)
	{
		// A hidden panel runs no coroutines, so the delay is counted on the manager.
		if (aFrameDelay > 0 && UIManager.HasInstance)
		{
			UIManager.Instance.StartCoroutine(ShowInsteadLater(aTargetPanel, aBottomPanel, aFrameDelay));
			return;
		}
		if (aTargetPanel != null && aTargetPanel != this)
		{
			aTargetPanel.Hide();
		}
		ShowAbove(aBottomPanel);
		previousPanel = aTargetPanel;
	}

	public void ShowPrevious()
	{
		if (previousPanel != null && previousPanel != this && !previousPanel.IsShown)
		{
			previousPanel.Show();
		}
		previousPanel = null;
	}

	/// <summary>
	/// Hides the panel while another screen (tutorial, score) is up; showPanel brings back only a panel
	/// that hidePanel hid.
	/// </summary>
	public void hidePanel()
	{
		if (IsShown)
		{
			isHiddenByEvent = true;
			Hide();
		}
	}

	public void showPanel()
	{
		if (isHiddenByEvent)
		{
			isHiddenByEvent = false;
			Show();
		}
	}

	private IEnumerator ShowInsteadLater(UIPanelObject aTargetPanel, UIPanelObject aBottomPanel, int aFrameDelay)
	{
		for (int i = 0; i < aFrameDelay; i++)
		{
			yield return null;
		}
		if (this != null)
		{
			ShowInstead(aTargetPanel, aBottomPanel);
		}
	}

	protected virtual void Awake()
	{
		UIManager.AddPanel(this);
		UIManager.UpdatePanelsOrder();
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDestroy()
	{
		// A duplicate that AddPanel refused must not unregister the panel that holds its type.
		if (UIManager.HasPanel(PanelType) && UIManager.GetPanel(PanelType) == this)
		{
			UIManager.RemovePanel(this);
		}
		else
		{
			UIManager.RemoveFromOrder(this);
		}
	}
}
