// The start's view of the screens: what the top one holds, printed whenever it changes (on the
// upgrade and help screens the experience, the packs bought and locked, the chosen upgrade, the
// listed towers and mobs, the attribute box; the level panel's number and stars, the rate
// prompt's texts, the map's cross-promotion banner).
using System;
using System.Linq;
using UnityEngine;

public static partial class Program
{
	static string shownScreens = "";

	static void LogScreens(UIBasePanel aTopPanel)
	{
		string screens = aTopPanel != null ? DescribeScreen(aTopPanel) ?? "" : "";
		if (screens != shownScreens)
		{
			shownScreens = screens;
			if (screens.Length > 0)
			{
				Console.WriteLine(screens);
			}
		}
	}

	static string DescribeScreen(UIBasePanel aPanel)
	{
		var upgrades = aPanel as UIUpgradePanel;
		if (upgrades != null)
		{
			UIUpgradeInfo info = upgrades.upgradeInfo;
			return aPanel.PanelType + ": experience " + upgrades.labelExperience.text + "; "
				+ string.Join("; ", aPanel.GetComponentsInChildren<UIUpgradeList>().Select(l => l.name + " "
					+ string.Join(" ", l.grid.GetComponentsInChildren<UIUpgradeButton>().Select(b => b.labelLevel.text + (b.lockMark.activeSelf ? " locked" : "")))))
				+ (info.labelTitle.text.Length > 0 ? "; chosen " + info.labelTitle.text + ": " + info.labelDescription.text.Trim().Replace("\n", ", ") + " for " + info.labelCost.text : "");
		}
		if (aPanel is UIHelpTowerPanel)
		{
			return aPanel.PanelType + ": " + string.Join(", ", aPanel.GetComponentsInChildren<UIHelpTowerButton>()
				.Select(b => b.TowerType + (b.lockMark.activeSelf ? " locked" : ""))) + DescribeBox(aPanel);
		}
		var mobs = aPanel as UIHelpMobPanel;
		if (mobs != null)
		{
			return aPanel.PanelType + ": " + string.Join(", ", mobs.mobGrid.GetComponentsInChildren<UIHelpMobButton>().Select(b => b.labelName.text))
				+ (mobs.buttonLeftPage.gameObject.activeSelf ? " <" : "") + (mobs.buttonRightPage.gameObject.activeSelf ? " >" : "") + DescribeBox(aPanel);
		}
		var level = aPanel as UILevelPanel;
		if (level != null)
		{
			return aPanel.PanelType + ": level " + level.labelLevel.text + ", stars " + level.stars.Count(s => s.activeSelf);
		}
		if (aPanel is UIRateAppPanel)
		{
			return aPanel.PanelType + ": " + string.Join(" / ", aPanel.GetComponentsInChildren<UILabel>().Select(l => l.text));
		}
		if (aPanel is UIMapPanel)
		{
			return aPanel.PanelType + ": banner " + aPanel.GetComponentInChildren<UITexture>().mainTexture.name;
		}
		return null;
	}

	static string DescribeBox(UIBasePanel aPanel)
	{
		UIAttributeBox box = aPanel.GetComponentInChildren<UIAttributeBox>();
		return box.Title.Length == 0 ? "" : "; box " + box.Title + ": " + string.Join(", ", box.content.GetComponentsInChildren<UIAttributeLabel>()
			.OrderByDescending(l => l.transform.localPosition.y).Select(l => l.labelLeft.text + l.labelRight.text));
	}
}
