/*
 * Abstract base for end-of-level score panels. Start shows the panel, and Show also hides the
 * building panel. Blur raises the static OnShowPanel event, which the skills and tooltip panels
 * use to hide themselves. The map button gives the Everyplay panel the level number, stars and
 * health so it can stop a recording before the map loads. The videos button opens that panel with
 * temporary metadata.
 */
using System;
using Assets.Scripts.UI.Panels;
using UnityEngine;

public abstract class UIScorePanel : UIBasePanel
{
  private UIEveryplayPanel _cachedEveryplayPanel;

  /// <summary>
  /// Looked up from UIManager on first use, and again on each access while the lookup returns null.
  /// </summary>
  internal UIEveryplayPanel cachedEveryplayPanel
  {
    get
    {
      if (_cachedEveryplayPanel == null)
      {
        _cachedEveryplayPanel = UIManager.GetPanel<UIEveryplayPanel>();
      }
      return _cachedEveryplayPanel;
    }
  }

  #region Static Events and Delegates

  /// <summary>
  /// These events are static, so subscribers must remove their handlers when destroyed or they stay
  /// attached across panel instances.
  /// </summary>
  public static event Action OnShowPanel;
  public static event Action OnHidePanel;

  #endregion

  #region Unity Editor Fields

  [SerializeField]
  private UIButton buttonVideos;
  public UIButton buttonMap;
  public UIButton buttonRestart;
  public UIButton buttonUpgrades;

  public AudioClip onShowSound;
  public float onShowSoundVolume = 1.0f;

  #endregion

  #region Public Methods

  public override void Show()
  {
    base.Show();

    // NOTE: Sometimes create tower and earn tower panels alive together here
    UIBuildingPanel.Hide(false);
  }

  public void Blur()
  {
    if (OnShowPanel != null)
    {
      OnShowPanel();
    }
  }

  [ContextMenu("PlayAnimation")]
  public virtual void PlayAnimation()
  {
  }

  public void PlaySound()
  {
    // Music stops even when no show sound is set.
    AudioController.StopMusic();
    if (onShowSound != null)
    {
      AudioController.PlaySound(onShowSound, onShowSoundVolume);
    }
  }

  #endregion

  #region Call Backs

  public virtual void OnMap()
  {
    var metaData = new UIEveryplayPanel.EveryplayMetaData(
      GameManager.LastLoadedLevelInfo.RealLevelNumber,
      starsAtEndOfLevel, healthAtEndOfLevel);
    // When StopRecordingIfNeeded returns true, the map is loaded later by
    // LoadMainMenuAfterRecordingStopped; when it returns false, the map loads right away.
    if (!cachedEveryplayPanel.StopRecordingIfNeeded(LoadMainMenuAfterRecordingStopped, metaData))
    {
      GameManager.LoadMainMenu(UIPanelType.UIMapPanel);
    }
  }

  void LoadMainMenuAfterRecordingStopped()
  {
    GameManager.LoadMainMenu(UIPanelType.UIMapPanel);
  }

  public virtual void OnRestart()
  {
    LevelInfo lastLevel = GameManager.LastLoadedLevelInfo;
    // Without a previously loaded level, restart does nothing.
    if (lastLevel != null)
    {
      GameManager.RestartLevel(true);
      return;
    }

  }

  public void OnUpgrade()
  {
    UIManager.ShowInstead(UIPanelType.UIUpgradeTowerPanel, this);
  }

  #endregion

  #region Unity Methods

  protected virtual void ButtonsInit()
  {
    // Subclasses that override ButtonsInit must call the base version, or the videos button gets
    // no click handler; OnDestroy removes the handler.
    EventDelegate.Add(buttonVideos.onClick, OnOpenVideos);
   }

  protected override void Awake()
  {
    base.Awake();

    ButtonsInit();
  }

  protected override void Start()
  {
    base.Start();

    Show();
  }

  protected override void OnDestroy()
  {
   
    EventDelegate.Remove(buttonVideos.onClick, OnOpenVideos);
    base.OnDestroy();
  }

  /// <summary>
  /// Empty override, so the base Update does not run for score panels.
  /// </summary>
  protected override void Update()
  {
  }
  #endregion
  #region Events

  protected int healthAtEndOfLevel;
  protected int starsAtEndOfLevel; 

  public void OnOpenVideos()
  {
    // Stars are 0 here, and health is read from the running level controller.
    var metaData = new UIEveryplayPanel.EveryplayMetaData(
   GameManager.LastLoadedLevelInfo.RealLevelNumber,
      0, GlobalManager.currentLevelController.Health);
    
    cachedEveryplayPanel.SetTemporaryMetaData(metaData);
    cachedEveryplayPanel.ShowAboveAll();

  }
  #endregion
}
