/*
 * Asks the player to rate the app until they accept. ShowToRate does nothing once the
 * PLAYER_RATE_APP preference is 1. Otherwise it passes GameManager.Instance.CheckConnect a
 * callback that fills this dialog's labels and shows it above the top panel. OnOk stores 1 in that
 * preference and opens the Google Play market page built from templateReviewURLAndroid and
 * ConstantManager.androidAppId.
 */
using System;
using UnityEngine;

/// <summary>
///   This Panel shows when user doesn't give us a review. This is basic dialog to simple view.
/// </summary>
public class UIRateAppPanel : UIBaseDialog
{
  #region Public Instance Properties

  public override UIPanelType PanelType
  {
    get { return UIPanelType.UIRateAppPanel; }
  }

  #endregion

  #region Public Static Methods

	public static void ShowToRate()
    {
        // Only OnOk writes 1, so cancelling leaves the prompt free to appear again.
        if (PlayerPrefs.GetInt("PLAYER_RATE_APP", 0) == 0)
        { 
			GameManager.Instance.CheckConnect(()=>
			                                  {
				Show(UIManager.TopPanel,false,
				     LanguageManager.GetText("Notifications", "RateMyAppTitel"),
				     LanguageManager.GetText("Notifications", "RateMyAppDescription"));
			});
          
        }
    }
	
	static void Show(UIPanelObject aTargetPanel, bool insteadTargetPanel,
	                        string aTitle,string aDescription)
    {
        UIRateAppPanel panel = UIManager.GetPanel<UIRateAppPanel>();
        // If no panel instance is available, nothing is shown and no error is raised.
        if (panel == null)
        {
            return;
        }

        panel.labelTitle.text = aTitle;
	
        panel.labelDescription.text = aDescription;

        // No external ok or cancel callbacks are attached; the panel's own overrides handle both
        // buttons.
        panel.Attach(null, null);

        panel.ShowAbove(aTargetPanel);

        UnityEngine.Debug.Log("Showing UIRateAppPanel");
    }
	
	
  #endregion

  #region Public Methods

  public override void SetDepth(int aDepth)
  {
    base.SetDepth(aDepth);
  }

  public override int MaxDepth
  {
    // Reports one level above the panel's own depth as the highest depth it uses.
    get { return Depth + 1; }
  }

  #endregion

  #region Call Backs

  public override void OnCancel()
  {
        ShowPrevious();
    base.OnCancel();
  }

  public override void OnOk()
  {
        // Written before leaving, so later ShowToRate calls stop showing the panel.
        PlayerPrefs.SetInt("PLAYER_RATE_APP", 1);

        ShowPrevious();
    base.OnCancel();

        string URL = string.Format(templateReviewURLAndroid, ConstantManager.androidAppId);
         XTDDebug.Log("Rate App URL: " + URL);
    Application.OpenURL(URL);

  }


  #endregion
  #region Private Fields

  [SerializeField]
  private UILabel labelTitle;

  public UILabel labelDescription;

    private static Action ko;
    	//ссылки на обзор игры в маркетах Google Play или Apple App Store
    	private string templateReviewURLAndroid = "market://details?id={0}";
	private string templateReviewURLiOS = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}";
	private string templateReviewURLiOS7 = "itms-apps://itunes.apple.com/app/id{0}";
	private string templateReviewURLiOS8 = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id={0}&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
  #endregion
}
