using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu's map: one button for each level of every region, placed at the level's map position
/// and enabled once the profile has reached the level. A level button opens UILevelPanel.
/// </summary>
public class UIMapPanel : UIBasePanel
{
	#region Unity Editor Fields

	public GameObject levelsRoot;
	public GameObject levelButtonPrefab;

	#endregion

	private readonly Dictionary<UIButton, LevelInfo> levelButtons = new Dictionary<UIButton, LevelInfo>();

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIMapPanel; }
	}

	/// <summary>
	/// Rebuilds the level buttons from RegionManager; they are named "Level" + the level's number
	/// counted over all regions.
	/// </summary>
	public void GenerateMaps()
	{
		foreach (UIButton button in levelButtons.Keys)
		{
			Destroy(button.gameObject);
		}
		levelButtons.Clear();
		foreach (RegionTypes region in RegionManager.GetRegions())
		{
			foreach (int package in RegionManager.GetPackages(region))
			{
				foreach (LevelInfo levelInfo in RegionManager.GetLevels(region, package))
				{
					AddLevelButton(levelInfo);
				}
			}
		}
		Refresh();
	}

	public override void Show()
	{
		base.Show();
		Refresh();
	}

	public override void Refresh()
	{
		Profile profile = ProfileManager.CurrentProfile;
		foreach (KeyValuePair<UIButton, LevelInfo> pair in levelButtons)
		{
			pair.Key.isEnabled = profile != null && profile.HasAccessToLevel(pair.Value);
		}
	}

	#region Call Backs

	public void OnTowerUpgrades()
	{
		UIManager.ShowInstead(UIPanelType.UIUpgradeTowerPanel, this);
	}

	public void OnSkillUpgrades()
	{
		UIManager.ShowInstead(UIPanelType.UIUpgradeSkillPanel, this);
	}

	public void OnHelp()
	{
		UIManager.ShowInstead(UIPanelType.UIHelpTowerPanel, this);
	}

	public void OnOptions()
	{
		UIManager.ShowInstead(UIPanelType.UIOptionsPanel, this);
	}

	#endregion

	protected override void Awake()
	{
		base.Awake();
		GenerateMaps();
	}

	private void AddLevelButton(LevelInfo aLevelInfo)
	{
		GameObject buttonObject = NGUITools.AddChild(levelsRoot, levelButtonPrefab);
		buttonObject.name = "Level" + aLevelInfo.RealLevelNumber;
		buttonObject.transform.localPosition = new Vector3(aLevelInfo.MapPosition.x, aLevelInfo.MapPosition.y, 0.0f);
		UILabel label = buttonObject.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = aLevelInfo.RealLevelNumber.ToString();
		}
		UIButton button = buttonObject.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, () => UILevelPanel.ShowLevel(aLevelInfo, this));
		levelButtons.Add(button, aLevelInfo);
	}
}
