using UnityEngine;

/// <summary>
/// The tooltip button of a mob met for the first time; a click opens its mob tip dialog.
/// </summary>
public class UIMobTipButton : UITooltipButton
{
	public UISprite icon;

	private MobTypes mobType;

	public MobTypes MobType
	{
		get { return mobType; }
	}

	public void Init(MobTypes aMobType)
	{
		mobType = aMobType;
		// Named after its mob, so that a click can find it.
		name = "MobTip" + aMobType;
		if (icon != null)
		{
			// The atlas holds a sprite named after each mob type.
			icon.spriteName = aMobType.ToString();
		}
	}
}
