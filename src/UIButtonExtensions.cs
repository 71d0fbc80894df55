/// <summary>
/// Wiring for the in-level and tutorial panels' buttons.
/// </summary>
public static class UIButtonExtensions
{
	/// <summary>
	/// Runs the callback on the button's clicks, and makes its presses and clicks game events of
	/// the given type (the tutorial's actions wait for them). A missing button is skipped.
	/// </summary>
	public static void SetOnClick(this UIButton aButton, EventDelegate.Callback aCallback, EventListener.Types aType)
	{
		if (aButton == null)
		{
			return;
		}
		EventDelegate.Add(aButton.onClick, aCallback);
		EventListener.Get(aButton.gameObject, aType);
	}
}
