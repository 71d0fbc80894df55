/*
 * Fills the tutorial dialog from a ShowDialogAction and wires its three buttons. UITutorialElement
 * decides when the window is filled and shown, and its Hide moves the tutorial queue on.
 */
using UnityEngine;

/// <summary>
/// The tutorial's dialog: a header, a text and a picture, with continue, restart and quit buttons as
/// the action asks. Continue closes it and runs the action's hide list.
/// </summary>
public class UITutorialDialog : UITutorialElement
{
	public Transform window;
	public UILabel labelHeader;
	public UILabel labelDescription;
	public UISprite image;
	public UIButton buttonContinue;
	public UIButton buttonRestart;
	public UIButton buttonQuit;

	protected override PopupWindowEvent.WindowTypes WindowType
	{
		get { return PopupWindowEvent.WindowTypes.TutorialDialog; }
	}

	protected override void Fill(TutorialAction anAction)
	{
		// The cast throws for any other action type, so only dialog actions may be queued for this
		// window.
		ShowDialogAction dialogAction = (ShowDialogAction)anAction;
		// Going through Vector2 drops any z of the offset, leaving the window's z at 0.
		window.localPosition = (Vector2)dialogAction.windowOffset;
		labelHeader.text = LanguageManager.GetText(dialogAction.headerTextGroupName, dialogAction.headerTextKeyWord);
		labelDescription.text = LanguageManager.GetText(dialogAction.descriptionTextGroupName, dialogAction.descriptionTextKeyWord);
		image.spriteName = dialogAction.imageSpriteName;
		buttonContinue.gameObject.SetActive(dialogAction.hasContinueButton);
		buttonRestart.gameObject.SetActive(dialogAction.hasRestartButton);
		buttonQuit.gameObject.SetActive(dialogAction.hasQuitButton);
	}

	private void Awake()
	{
		// SetOnClick pairs each handler with an EventListener type of its own.
		buttonContinue.SetOnClick(OnContinue, EventListener.Types.TutorialContinueButton);
		buttonRestart.SetOnClick(OnRestart, EventListener.Types.TutorialRestartButton);
		buttonQuit.SetOnClick(OnQuit, EventListener.Types.TutorialQuitButton);
	}

	private void OnContinue()
	{
		// Only continue passes true, so the action's hide list runs.
		Hide(true);
	}

	private void OnRestart()
	{
		// Hiding with false skips the hide list; Hide still frees the window and calls ShowNext
		// before the level restarts.
		Hide(false);
		GameManager.RestartLevel();
	}

	private void OnQuit()
	{
		Hide(false);
		GameManager.LoadMainMenu(UIPanelType.UIMapPanel);
	}
}
