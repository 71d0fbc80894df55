/*
 * Fades a background panel's alpha from a start value to a target at a fixed rate per second,
 * after an optional delay, and fires delegate lists when each fade starts and ends. StartFading
 * shows the panel, snaps the alpha and starts a coroutine that waits out the delay and then sets
 * isFading. From then on, Update moves the alpha each frame until it equals the target. EndFading
 * then hides the panel if asked and fires the end delegates.
 */
using UnityEngine;
using System.Collections;
 
public class UIBackground : UIPanelObject
{
	public UIWidget background;

	protected float targetAlpha;
	protected bool isFading;
	protected bool hideOnFinish;

	[HideInInspector]
	public System.Collections.Generic.List<EventDelegate> onBeginFading = new System.Collections.Generic.List<EventDelegate>();
	[HideInInspector]
	public System.Collections.Generic.List<EventDelegate> onBeginFadingIn = new System.Collections.Generic.List<EventDelegate>();
	[HideInInspector]
	public System.Collections.Generic.List<EventDelegate> onBeginFadingOut = new System.Collections.Generic.List<EventDelegate>();
	[HideInInspector]
	public System.Collections.Generic.List<EventDelegate> onEndFading = new System.Collections.Generic.List<EventDelegate>();
	[HideInInspector]
	public System.Collections.Generic.List<EventDelegate> onEndFadingOut = new System.Collections.Generic.List<EventDelegate>();
	[HideInInspector]
	public System.Collections.Generic.List<EventDelegate> onEndFadingIn = new System.Collections.Generic.List<EventDelegate>();

	protected float currentFadeSpeed = 1.0f;
	/// <summary>
	/// Direction of the current fade; equal start and target alphas count as a fade-in.
	/// </summary>
	protected bool isFadingOut = true;

	public void StartFading(float toAlpha, float aSpeed, float aDelay, bool needHideOnFinish)
	{
		StartFading(Alpha, toAlpha, aSpeed, aDelay, needHideOnFinish);
	}

	public void StartFading(float fromAlpha, float toAlpha, float aSpeed, float aDelay, bool needHideOnFinish)
	{
		if (IsShown == false)
		    Show();
			
		SetAlpha(fromAlpha);
		targetAlpha = toAlpha;
		hideOnFinish = needHideOnFinish;
		isFadingOut = fromAlpha > toAlpha;
		currentFadeSpeed = aSpeed;
		// Clearing isFading and stopping coroutines cancels a fade that is running or still
		// waiting on its delay, so a new call replaces the old one.
		isFading = false;
		StopAllCoroutines();
		StartCoroutine(BeginFading(aDelay));
	}

    public void BlockScreen(bool isBlocked)
    {
        if (background != null && background.hasBoxCollider)
        {
            // Turns input blocking on or off by toggling the background's collider, and does
            // nothing when the widget has none.
            background.GetComponent<Collider>().enabled = isBlocked;
        }
    }

	protected override void Update()
	{
		base.Update();
		UpdateFade();
	}

	private IEnumerator BeginFading(float aDelay)
	{
		yield return StartCoroutine(Utilities.WaitForSeconds(aDelay));
		isFading = true;
		EventDelegate.Execute(onBeginFading);
		if (isFadingOut)
			EventDelegate.Execute(onBeginFadingOut);
		else
			EventDelegate.Execute(onBeginFadingIn);
     }

    private void EndFading(bool isOut)
	{
		isFading = false;
		// The panel is hidden before any end delegates fire.
		if (hideOnFinish)
		    Hide();
		EventDelegate.Execute(onEndFading);
		if (isOut)
			EventDelegate.Execute(onEndFadingOut);
		else
			EventDelegate.Execute(onEndFadingIn);
	}

	private void UpdateFade()
	{
		if (isFading == false)
		    return;
		if (Alpha == targetAlpha)
		{
			EndFading(isFadingOut);
            return;
		}
		float fadingAlpha = Alpha;
		// The clamp stops exactly at the target so the equality check above can end the fade. For
		// example, alpha 1 with target 0, speed 2 and 0.1-second frames gives 0.8 after one frame
		// and reaches 0 after about five.
		SetAlpha(isFadingOut ? Mathf.Clamp(fadingAlpha - RealTime.deltaTime * currentFadeSpeed, targetAlpha, fadingAlpha) : 
			   Mathf.Clamp(fadingAlpha + RealTime.deltaTime * currentFadeSpeed, fadingAlpha, targetAlpha));
	}
}
