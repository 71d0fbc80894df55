using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's tutorial layer: dialogs shown one at a time from a queue, hints, a pointer at UI
/// elements, a block screen put over or under chosen panels, and the scene's image tutorial.
/// </summary>
public class UITutorialPanel : UIBasePanel
{
	#region Static Events

	/// <summary>
	/// Raised when a dialog or the image tutorial appears, and when it goes; the camera blurs and
	/// the skill and tooltip panels hide meanwhile.
	/// </summary>
	public static event Action OnShowPanel;
	public static event Action OnHidePanel;

	#endregion

	#region Unity Editor Fields

	public UITutorialDialog dialog;
	public UITutorialHint hint;
	public UITutorialPointer pointer;
	public UIPanelObject blockScreen;
	public UIWidget blockBackground;
	public float darkenedAlpha = 0.5f;
	public TutorialAnimator tutorialAnimator;

	#endregion

	private readonly LinkedList<KeyValuePair<TutorialPanelTypes, TutorialAction>> queue = new LinkedList<KeyValuePair<TutorialPanelTypes, TutorialAction>>();
	private bool isSlideshow;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UITutorialPanel; }
	}

	#region Public Methods

	public void ClearQueue()
	{
		queue.Clear();
	}

	public void HideAllShownElements()
	{
		dialog.Hide(false);
		hint.Hide(false);
		pointer.Hide();
	}

	/// <summary>
	/// Over all screens the tutorial shows above the pause, upgrade and score screens too;
	/// otherwise it sits just above the tooltip panel.
	/// </summary>
	public void ShowOverAllScreens(bool isOverAll)
	{
		if (isOverAll)
		{
			ShowAboveAll();
		}
		else
		{
			ShowAbove(UIManager.GetPanel(UIPanelType.UITooltipPanel));
		}
	}

	/// <summary>
	/// Queues the window for the action behind the waiting ones.
	/// </summary>
	public void PutPanelLast(TutorialPanelTypes aPanelType, TutorialAction anAction)
	{
		queue.AddLast(new KeyValuePair<TutorialPanelTypes, TutorialAction>(aPanelType, anAction));
		ShowNext();
	}

	/// <summary>
	/// Queues the window for the action before the waiting ones.
	/// </summary>
	public void PutPanelFirst(TutorialPanelTypes aPanelType, TutorialAction anAction)
	{
		queue.AddFirst(new KeyValuePair<TutorialPanelTypes, TutorialAction>(aPanelType, anAction));
		ShowNext();
	}

	public UITutorialElement GetPanel(TutorialPanelTypes aPanelType)
	{
		return aPanelType == TutorialPanelTypes.UITutorialHint ? (UITutorialElement)hint : dialog;
	}

	public UITutorialPointer GetHelper(UIHelperTypes aHelperType)
	{
		return pointer;
	}

	/// <summary>
	/// The tutorial stays shown above the HUD for the whole level: Escape goes on to the HUD
	/// (pause) while no dialog or image tutorial is up.
	/// </summary>
	public override void OnEscape()
	{
		if (!dialog.IsShown && !tutorialAnimator.gameObject.activeSelf)
		{
			UIManager.GetPanel<UIHudPanel>().OnEscape();
		}
	}

	/// <summary>
	/// Puts the block screen in the panels' order as the action asks (by default just under the
	/// tutorial), darkened or clear, catching the clicks below it or not.
	/// </summary>
	public void ShowBlockScreen(BlockScreenAction anAction)
	{
		switch (anAction.showType)
		{
			case BlockScreenAction.ShowType.Below:
				UIManager.PutPanelInOrderBefore(blockScreen, UIManager.GetPanel(anAction.targetPanel));
				break;
			case BlockScreenAction.ShowType.BelowAll:
				UIManager.PutPanelInOrderFirst(blockScreen);
				break;
			case BlockScreenAction.ShowType.Above:
				UIManager.PutPanelInOrderAfter(blockScreen, UIManager.GetPanel(anAction.targetPanel));
				break;
			case BlockScreenAction.ShowType.AboveAll:
				UIManager.PutPanelInOrderLast(blockScreen);
				break;
			default:
				UIManager.PutPanelInOrderBefore(blockScreen, this);
				break;
		}
		UIManager.UpdatePanelsOrder();
		blockBackground.alpha = anAction.hasDarkenedBackground ? darkenedAlpha : 0f;
		Collider blocker = blockBackground.GetComponent<Collider>();
		if (blocker != null)
		{
			blocker.enabled = anAction.hasLockedBackground;
		}
		blockScreen.Show();
	}

	public void HideBlockScreen()
	{
		blockScreen.Hide();
		UIManager.RemoveFromOrder(blockScreen);
		UIManager.UpdatePanelsOrder();
	}

	public void initializeTutorialAnimation(string aTutorialIdentifier, bool aShowSlideShow)
	{
		isSlideshow = aShowSlideShow;
		tutorialAnimator.initialize(aTutorialIdentifier, aShowSlideShow);
	}

	/// <summary>
	/// A tutorial stepped through by clicks pauses the game until its last picture is clicked.
	/// </summary>
	public void showTutorialAnimation(string aTutorialIdentifier)
	{
		if (tutorialAnimator.showTutorial())
		{
			if (!isSlideshow)
			{
				GameManager.PauseGame(true);
			}
			RaiseShowPanel();
		}
	}

	#endregion

	#region Internal Methods

	/// <summary>
	/// Shows the first queued window, unless that window is still taken.
	/// </summary>
	public void ShowNext()
	{
		if (queue.Count == 0)
		{
			return;
		}
		KeyValuePair<TutorialPanelTypes, TutorialAction> next = queue.First.Value;
		UITutorialElement element = GetPanel(next.Key);
		if (!element.IsShown)
		{
			queue.RemoveFirst();
			element.Show(next.Value);
		}
	}

	public void OnElementShown(UITutorialElement anElement)
	{
		if (anElement == dialog)
		{
			RaiseShowPanel();
		}
	}

	public void OnElementHidden(UITutorialElement anElement)
	{
		if (anElement == dialog)
		{
			RaiseHidePanel();
		}
	}

	#endregion

	#region Unity Methods

	/// <summary>
	/// The dialog, the hint and the pointer are made from the prefabs named after their types.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		dialog = AddElement<UITutorialDialog>(TutorialPanelTypes.UITutorialDialog.ToString());
		hint = AddElement<UITutorialHint>(TutorialPanelTypes.UITutorialHint.ToString());
		pointer = AddElement<UITutorialPointer>(UIHelperTypes.UITutorialPointer.ToString());
		EventListener.Get(tutorialAnimator.gameObject).onClick += OnTutorialAnimationClick;
	}

	protected override void OnDestroy()
	{
		UIManager.RemoveFromOrder(blockScreen);
		base.OnDestroy();
	}

	#endregion

	#region Private Methods

	private T AddElement<T>(string aPrefabName) where T : Component
	{
		return NGUITools.AddChild(gameObject, ResourcesManager.GetUiPrefabs(aPrefabName)).GetComponent<T>();
	}

	private void OnTutorialAnimationClick()
	{
		if (!tutorialAnimator.showNext())
		{
			tutorialAnimator.fadeOut(OnTutorialAnimationFinished);
		}
	}

	private void OnTutorialAnimationFinished(string aTutorialIdentifier)
	{
		tutorialAnimator.cleanUp();
		if (!isSlideshow)
		{
			GameManager.PauseGame(false);
		}
		RaiseHidePanel();
	}

	private static void RaiseShowPanel()
	{
		if (OnShowPanel != null)
		{
			OnShowPanel();
		}
	}

	private static void RaiseHidePanel()
	{
		if (OnHidePanel != null)
		{
			OnHidePanel();
		}
	}

	#endregion
}
