using System;
using UnityEngine;

/// <summary>
/// A skill's button in the skills panel. A press toggles it active for aiming; once the skill is
/// performed the button cools down in game time and cannot be pressed.
/// </summary>
public class UISkillButton : MonoBehaviour
{
	public SkillTypes skillType;
	public GameObject activeMark;
	public GameObject cooldownMark;
	public UILabel cooldownLabel;

	/// <summary>
	/// Raised after the press has toggled IsActive.
	/// </summary>
	public event Action<UISkillButton> onPressDown;

	private bool isActive;
	private float cooldownLeft;

	public bool IsActive
	{
		get { return isActive; }
		set
		{
			isActive = value;
			if (activeMark != null)
			{
				activeMark.SetActive(value);
			}
		}
	}

	/// <summary>
	/// The seconds of cooldown left; setting it starts a cooldown of that length.
	/// </summary>
	public float Cooldown
	{
		get { return cooldownLeft; }
		set
		{
			cooldownLeft = value;
			XTDDebug.Log(string.Format("{0} cools down for {1}s", skillType, value));
			UpdateCooldownMark();
		}
	}

	private void Awake()
	{
		// Only these two skills have GUI event types of their own.
		if (skillType == SkillTypes.FlameStrike)
		{
			EventListener.Get(gameObject, EventListener.Types.FlameStrikeButton);
		}
		else if (skillType == SkillTypes.Mine)
		{
			EventListener.Get(gameObject, EventListener.Types.MineButton);
		}
		IsActive = false;
		UpdateCooldownMark();
	}

	private void Update()
	{
		if (cooldownLeft > 0f)
		{
			cooldownLeft -= Time.deltaTime;
			if (cooldownLeft <= 0f)
			{
				cooldownLeft = 0f;
				XTDDebug.Log(string.Format("{0} is ready", skillType));
				GameEventManager.Notify(new SkillEvent(SkillEvent.ActionTypes.CooldownEnd, skillType));
			}
			UpdateCooldownMark();
		}
	}

	private void OnPress(bool isDown)
	{
		if (isDown && cooldownLeft <= 0f)
		{
			IsActive = !IsActive;
			XTDDebug.Log(string.Format(IsActive ? "{0} armed" : "{0} disarmed", skillType));
			if (onPressDown != null)
			{
				onPressDown(this);
			}
		}
	}

	private void UpdateCooldownMark()
	{
		if (cooldownMark != null)
		{
			cooldownMark.SetActive(cooldownLeft > 0f);
		}
		if (cooldownLabel != null)
		{
			cooldownLabel.text = cooldownLeft > 0f ? ((int)Math.Ceiling(cooldownLeft)).ToString() : string.Empty;
		}
	}
}
