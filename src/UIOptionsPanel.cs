using System;
using UnityEngine;

/// <summary>
/// The settings: the language, switched in turn through the loaded ones, and the camera image
/// effects (PlayerPrefs "ImageEffectsEnabled", read by GameCamera, and MainSettings.CameraFX, read by the weather). Back shows the panel it replaced.
/// </summary>
public class UIOptionsPanel : UIBasePanel
{
	private const string IMAGE_EFFECTS_KEY = "ImageEffectsEnabled";

	public UILabel labelLanguage;
	public GameObject imageEffectsMark;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIOptionsPanel; }
	}

	public override void Show()
	{
		base.Show();
		Refresh();
	}

	public override void Refresh()
	{
		if (labelLanguage != null)
		{
			labelLanguage.text = LanguageManager.CurrentLanguage;
		}
		if (imageEffectsMark != null)
		{
			imageEffectsMark.SetActive(PlayerPrefs.GetInt(IMAGE_EFFECTS_KEY, 1) != 0);
		}
	}

	public override void OnEscape()
	{
		OnBack();
	}

	#region Call Backs

	public void OnLanguage()
	{
		string[] languages = LanguageManager.GetLanguagesNames();
		if (languages.Length == 0)
		{
			return;
		}
		int index = Array.IndexOf(languages, LanguageManager.CurrentLanguage);
		LanguageManager.ChangeLanguage(languages[(index + 1) % languages.Length]);
		UIManager.RefreshShownPanels();
	}

	public void OnImageEffects()
	{
		PlayerPrefs.SetInt(IMAGE_EFFECTS_KEY, PlayerPrefs.GetInt(IMAGE_EFFECTS_KEY, 1) != 0 ? 0 : 1);
		MainSettings.CameraFX = PlayerPrefs.GetInt(IMAGE_EFFECTS_KEY) != 0;
		PlayerPrefs.Save();
		Refresh();
	}

	public void OnBack()
	{
		Hide();
		ShowPrevious();
	}

	#endregion
}
