using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel that fades its alpha toward a target at a fixed speed per real second, after an optional
/// delay, firing begin and end callbacks. Real time is used because the game is paused while the
/// screen fades between scenes.
/// </summary>
public class UIFadingPanel : UIBasePanel
{
	public UIWidget background;

	[HideInInspector]
	public List<EventDelegate> onBeginFading = new List<EventDelegate>();
	[HideInInspector]
	public List<EventDelegate> onBeginFadingIn = new List<EventDelegate>();
	[HideInInspector]
	public List<EventDelegate> onBeginFadingOut = new List<EventDelegate>();
	[HideInInspector]
	public List<EventDelegate> onEndFading = new List<EventDelegate>();
	[HideInInspector]
	public List<EventDelegate> onEndFadingOut = new List<EventDelegate>();
	[HideInInspector]
	public List<EventDelegate> onEndFadingIn = new List<EventDelegate>();

	protected float targetAlpha;
	protected bool isFading;
	protected bool hideOnFinish;
	protected float currentFadeSpeed = 1.0f;
	protected bool isFadingOut = true;

	private Coroutine beginFading;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIFadingPanel; }
	}

	/// <summary>
	/// Puts the fading panel above every other panel and fades it from its current alpha.
	/// </summary>
	public static void FadeAboveAll(float toAlpha, float aSpeed, float aDelay, bool needHideOnFinish)
	{
		UIFadingPanel panel = UIManager.GetPanel<UIFadingPanel>();
		if (panel != null)
		{
			FadeAboveAll(panel.Alpha, toAlpha, aSpeed, aDelay, needHideOnFinish);
		}
	}

	public static void FadeAboveAll(float fromAlpha, float toAlpha, float aSpeed, float aDelay, bool needHideOnFinish)
	{
		UIFadingPanel panel = UIManager.GetPanel<UIFadingPanel>();
		if (panel != null)
		{
			panel.ShowAboveAll();
			panel.StartFading(fromAlpha, toAlpha, aSpeed, aDelay, needHideOnFinish);
		}
	}

	public void StartFading(float toAlpha, float aSpeed, float aDelay, bool needHideOnFinish)
	{
		StartFading(Alpha, toAlpha, aSpeed, aDelay, needHideOnFinish);
	}

	public void StartFading(float fromAlpha, float toAlpha, float aSpeed, float aDelay, bool needHideOnFinish)
	{
		if (!IsShown)
		{
			Show();
		}
		SetAlpha(fromAlpha);
		targetAlpha = toAlpha;
		hideOnFinish = needHideOnFinish;
		isFadingOut = fromAlpha > toAlpha;
		currentFadeSpeed = aSpeed;
		// A new fade cancels the pending delay of an earlier one.
		isFading = false;
		if (beginFading != null)
		{
			StopCoroutine(beginFading);
		}
		beginFading = StartCoroutine(BeginFading(aDelay));
	}

	protected override void Update()
	{
		base.Update();
		UpdateFade();
	}

	private IEnumerator BeginFading(float aDelay)
	{
		yield return StartCoroutine(Utilities.WaitForSeconds(aDelay));
		beginFading = null;
		isFading = true;
		EventDelegate.Execute(onBeginFading);
		if (isFadingOut)
		{
			EventDelegate.Execute(onBeginFadingOut);
		}
		else
		{
			EventDelegate.Execute(onBeginFadingIn);
		}
	}

	private void EndFading(bool isOut)
	{
		isFading = false;
		if (hideOnFinish)
		{
			Hide();
		}
		EventDelegate.Execute(onEndFading);
		if (isOut)
		{
			EventDelegate.Execute(onEndFadingOut);
		}
		else
		{
			EventDelegate.Execute(onEndFadingIn);
		}
	}

	private void UpdateFade()
	{
		if (!isFading)
		{
			return;
		}
		if (Alpha == targetAlpha)
		{
			EndFading(isFadingOut);
			return;
		}
		float step = RealTime.deltaTime * currentFadeSpeed;
		SetAlpha(isFadingOut ? Mathf.Max(Alpha - step, targetAlpha) : Mathf.Min(Alpha + step, targetAlpha));
	}
}
