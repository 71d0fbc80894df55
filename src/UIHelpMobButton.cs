using System;
using UnityEngine;

/// <summary>
/// A mob in the mob help's grid; mobs the player has not met yet show locked and tell nothing.
/// </summary>
public class UIHelpMobButton : MonoBehaviour
{
	public UISprite icon;
	public UILabel labelName;
	public GameObject lockMark;

	public event Action<UIHelpMobButton> onClick;

	private MobTypes mobType;
	private bool isKnown;

	public MobTypes MobType
	{
		get { return mobType; }
	}

	public void Init(MobTypes aMobType, bool isMobKnown)
	{
		mobType = aMobType;
		isKnown = isMobKnown;
		icon.spriteName = aMobType.ToString();
		labelName.text = isMobKnown ? LanguageManager.GetText("MobTypes", aMobType.ToString()) : "?";
		if (lockMark != null)
		{
			lockMark.SetActive(!isMobKnown);
		}
		EventListener.Get(gameObject, EventListener.Types.HelpMobInfoButton);
		gameObject.SetActive(true);
	}

	private void OnClick()
	{
		if (isKnown && onClick != null)
		{
			onClick(this);
		}
	}
}
