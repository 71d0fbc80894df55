using UnityEngine;

/// <summary>
/// Tells about a newly met mob: its name, picture and attributes.
/// </summary>
public class UIMobTipDialog : UITooltipDialog
{
	public UILabel labelTitle;
	public UILabel labelDescription;
	public UISprite icon;

	public void Init(MobTypes aMobType)
	{
		MobAttributes attributes = MobManager.GetMobAttributes(aMobType);
		labelTitle.text = LanguageManager.GetText("MobTypes", aMobType.ToString());
		labelDescription.text = attributes != null ? attributes.ToString() : string.Empty;
		XTDDebug.Log(string.Format("Mob tip: {0}\n{1}", labelTitle.text, labelDescription.text));
		if (icon != null)
		{
			icon.spriteName = aMobType.ToString();
		}
	}
}
