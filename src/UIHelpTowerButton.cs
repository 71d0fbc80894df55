using System;
using UnityEngine;

/// <summary>
/// A tower in the tower help's branch view; towers still locked for the player tell nothing.
/// </summary>
public class UIHelpTowerButton : MonoBehaviour
{
	public UISprite icon;
	public GameObject lockMark;

	public event Action<UIHelpTowerButton> onClick;

	private TowerTypes towerType;
	private bool isUnlocked;

	public TowerTypes TowerType
	{
		get { return towerType; }
	}

	public void Init(TowerTypes aTowerType, bool isTowerUnlocked)
	{
		towerType = aTowerType;
		isUnlocked = isTowerUnlocked;
		icon.spriteName = aTowerType.ToString();
		if (lockMark != null)
		{
			lockMark.SetActive(!isTowerUnlocked);
		}
		EventListener.Get(gameObject, EventListener.Types.HelpTowerInfoButton);
		gameObject.SetActive(true);
	}

	private void OnClick()
	{
		if (isUnlocked && onClick != null)
		{
			onClick(this);
		}
	}
}
