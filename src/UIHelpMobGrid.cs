using System;
using UnityEngine;

/// <summary>
/// One page of the mob help: a fixed number of mob buttons.
/// </summary>
public class UIHelpMobGrid : MonoBehaviour
{
	public UIHelpMobButton[] buttons;

	public event Action<UIHelpMobButton> onSelect;

	public int PageSize
	{
		get { return buttons.Length; }
	}

	/// <summary>
	/// Shows the mobs of the page; the buttons left over are switched off.
	/// </summary>
	public void Fill(MobTypes[] aMobTypes, int aPage)
	{
		Profile profile = ProfileManager.CurrentProfile;
		for (int i = 0; i < buttons.Length; i++)
		{
			int index = aPage * buttons.Length + i;
			if (index < aMobTypes.Length)
			{
				buttons[i].Init(aMobTypes[index], profile != null && profile.HasMobType(aMobTypes[index]));
			}
			else
			{
				buttons[i].gameObject.SetActive(false);
			}
		}
	}

	public UIHelpMobButton GetMobButton(MobTypes aMobType)
	{
		foreach (UIHelpMobButton button in buttons)
		{
			if (button.gameObject.activeSelf && button.MobType == aMobType)
			{
				return button;
			}
		}
		return null;
	}

	private void Awake()
	{
		foreach (UIHelpMobButton button in buttons)
		{
			button.onClick += OnButtonClick;
		}
	}

	private void OnButtonClick(UIHelpMobButton aButton)
	{
		if (onSelect != null)
		{
			onSelect(aButton);
		}
	}
}
