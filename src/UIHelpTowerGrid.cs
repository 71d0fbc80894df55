using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The towers of one branch of the tower tree, from its first tower down, in the tower help.
/// </summary>
public class UIHelpTowerGrid : MonoBehaviour
{
	/// <summary>
	/// The first tower of the branch (Tower_Red_L1 for the arrow towers, Green for the cannons, Blue
	/// for the mages).
	/// </summary>
	public TowerTypes rootTower;
	public UIHelpTowerButton[] buttons;

	public event Action<UIHelpTowerButton> onSelect;

	public void Fill()
	{
		List<TowerNode> nodeList = new List<TowerNode>();
		AddNodes(TowerTree.DefaultTowerTree.GetNode(rootTower), nodeList);
		for (int i = 0; i < buttons.Length; i++)
		{
			if (i < nodeList.Count)
			{
				buttons[i].Init(nodeList[i].type, !nodeList[i].isLocked);
			}
			else
			{
				buttons[i].gameObject.SetActive(false);
			}
		}
	}

	public UIHelpTowerButton GetButton(TowerTypes aTowerType)
	{
		foreach (UIHelpTowerButton button in buttons)
		{
			if (button.gameObject.activeSelf && button.TowerType == aTowerType)
			{
				return button;
			}
		}
		return null;
	}

	private void Awake()
	{
		foreach (UIHelpTowerButton button in buttons)
		{
			button.onClick += OnButtonClick;
		}
	}

	private static void AddNodes(TowerNode aNode, List<TowerNode> aNodeList)
	{
		if (aNode != null)
		{
			aNodeList.Add(aNode);
			foreach (TowerNode node in aNode.branchList)
			{
				AddNodes(node, aNodeList);
			}
		}
	}

	private void OnButtonClick(UIHelpTowerButton aButton)
	{
		if (onSelect != null)
		{
			onSelect(aButton);
		}
	}
}
