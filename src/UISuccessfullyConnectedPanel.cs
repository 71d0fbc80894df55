/*
 * Shows the shared dialog with localized Facebook connection-success text above all panels and
 * attaches the given ok and cancel callbacks.
 */
using UnityEngine;

public class UISuccessfullyConnectedPanel : UIBaseDialog
{
  #region Public Instance Properties

  public override UIPanelType PanelType
  {
    get { return UIPanelType.UISuccessfullyConnectedPanel; }
  }

  #endregion

  #region Public Static Methods

  /// <summary>
  /// Returns the shown panel so the caller can keep a reference to it.
  /// </summary>
  public static UISuccessfullyConnectedPanel ShowConnectedToFB(EventDelegate.Callback onOk = null, EventDelegate.Callback onCancel = null)
  {
    string title = LanguageManager.GetText("Facebook", "SuccessTitle");
    string description = LanguageManager.GetText("Facebook", "SuccessDescription");

    return Show(
        title, description,
        onOk, onCancel);
  }

  private static UISuccessfullyConnectedPanel Show(
      string aTitle, string aDescription,
      EventDelegate.Callback onOk = null, EventDelegate.Callback onCancel = null)
  {
    UISuccessfullyConnectedPanel panel = UIManager.GetPanel<UISuccessfullyConnectedPanel>();
    // When the panel is missing or already visible, the result is null and neither callback is
    // attached or called.
    if (panel == null || panel.IsShown)
    {
      return null;
    }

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

  #endregion
}
