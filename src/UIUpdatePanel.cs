using UnityEngine;

/// <summary>
/// Asks at start up whether to download the content that is not cached yet, telling its size.
/// </summary>
public class UIUpdatePanel : UIBaseDialog
{
	public UILabel labelDescription;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIUpdatePanel; }
	}

	/// <summary>
	/// OK downloads, cancel skips. Without the panel the download goes ahead unasked.
	/// </summary>
	public static void Show(long aSizeKB, EventDelegate.Callback onUpdate, EventDelegate.Callback onSkip)
	{
		UIUpdatePanel panel = UIManager.GetPanel<UIUpdatePanel>();
		if (panel == null)
		{
			if (onUpdate != null)
			{
				onUpdate();
			}
			return;
		}
		panel.labelDescription.text = LanguageManager.GetTextFormatted("MainMenu", "UpdateSize", aSizeKB);
		panel.Attach(onUpdate, onSkip);
		panel.ShowAboveAll();
	}
}
