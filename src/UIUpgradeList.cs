using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The upgrade packs of one skill or tower branch, a button each, generated from the upgrade data.
/// The subclasses tell what the profile owns and may buy.
/// </summary>
public abstract class UIUpgradeList : MonoBehaviour
{
	public UIGrid grid;
	public GameObject buttonPrefab;

	public event Action<UIUpgradeButton> onSelect;

	private readonly List<UIUpgradeButton> buttonList = new List<UIUpgradeButton>();

	/// <summary>
	/// The localized name of the skill or tower branch.
	/// </summary>
	public abstract string Title { get; }

	public abstract UpgradeEvent.ActionTypes UpgradeType { get; }

	public abstract EventListener.Types ButtonType { get; }

	protected abstract IEnumerable<int> PackLevels { get; }

	public abstract int GetUpgradeCount(int aPackLevel);

	public abstract int GetCost(int aPackLevel, int aLevel);

	public abstract bool HasUpgrade(int aPackLevel, int aLevel);

	public abstract bool CanUpgrade(int aPackLevel, int aLevel);

	public abstract void Unlock(int aPackLevel, int aLevel);

	public abstract string GetDescription(int aPackLevel, int aLevel);

	/// <summary>
	/// A button for each pack, named "Pack" + the pack's level.
	/// </summary>
	public void Generate()
	{
		foreach (UIUpgradeButton button in buttonList)
		{
			NGUITools.Destroy(button.gameObject);
		}
		buttonList.Clear();
		foreach (int packLevel in PackLevels)
		{
			UIUpgradeButton button = NGUITools.AddChild(grid.gameObject, buttonPrefab).GetComponent<UIUpgradeButton>();
			button.name = "Pack" + packLevel;
			button.Init(this, packLevel);
			buttonList.Add(button);
		}
		grid.Refresh();
	}

	public void Refresh()
	{
		foreach (UIUpgradeButton button in buttonList)
		{
			button.Refresh();
		}
	}

	public UIUpgradeButton GetUpgradeButton(int aPackLevel)
	{
		return buttonList.Find(button => button.PackLevel == aPackLevel);
	}

	public void Select(UIUpgradeButton aButton)
	{
		if (onSelect != null)
		{
			onSelect(aButton);
		}
	}

	/// <summary>
	/// One line: the attribute's name and its change, e.g. "Damage +5".
	/// </summary>
	protected static string Describe(string aName, UpgradeAttribute anAttribute)
	{
		string sign = anAttribute.action == UpgradeActionTypes.Increase ? "+" : anAttribute.action == UpgradeActionTypes.Reduce ? "-" : "=";
		return aName + " " + sign + anAttribute.value + "\n";
	}
}
