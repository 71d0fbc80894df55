using System.Collections;
using UnityEngine;

/// <summary>
/// The score screen after a won level: the life left, the gems earned and the stars, which appear
/// one by one.
/// </summary>
public class UIWinPanel : UIScorePanel
{
  #region Public Instance Properties

  public override UIPanelType PanelType
  {
    get { return UIPanelType.UIWinPanel; }
  }

  #endregion

  #region Unity Editor Fields

  public UIButton buttonContinue;
  public UILabel labelHealth;
  public UILabel labelGems;
  public GameObject[] stars = new GameObject[0];
  public float starDelay = 0.5f;

  #endregion

  #region Public Methods

  public void Init(int aLifePoints, int aStarNumber, int aRewardGems)
  {
    healthAtEndOfLevel = aLifePoints;
    starsAtEndOfLevel = aStarNumber;
    XTDDebug.Log(string.Format("Level won with {0} lives: {1} stars, {2} gems", aLifePoints, aStarNumber, aRewardGems));
    if (labelHealth != null)
    {
      labelHealth.text = aLifePoints.ToString();
    }
    if (labelGems != null)
    {
      labelGems.text = aRewardGems.ToString();
    }
    foreach (GameObject star in stars)
    {
      star.SetActive(false);
    }
  }

  /// <summary>
  /// Counted in real time: the game may be paused under the score screen. A level whose data asks
  /// for it asks for a rating as well.
  /// </summary>
  public override void PlayAnimation()
  {
    StopAllCoroutines();
    StartCoroutine(ShowStars());
    if (GameManager.LastLoadedLevelInfo != null && GameManager.LastLoadedLevelInfo.HasRateAppPopup)
    {
      UIRateAppPanel.ShowToRate();
    }
  }

  #endregion

  #region Call Backs

  public void OnContinue()
  {
    GameManager.LoadNextLevel();
  }

  #endregion

  #region Unity Methods

  protected override void ButtonsInit()
  {
    base.ButtonsInit();
    EventDelegate.Add(buttonContinue.onClick, OnContinue);
  }

  protected override void OnDestroy()
  {
    EventDelegate.Remove(buttonContinue.onClick, OnContinue);
    base.OnDestroy();
  }

  #endregion

  private IEnumerator ShowStars()
  {
    for (int i = 0; i < starsAtEndOfLevel && i < stars.Length; i++)
    {
      yield return StartCoroutine(Utilities.WaitForSeconds(starDelay));
      stars[i].SetActive(true);
    }
  }
}
