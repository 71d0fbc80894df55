using UnityEngine;

/// <summary>
/// A dialog with an OK and a cancel choice: each closes it and then runs the callback attached for
/// that choice. Escape counts as cancel.
/// </summary>
public abstract class UIBaseDialog : UIBasePanel
{
	private EventDelegate.Callback onOk;
	private EventDelegate.Callback onCancel;

	public void Attach(EventDelegate.Callback anOnOk, EventDelegate.Callback anOnCancel)
	{
		onOk = anOnOk;
		onCancel = anOnCancel;
	}

	public override void OnEscape()
	{
		OnCancel();
	}

	public virtual void OnOk()
	{
		Close(onOk);
	}

	public virtual void OnCancel()
	{
		Close(onCancel);
	}

	/// <summary>
	/// The dialog is hidden before the callback runs, so a callback may show it again.
	/// </summary>
	private void Close(EventDelegate.Callback aCallback)
	{
		onOk = null;
		onCancel = null;
		Hide();
		if (aCallback != null)
		{
			aCallback();
		}
	}
}
