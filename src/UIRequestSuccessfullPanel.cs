/*
 * Fills the shared reward dialog with localized text and shows it above all panels. The two entry
 * points differ in layout and fallback. ShowDiamandReward hides the close button, leaves the title
 * empty, and runs its callback at once when the dialog cannot be shown. ShowDiamonds shows the
 * close button and sets a title; through Show it returns null in that case without calling
 * anything.
 */
using UnityEngine;

/// <summary>
///   This Panel shows when user receives diamonds as a reward.
/// </summary>
public class UIRequestSuccessfullPanel : UIBaseDialog
{
  #region Public Instance Properties

  public override UIPanelType PanelType
  {
    get { return UIPanelType.UIRequestSuccessfullPanel; }
  }

  #endregion

  #region Public Static Methods

  public static void ShowDiamandReward(int aDiamondsAmount, EventDelegate.Callback onOkAndCancel = null)
  {
    string title = string.Empty;
    string description = LanguageManager.GetTextFormatted(
        "Notifications", 
        "NotificationFyberDiamondsReceive",
        aDiamondsAmount);

    UIRequestSuccessfullPanel panel = UIManager.GetPanel<UIRequestSuccessfullPanel>();
    // A missing or already visible panel still runs the callback, so a caller waiting on it keeps
    // going.
    if (panel == null || panel.IsShown)
    {
        if (onOkAndCancel != null)
        {
            onOkAndCancel();
        }
        return;
    }

    panel.closeButtno.SetActive(false);
    panel.labelTitle.text = title;
    panel.labelDescription.text = description;

    // The single callback is attached as the ok handler only.
    panel.Attach(onOkAndCancel, null);

    panel.ShowAboveAll();
  }

  public static UIRequestSuccessfullPanel ShowDiamonds(int aDiamondsAmount,
    EventDelegate.Callback onOk = null,
    EventDelegate.Callback onCancel = null)
  {
    string title = LanguageManager.GetText("Facebook", "RequestSuccessfullTitle");
    string description = LanguageManager.GetTextFormatted(
      "Facebook", "RequestSuccessfullDescription",
      aDiamondsAmount);

    return Show(
      title, description,
      onOk, onCancel);
  }

  private static UIRequestSuccessfullPanel Show(
    string aTitle, string aDescription,
    EventDelegate.Callback onOk = null, EventDelegate.Callback onCancel = null)
  {
    UIRequestSuccessfullPanel panel = UIManager.GetPanel<UIRequestSuccessfullPanel>();
    // Callers get null here and must not rely on their callbacks firing.
    if (panel == null || panel.IsShown)
    {
      return null;
    }

    // The close button is turned back on, because ShowDiamandReward may have left it hidden on
    // this shared instance.
    panel.closeButtno.SetActive(true);
    panel.labelTitle.text = aTitle;
    panel.labelDescription.text = aDescription;

    panel.Attach(onOk, onCancel);

    panel.ShowAboveAll();

    return panel;
  }

  #endregion

  #region Public Fields

  public UILabel labelTitle;
  public UILabel labelDescription;
  public GameObject closeButtno;

  #endregion
}
