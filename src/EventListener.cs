/*
 * Attaches an input listener to a GameObject that forwards click, press, drag, scroll and select
 * handlers to optional delegate fields. For click and press it also posts a GUIElementEvent to
 * GameEventManager, carrying the listener's Type and the event kind. Both Get overloads reuse or
 * add the component and then overwrite its posting switch, so the last Get call on an object
 * decides whether game events go out. Drag, scroll and select reach only their delegates.
 */
using System;

using UnityEngine;

public class EventListener : MonoBehaviour
{
	/// <summary>
	/// Kinds of event sent in a GUIElementEvent; a press is reported as OnPressDown when pressed
	/// and OnPressUp when released.
	/// </summary>
	public enum Events
	{
		OnClick = 0,
		OnPressDown,
		OnPressUp,
		OnDrag,
		OnScroll,
		OnSelected,
		OnDeselected,
	}

	/// <summary>
	/// Tells the receivers of a GUIElementEvent which button sent it; set through Get(GameObject,
	/// Types) or the Type property, and left at Common otherwise.
	/// </summary>
	public enum Types
	{
		Common = 0,
		BuildButton,
		SellButton,
		SealButton,
		WaveButton,
		SpeedUpButton,
		SlowDownButton,
		PauseButton,
		PlayButton,
		LevelOptionsButton,
		FlameStrikeButton,
		MineButton,
		TutorialContinueButton,
		TutorialRestartButton,
		TutorialQuitButton,
		WinScreenRestart,
		WinScreenUpgrades,
		WinScreenQuit,
		WinScreenContinue,
		LoseScreenRestart,
		LoseScreenUpgrades,
		LoseScreenQuit,
		PauseScreenRestart,
		PauseScreenInfo,
		PauseScreenShop,
		PauseScreenQuit,
		UpgradeScreenContinue,
		LevelOptionsHelpButton,
		LoseScreenShop,
	
		BuyGoldButton,
		BuyGemsButton,
	
		UpgradeSkillBackButton,
		UpgradeSkillSwitchButton,
		UpgradeSkillResetButton,
		UpgradeSkillBuyButton,
		UpgradeSkillUpgradeButton,
	
		UpgradeTowerBackButton,
		UpgradeTowerSwitchButton,
		UpgradeTowerResetButton,
		UpgradeTowerBuyButton,
		UpgradeTowerUpgradeButton,
	
		HelpMobBackButton,
		HelpMobSwitchButton,
		HelpMobForestButton,
		HelpMobSwampButton,
		HelpMobIcyMountainsButton,
		HelpMobVolcanicAreaButton,
		HelpMobInfoButton,
		HelpMobLeftPageButton,
		HelpMobRightPageButton,
	
		HelpTowerBackButton,
		HelpTowerSwitchButton,
		HelpTowerArrowButton,
		HelpTowerCannonButton,
		HelpTowerMageButton,
		HelpTowerInfoButton,
	
		PauseScreenCloseButton,
		ResourceButton,
		WinScreenFacebook,
		BuyHealthButton,
		PauseScreenUpgrade
	}

	/// <summary>
	/// Optional per-object callbacks; each handler checks its delegate for null before invoking it.
	/// </summary>
	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public Vector2Delegate onDrag;
	public FloatDelegate onScroll;
	public BoolDelegate onSelect;

	private Types type;
	/// <summary>
	/// Starts true, but every Get call overwrites it: false from Get(GameObject), true from
	/// Get(GameObject, Types).
	/// </summary>
	private bool isNotifying = true;

	// Gets or sets the type.
	public Types Type
	{
		get { return type; }
		set { type = value; }
	}

	/// <summary>
	/// Reuses the existing listener or adds one, then switches posting off so only delegates react;
	/// for example Get(obj) after Get(obj, BuildButton) silences that button's game events, though
	/// its type is kept.
	/// </summary>
	public static EventListener Get(GameObject aGameObject)
	{
		EventListener listener = aGameObject.GetComponent<EventListener>();

		if(listener == null)
		{
			listener = aGameObject.AddComponent<EventListener>();
		}

		listener.isNotifying = false;

		return listener;
	}

	/// <summary>
	/// Same lookup-or-add, but tags the listener with aType and turns posting back on.
	/// </summary>
	public static EventListener Get(GameObject aGameObject, Types aType)
	{
		EventListener listener = aGameObject.GetComponent<EventListener>();

		if(listener == null)
		{
			listener = aGameObject.AddComponent<EventListener>();
		}

		listener.Type = aType;
		listener.isNotifying = true;

		return listener;
	}

	/// <summary>
	/// Sends the current type field, so a listener whose type was never set reports Common.
	/// </summary>
	private void Notify(Events anEventType)
	{
		if(isNotifying)
		{
			GameEventManager.Notify(new GUIElementEvent(type, anEventType));
		}
	}

	private void OnClick()
	{
		if(onClick != null)
		{
			onClick();
		}

		// Runs after the delegate and is sent even when no delegate is set.
		Notify(Events.OnClick);
	}

	private void OnPress(bool isPressed)
	{
		if(onPress != null)
		{
			onPress(isPressed);
		}

		if(isPressed)
		{
			Notify(Events.OnPressDown);
		}
		else
		{
			Notify(Events.OnPressUp);
		}
	}

	/// <summary>
	/// Drag, scroll and select call only their delegates and post no game event.
	/// </summary>
	private void OnDrag(Vector2 aDelta)
	{
		if(onDrag != null)
		{
			onDrag(aDelta);
		}
	}

	private void OnScroll(float aDelta)
	{
		if(onScroll != null)
		{
			onScroll(aDelta);
		}
	}

	private void OnSelect(bool selected)
	{
		if(onSelect != null)
		{
			onSelect(selected);
		}
	}
	
	public delegate void VoidDelegate();
	
	public delegate void BoolDelegate(bool state);
	
	public delegate void FloatDelegate(float delta);
	
	public delegate void Vector2Delegate(Vector2 delta);
}
