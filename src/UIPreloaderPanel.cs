/*
 * Drives the start-up loading screen. Show brings up the main menu panels and starts a coroutine
 * that waits one frame plus beginSyncingDelay seconds, then syncs the bundle listing. Either
 * outcome of the sync leads to OnStartUpdating, which offers UIUpdatePanel when some bundles are
 * uncached. Confirming caches them, with a retry-or-proceed prompt if caching fails, while
 * skipping reloads the cached listing; both paths end in OnLoadingContentSuccess. The player
 * enters the game only after isSyncingFinished, isCachingFinished and isLoadingFinished are all
 * true, either by tapping the background or automatically from Update once continuationDelay
 * seconds have passed since Awake.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

#region Using Statements

#endregion

/// <summary>
///   Shows content update at start up. If user has uncached bundles - shows update dialog, otherwise continues
///   without updating. On confirmation caches uncached bundles, then waits for tap (or timeout) to enter the game.
/// </summary>
public class UIPreloaderPanel : UIFadingPanel
{
  #region Public Instance Properties

  public override UIPanelType PanelType
  {
    get { return UIPanelType.UIPreloaderPanel; }
  }

  #endregion

  #region Unity Editor Fields

  public UILabel labelState;
  public UILabel labelDescription;

  /// <summary>
  ///   Задержка перед включением синхронизации при выкл/вкл игры, чтоб успели прочиться все кеши и проч.
  /// </summary>
  public float beginSyncingDelay = 1f;

  public float blackScreenFadeDelay = 1f;
  public float blackScreenFadeSpeed = 1f;
  /// <summary>
  /// Speed and delay handed to StartFading when the panel fades out before the map is shown.
  /// </summary>
  public float backgroundFadeSpeed = 1f;
  public float backgroundFadeDelay;

  /// <summary>
  /// Passed to AudioController.PlayMenuMusic when the player enters the map rather than a level.
  /// </summary>
  public float playMenuMusicDelay = 5f;

  /// <summary>
  /// Measured in seconds from Awake, not from the end of loading; after it CheckForAutoContinuation
  /// enters the game without a tap.
  /// </summary>
  public float continuationDelay = 4f;

  #endregion

  #region Private Fields

  /// <summary>
  /// These three stage flags gate OnBackground, and all must be true before a tap or the timeout
  /// can continue.
  /// </summary>
  private bool isSyncingFinished;
  private bool isCachingFinished;
  private bool isLoadingFinished;
  /// <summary>
  /// Set once continuing starts, so the auto-continuation in Update does not call OnBackground a
  /// second time.
  /// </summary>
  private bool isContinuing;
  /// <summary>
  /// Set by OnBackground, so the next Hide destroys this panel and unpauses the game; before that,
  /// Hide only hides the panel.
  /// </summary>
  private bool destroyOnHide;

  private EventListener backgroundEventListener;

  private DateTime loadingStartTime;

  #endregion

  #region Public Methods

  public override void Show()
  {
    // This guard keeps a second Show from starting another sync coroutine.
    if (IsShown)
    {
      return;
    }
    base.Show();

    // Определяем какие панели включить (блюр, цветная или черная заставка и тд.)
    UIManager.CacheMainMenuPanels();
    UIManager.ShowMainMenuPanels();
    XTDAnalytics.StartedGameLoading();
    StartCoroutine(BeginSyncingBundleListing());
  }

  public override void Hide()
  {
    base.Hide();
    if (destroyOnHide)
    {
      UIManager.DestroyPanel(this);

      GameManager.PauseGame(false);
    }
  }

  #endregion

  #region Input Handle

  public override void OnEscape()
  {
    if (!isSyncingFinished || !isCachingFinished || !isLoadingFinished)
    {
      return;
    }
  }

  #endregion

  #region Unity Methods

  protected override void Awake()
  {
    base.Awake();

    backgroundEventListener = EventListener.Get(background.gameObject);
    // Subscribed here and removed in OnBackground, so a tap can enter the game at most once.
    backgroundEventListener.onClick += OnBackground;

    labelState.text = LanguageManager.GetText("MainMenu", "Loading");
    labelDescription.text = LanguageManager.GetText("MainMenu", "Headphones");

    // Start point for the auto-continue timer checked in CheckForAutoContinuation.
    loadingStartTime = DateTime.Now;
  }

  protected override void Update()
  {
    base.Update();
    CheckForAutoContinuation();
  }

  #endregion

  #region Sync Listing

  private IEnumerator BeginSyncingBundleListing()
  {
    // Yields one frame and then waits beginSyncingDelay seconds, so syncing never begins inside
    // the Show call itself.
    yield return null;
    yield return StartCoroutine(Utilities.WaitForSeconds(beginSyncingDelay));
    OnStartSyncingBundlesListing();
  }

  private void OnStartSyncingBundlesListing()
  {
    isSyncingFinished = false;

    // Hide bluredPanels
    UIManager.HideMainMenuPanels();

    // The same method is passed as both callbacks, so sync success and sync failure both go on to
    // the update check.
    BundleManager.SyncBundleListing(
      OnStartUpdating,
      OnStartUpdating);
  }

  private void OnStartUpdating()
  {
    // When everything is already cached, the update dialog is skipped and OnSkipCachingContent
    // continues directly.
    if (!BundleManager.IsAllBundlesCached)
    {
      UIUpdatePanel.Show(
        BundleManager.GetUncachedBundlesSize(),
        OnStartCachingContent,
        OnSkipCachingContent);
    }
    else
    {
      OnSkipCachingContent();
    }
  }

  #endregion

  #region Show Update Panel

  private void OnStartCachingContent()
  {
    // The synced listing is saved before caching. IsAllBundlesCached is read again because this
    // method also runs on a retry; if nothing is left to cache, success is reported at once.
    BundleManager.SaveListing();

    isSyncingFinished = true;

    isCachingFinished = BundleManager.IsAllBundlesCached;
    if (!isCachingFinished)
    {
      BundleManager.CacheAllBundles(
        OnCachingContentSuccess,
        OnCachingContentFail);
    }
    else
    {
      OnCachingContentSuccess();
    }
  }

  private void OnSkipCachingContent()
  {
    // если прервали обновление - перечитываем листинг из закешенных бандлов
    BundleManager.ReloadListing();

    isSyncingFinished = true;

    OnCachingContentSuccess();
  }

  private void OnCachingContentSuccess()
  {
    isCachingFinished = true;
    OnStartLoadingContent();
  }

  private void OnCachingContentFail()
  {
    // The second button calls OnCachingContentSuccess, so the player can go on even though caching
    // failed.
    UIMessageBoxPanel.ShowWithBothButtons(
      LanguageManager.GetText("MainMenu", "CachingFail"),
      this,
      OnTryCachingContentAgain,
      OnCachingContentSuccess);
  }

  private void OnTryCachingContentAgain()
  {
    // Clearing the flag keeps background taps ignored while the retry runs; the listing is saved
    // again along the way.
    isCachingFinished = false;
    OnStartCachingContent();
  }

  #endregion

  #region Loading Content

  private void OnStartLoadingContent()
  {
    OnLoadingContentSuccess();
  }

  private void OnLoadingContentSuccess()
  {
    // This is the last of the three flags to be set; from here a tap or the timeout can continue.
    isLoadingFinished = true;

    labelState.text = LanguageManager.GetText("Tutorials", "Continue");
    XTDAnalytics.StartedGameLoaded();
  }

  private void OnLoadingContentFail()
  {
    UIMessageBoxPanel.ShowWithBothButtons(
      LanguageManager.GetText("MainMenu", "LoadingFail"),
      this,
      OnTryLoadingContentAgain,
      OnLoadingContentSuccess);
  }

  private void OnTryLoadingContentAgain()
  {
    isLoadingFinished = false;
    OnStartLoadingContent();
  }

  private void UpdateLoadingBar()
  {
  }

  #endregion

  #region Background

  private void OnBackground()
  {
    if (!isSyncingFinished || !isCachingFinished || !isLoadingFinished)
    {
      // Если игра очень быстро загружается , то тап по бекграунду врет тап по кнопке MAP, как элемент заглушка стоит перед бекграундом для понимания.
      return;
    }

    // Unsubscribing and setting isContinuing before anything else stops a second tap or the
    // timeout from running this again.
    backgroundEventListener.onClick -= OnBackground;
    isContinuing = true;
    destroyOnHide = true;
    // Прячем надпись CONTINUE
    labelState.cachedGameObject.SetActive(false);

    // A profile whose current level is at or before the first level goes straight into that level.
    // All three start-game analytics events are sent together on this path.
    if (ProfileManager.CurrentProfile != null &&
        ProfileManager.CurrentProfile.CurrentLevelInfo.IsLessOrEqualTo(RegionManager.GetFirstLevelInfo()))
    {
      XTDAnalytics.StartedGameLoading();
      XTDAnalytics.StartedGameLoaded();
      XTDAnalytics.StartedGameEntered();

      GameManager.LoadLevel(
        ProfileManager.CurrentProfile.CurrentLevelInfo,
        true);
    }
    else
    {
      // Otherwise the panel fades from its current Alpha to 0, and the map is shown beneath it
      // with the intro sound and menu music.
      StartFading(
        Alpha,
        0,
        backgroundFadeSpeed,
        backgroundFadeDelay,
        true);

      AudioController.PlayIntroSound();
      AudioController.PlayMenuMusic(playMenuMusicDelay);

      UIManager.ShowBelow(UIPanelType.UIMapPanel, this);

      XTDAnalytics.StartedGameEntered();
    }
  }

  #endregion

  #region Auto Continuation

  private void CheckForAutoContinuation()
  {
    // Nothing more needs checking once OnBackground has begun continuing.
    if (isContinuing)
    {
      return;
    }

    if (isLoadingFinished)
    {
      // Example: with continuationDelay 4, if loading finished 6 seconds after Awake, the first
      // Update after that calls OnBackground; if it finished after 1 second, the call comes about
      // 3 seconds later.
      if ((DateTime.Now - loadingStartTime).TotalSeconds > continuationDelay)
      {
        OnBackground();
      }
    }
  }

  #endregion

  #region Clean Up

  protected override void OnDestroy()
  {
    // Only a UITexture background has a texture to unload; other widget types are skipped.
    UITexture backgroundTexture = background as UITexture;
    if (backgroundTexture != null)
    {
      UnityEngine.Resources.UnloadAsset(backgroundTexture.mainTexture);
    }

    base.OnDestroy();
  }

  #endregion
}
