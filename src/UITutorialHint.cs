using UnityEngine;

/// <summary>
/// The tutorial's hint: a line of text, in a window or not, that stays while the game goes on and
/// closes on one of the action's close events or when its timer runs out.
/// </summary>
public class UITutorialHint : UITutorialElement
{
	public GameObject window;
	public UILabel label;

	private float closeTime = float.MaxValue;

	protected override PopupWindowEvent.WindowTypes WindowType
	{
		get { return PopupWindowEvent.WindowTypes.TutorialHint; }
	}

	protected override void Fill(TutorialAction anAction)
	{
		ShowHintAction hintAction = (ShowHintAction)anAction;
		window.SetActive(hintAction.isWindowShown);
		transform.localPosition = hintAction.windowOffset;
		label.text = LanguageManager.GetText(hintAction.labelTextGroupName, hintAction.labelTextKeyWord);
		closeTime = hintAction.hasTimer ? Time.realtimeSinceStartup + hintAction.timeToClose : float.MaxValue;
	}

	private void Awake()
	{
		GameEventManager.onNotify += OnNotify;
	}

	private void OnDestroy()
	{
		GameEventManager.onNotify -= OnNotify;
	}

	private void Update()
	{
		if (Time.realtimeSinceStartup >= closeTime)
		{
			Hide(true);
		}
	}

	private void OnNotify(GameEvent aGameEvent)
	{
		ShowHintAction hintAction = action as ShowHintAction;
		if (hintAction != null && (aGameEvent.Equals(hintAction.closeEvent) || hintAction.closeEventList.Contains(aGameEvent)))
		{
			Hide(true);
		}
	}
}
