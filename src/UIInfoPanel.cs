using UnityEngine;

/// <summary>
/// Lies under the level's HUD and tells which level is being played.
/// </summary>
public class UIInfoPanel : UIBasePanel
{
	public UILabel labelLevel;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIInfoPanel; }
	}

	public override void Show()
	{
		base.Show();
		Refresh();
	}

	public override void Refresh()
	{
		LevelInfo levelInfo = GameManager.LastLoadedLevelInfo;
		if (labelLevel != null && levelInfo != null)
		{
			labelLevel.text = levelInfo.RealLevelNumber.ToString();
		}
	}
}
