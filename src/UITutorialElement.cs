using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window of the tutorial panel, shown for a tutorial action after the action's delay. It runs
/// the action's show list when it appears and its hide list when it goes, and tells the panel,
/// which then shows the next queued window.
/// </summary>
public abstract class UITutorialElement : MonoBehaviour
{
	protected TutorialAction action;

	/// <summary>
	/// Shown, or waiting out its delay.
	/// </summary>
	public bool IsShown
	{
		get { return action != null; }
	}

	protected abstract PopupWindowEvent.WindowTypes WindowType { get; }

	/// <summary>
	/// Puts the action's texts and layout in the window.
	/// </summary>
	protected abstract void Fill(TutorialAction anAction);

	/// <summary>
	/// Takes the window over for the action, replacing one it shows.
	/// </summary>
	public void Show(TutorialAction anAction)
	{
		action = anAction;
		UIManager.GetPanel<UITutorialPanel>().StartCoroutine(Appear(anAction));
	}

	/// <summary>
	/// With runHideActions the action's hide list runs once the window has gone.
	/// </summary>
	public void Hide(bool runHideActions)
	{
		if (action == null)
		{
			return;
		}
		TutorialAction lastAction = action;
		action = null;
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
			GameEventManager.Notify(new PopupWindowEvent(WindowType, false));
			UIManager.GetPanel<UITutorialPanel>().OnElementHidden(this);
		}
		if (runHideActions)
		{
			RunActions(lastAction.onHideActionList);
		}
		UIManager.GetPanel<UITutorialPanel>().ShowNext();
	}

	private IEnumerator Appear(TutorialAction anAction)
	{
		if (anAction.showDelay > 0f)
		{
			yield return Utilities.WaitForSeconds(anAction.showDelay);
		}
		// Hidden or taken over by another action meanwhile.
		if (action != anAction)
		{
			yield break;
		}
		Fill(anAction);
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			GameEventManager.Notify(new PopupWindowEvent(WindowType, true));
			UIManager.GetPanel<UITutorialPanel>().OnElementShown(this);
		}
		RunActions(anAction.onShowActionList);
	}

	private static void RunActions(List<string> anActionKeyList)
	{
		foreach (string key in anActionKeyList)
		{
			if (GameEventManager.HasGameAction(key))
			{
				GameEventManager.GetGameAction(key).Do();
			}
		}
	}
}
