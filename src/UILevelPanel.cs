using UnityEngine;

/// <summary>
/// Opens over the map for the level picked there: its number and the stars already won, and the
/// button that starts it.
/// </summary>
public class UILevelPanel : UIBasePanel
{
	public UILabel labelLevel;
	public GameObject[] stars = new GameObject[0];

	private LevelInfo levelInfo;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UILevelPanel; }
	}

	public static void ShowLevel(LevelInfo aLevelInfo, UIPanelObject aTargetPanel)
	{
		UILevelPanel panel = UIManager.GetPanel<UILevelPanel>();
		panel.levelInfo = aLevelInfo;
		panel.ShowAbove(aTargetPanel);
	}

	public override void Show()
	{
		base.Show();
		Refresh();
	}

	public override void Refresh()
	{
		if (levelInfo == null)
		{
			return;
		}
		if (labelLevel != null)
		{
			labelLevel.text = levelInfo.RealLevelNumber.ToString();
		}
		int gainedStars = ProfileManager.CurrentProfile != null ? ProfileManager.CurrentProfile.GetGainedExperience(levelInfo) : 0;
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(i < gainedStars);
		}
	}

	public override void OnEscape()
	{
		OnClose();
	}

	#region Call Backs

	public void OnPlay()
	{
		if (levelInfo != null)
		{
			Hide();
			GameManager.LoadLevel(levelInfo);
		}
	}

	public void OnClose()
	{
		Hide();
	}

	#endregion
}
