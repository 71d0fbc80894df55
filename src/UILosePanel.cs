using System.Collections;
using UnityEngine;

/// <summary>
/// The score screen after a lost level; it fades in over the stopped level.
/// </summary>
public class UILosePanel : UIScorePanel
{
  #region Public Instance Properties

  public override UIPanelType PanelType
  {
    get { return UIPanelType.UILosePanel; }
  }

  #endregion

  #region Unity Editor Fields

  public float fadeInSpeed = 2.0f;

  #endregion

  #region Public Methods

  /// <summary>
  /// Counted in real time: the game may be paused under the score screen.
  /// </summary>
  public override void PlayAnimation()
  {
    StopAllCoroutines();
    StartCoroutine(FadeIn());
  }

  #endregion

  private IEnumerator FadeIn()
  {
    SetAlpha(0.0f);
    while (Alpha < 1.0f)
    {
      yield return null;
      SetAlpha(Mathf.Min(Alpha + RealTime.deltaTime * fadeInSpeed, 1.0f));
    }
  }
}
