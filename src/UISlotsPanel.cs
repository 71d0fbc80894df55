/*
 * Menu panel whose OnOptions callback replaces it with the options panel via
 * UIManager.ShowInstead; OnEscape and OnGames have empty bodies, so Escape and the games button do
 * nothing here.
 */
using UnityEngine;

public class UISlotsPanel : UIBasePanel
{
  #region Public Instance Properties

  public override UIPanelType PanelType
  {
    get { return UIPanelType.UISlotsPanel; }
  }


  #endregion


  #region Public Methods

  public override void OnEscape()
  {
  }

  #endregion

  #region Call Backs

  public void OnGames()
  {

  }

  public void OnOptions()
  {
    UIManager.ShowInstead(UIPanelType.UIOptionsPanel, this);
  }

  #endregion
}
