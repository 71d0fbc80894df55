using UnityEngine;

/// <summary>
/// The upgrade panel's view of the chosen pack's next upgrade: name, changes, cost, buy button.
/// </summary>
public class UIUpgradeInfo : MonoBehaviour
{
	public UILabel labelTitle;
	public UILabel labelDescription;
	public UILabel labelCost;
	public UIWidget buttonUpgrade;

	public void Show(UIUpgradeButton aButton)
	{
		int level = aButton != null ? aButton.NextLevel : 0;
		labelTitle.text = level > 0 ? aButton.List.Title + " " + aButton.PackLevel + "." + level : string.Empty;
		labelDescription.text = level > 0 ? aButton.List.GetDescription(aButton.PackLevel, level) : string.Empty;
		labelCost.text = level > 0 ? aButton.List.GetCost(aButton.PackLevel, level).ToString() : string.Empty;
	}
}
