/*
 * Runs the game's flow between the main menu, a shared loading scene and level scenes, and also
 * handles pause, time scale, win, lose and saving. Each transition starts with a fade-in whose end
 * callback opens the loading scene. OnLevelWasLoaded then dispatches on the scene name: the
 * loading scene unloads resources and starts the real load, and the arrival of the menu or a level
 * sets up panels and fades out. Static fields carry the target level, loading mode and flags
 * across scene switches, and one-shot fade callbacks chain each step to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameManager : MonoSingleton<GameManager> {
    public enum GameState {
        MainMenu,
        Loading,
        Playing,
        WinScreen,
        LoseScreen
    }

    private enum LoadingType {
        Successively,
        Asynchronously
    }

    private enum SceneType {
        MainMenu,
        Level
    }

    /// <summary>
    /// Compared against Application.loadedLevelName to tell the menu and loading scenes apart from
    /// level scenes.
    /// </summary>
    private const string MAIN_MENU_SCENE_NAME = "MainMenu";
    private const string LOADING_SCENE_NAME = "Loading";

    /// <summary>
    /// Timing values passed to UIFadingPanel fades; the pause value is only used on the fades that
    /// run after a scene has arrived.
    /// </summary>
    private const float ON_LOADING_FADE_SPEED = 1.0f;
    private const float ON_LOADING_FADE_PAUSE = 0.5f;

    /// <summary>
    /// Static so they survive the scene switches below. The two loading flags gate StartLevel and
    /// the menu-arrival handler.
    /// </summary>
    private static bool isGamePaused;
    private static bool isGameAccelerated;
    private static bool isLevelStarted;
    private static bool isLoadingLevel;
    private static bool isLoadingMainMenu;
    private static bool hasInternetConnection;

    private static GameState gameState;
    private static SceneType sceneType;
    private static LoadingType loadingType;
    private static LevelInfo lastLoadedLevelInfo;
    /// <summary>
    /// Panel shown once the menu finishes loading; LoadMainMenu overwrites it on every call.
    /// </summary>
    private static UIPanelType mainMenuStartPanel = UIPanelType.UIMapPanel;

    private UILoadingPanel loadingPanel;
    private UIFadingPanel fadingPanel;
    /// <summary>
    /// asyncOperation, isLoaded and isLoadingBannerShown feed the per-frame Loading poll. isLoaded
    /// starts true so the poll stays idle until OnStartLoadingProcess clears it.
    /// </summary>
    private AsyncOperation asyncOperation;
    private bool isLoadingBannerShown;
    private bool isLoaded = true;

    /// <summary>
    /// Address probed by CheckConnect. On success the result is hasInternetAccess itself, so
    /// setting it false reports no connection even when the request succeeds.
    /// </summary>
    public string testInternetUrl = Build.BundlesListingUrl;
    public bool hasInternetAccess = true;

    public static event Action onUpdate;
    public static event Action<bool> onApplicationPause;

    /// <summary>
    /// Looks for an existing GameManager in the open scene before creating a new GameObject that
    /// carries one, so static entry points can reach the instance from any scene.
    /// </summary>
    public static GameManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(GameManager)) as GameManager;
                if (instance == null) {
                    GameObject singleton = new GameObject("GameManager");
                    singleton.AddComponent<GameManager>();
                }
            }
            return instance;
        }
    }

    public static GameState CurrentGameState {
        get { return gameState; }
    }

    public static event Action<LevelInfo> LevelCompleted;

    public static bool IsGamePaused {
        get { return isGamePaused; }
        private set {
            isGamePaused = value;
            UpdateTimeScale();
        }
    }

    public static bool IsGameAccelerated {
        get { return isGameAccelerated; }
        private set {
            isGameAccelerated = value;
            UpdateTimeScale();
        }
    }

    public static bool IsLevelStarted {
        get { return isLevelStarted; }
    }

    public static bool IsLoadingLevel {
        get { return isLoadingLevel; }
    }

    public static bool IsLoadingMainMenu {
        get { return isLoadingMainMenu; }
    }

    /// <summary>
    /// Resolved lazily and cached once non-null. It tries the level matching the open scene name,
    /// then the profile's last played level, then the first level. LoadLevel replaces the cached
    /// value directly.
    /// </summary>
    public static LevelInfo LastLoadedLevelInfo {
        get {
            if (lastLoadedLevelInfo == null) {
                lastLoadedLevelInfo = RegionManager.GetLevelInfo(Application.loadedLevelName);
                if (lastLoadedLevelInfo == null && ProfileManager.CurrentProfile != null) {
                    lastLoadedLevelInfo = ProfileManager.CurrentProfile.LastPlayedLevelInfo;
                }
                if (lastLoadedLevelInfo == null) {
                    lastLoadedLevelInfo = RegionManager.GetFirstLevelInfo();
                }
            }
            return lastLoadedLevelInfo;
        }
    }

    public static bool HasInternetConnection {
        get { return hasInternetConnection; }
    }

    /// <summary>
    /// Outside the menu and loading scenes this reports the area of the cached level rather than
    /// the scene name.
    /// </summary>
    public static string CurrentArea {
        get {
            string levelName = Application.loadedLevelName;
            if (levelName == MAIN_MENU_SCENE_NAME || levelName == LOADING_SCENE_NAME || LastLoadedLevelInfo == null) {
                return levelName;
            }
            return LastLoadedLevelInfo.Area;
        }
    }

    private UILoadingPanel LoadingPanel {
        get {
            if (loadingPanel == null) {
                loadingPanel = UIManager.GetPanel<UILoadingPanel>();
            }
            return loadingPanel;
        }
    }

    private UIFadingPanel FadingPanel {
        get {
            if (fadingPanel == null) {
                fadingPanel = UIManager.GetPanel<UIFadingPanel>();
            }
            return fadingPanel;
        }
    }

    /// <summary>
    /// Sets the pause of the game.
    /// </summary>
    /// <param name="isPaused">If set to <c>true</c> is paused, otherwise <c>false</c>.</param>
    public static void PauseGame(bool isPaused) {
        IsGamePaused = isPaused;
    }

    /// <summary>
    /// Sets the acceleration of the game.
    /// </summary>
    /// <param name="isAccelerated">If set to <c>true</c> is accelerated, otherwise <c>false</c>.</param>
    public static void AccelerateGame(bool isAccelerated) {
        IsGameAccelerated = isAccelerated;
    }

    /// <summary>
    /// Wins the game.
    /// </summary>
    /// <param name="aLifePoints">A life points.</param>
    /// <param name="aStarNumber">A star number.</param>
    public static void WinGame(int aLifePoints, int aStarNumber) {
        // Order matters here. State and analytics come first, then profile progress and the
        // LevelCompleted event, then the win panel, and finally SaveAllData, so the progress just
        // recorded is included in the save.
        gameState = GameState.WinScreen;
        XTDAnalytics.LevelCompleted();

        // Passed to the panel as 0 when no level or profile is available.
        int rewardGems = 0;
        LevelInfo levelInfo = LastLoadedLevelInfo;
        if (levelInfo != null && ProfileManager.CurrentProfile != null) {
            rewardGems = levelInfo.RewardGems;
            ProfileManager.CurrentProfile.ReceiveExperience(levelInfo, aStarNumber);
            ProfileManager.CurrentProfile.SetLastPassedLevel(levelInfo);
            ProfileManager.CurrentProfile.UpdateAsLastPassedLevel();

            if (LevelCompleted != null) {
                LevelCompleted(levelInfo);
            }
        }

        UIWinPanel winPanel = UIManager.GetPanel<UIWinPanel>();
        if (winPanel != null) {
            winPanel.Blur();
            winPanel.Init(aLifePoints, aStarNumber, rewardGems);
            winPanel.ShowAboveAll();
            winPanel.PlaySound();
            winPanel.PlayAnimation();
        }

        SaveAllData();
    }

    /// <summary>
    /// Loses the game.
    /// </summary>
    public static void LoseGame() {
        // Unlike WinGame, no experience or passed level is recorded; the profile only gets
        // UpdateAsLastPassedLevel before saving.
        gameState = GameState.LoseScreen;
        XTDAnalytics.LevelFailed();

        if (ProfileManager.CurrentProfile != null) {
            ProfileManager.CurrentProfile.UpdateAsLastPassedLevel();
        }

        UILosePanel losePanel = UIManager.GetPanel<UILosePanel>();
        if (losePanel != null) {
            losePanel.Blur();
            losePanel.ShowAboveAll();
            losePanel.PlaySound();
            losePanel.PlayAnimation();
        }

        SaveAllData();
    }

    /// <summary>
    /// Updates the profile.
    /// </summary>
    public static void UpdateProfile() {
        if (Instance == null) {
            return;
        }

        Instance.UpdateCurrentProfile();
    }

    /// <summary>
    /// Starts the level.
    /// </summary>
    public static void StartLevel() {
        // Ignored while a LoadLevel sequence is running, because that sequence ends in
        // OnLevelStarted by itself. It therefore only takes effect when a level scene is entered
        // without LoadLevel, as when LevelController.Start calls it.
        if (Instance == null || IsLevelStarted || IsLoadingLevel) {
            return;
        }

        UIManager.ShowHudPanels();
        Instance.OnLevelStarted();
    }

    /// <summary>
    /// Loads the main menu.
    /// </summary>
    /// <param name="aStartPanelType">A start panel type.</param>
    public static void LoadMainMenu(UIPanelType aStartPanelType = UIPanelType.UIMapPanel) {
        if (Instance == null) {
            return;
        }

        // Time stops at once while the screen fades. OnLevelWasLoaded and OnLevelStarted unpause
        // it later.
        PauseGame(true);
        mainMenuStartPanel = aStartPanelType;

        if (Instance.FadingPanel != null) {
            isLoadingMainMenu = true;
            // The trailing true registers the callback as one-shot, so it fires on this fade-in
            // only.
            EventDelegate.Add(Instance.FadingPanel.onEndFadingIn, Instance.OnBeginLoadingMainMenu, true);
            Instance.FadingPanel.ShowAboveAll();
            UIFadingPanel.FadeAboveAll(1.0f, ON_LOADING_FADE_SPEED, 0.0f, false);
        }

        XTDAnalytics.LevelQuit();
    }

    /// <summary>
    /// Loads the level with level info.
    /// </summary>
    /// <param name="aLevelInfo">A level info.</param>
    public static void LoadLevel(LevelInfo aLevelInfo, bool showLoadingProgress = true) {
        if (Instance == null) {
            return;
        }

        // A null level, or any exception while setting up the fade, falls back to the main menu
        // with the level-loading flag cleared.
        try {
            if (aLevelInfo != null) {
                PauseGame(true);
                lastLoadedLevelInfo = aLevelInfo;
                isLoadingLevel = true;
                // Showing progress selects the asynchronous path with the loading panel; otherwise
                // the scene is loaded in one step behind the fade.
                loadingType = showLoadingProgress ? LoadingType.Asynchronously : LoadingType.Successively;

                if (Instance.FadingPanel != null) {
                    // When the fade-in ends, OnBeginLoadingLevel switches to the loading scene.
                    // The level info and mode set above are static, so they are still available
                    // there.
                    EventDelegate.Add(Instance.FadingPanel.onEndFadingIn, Instance.OnBeginLoadingLevel, true);
                    UIFadingPanel.FadeAboveAll(0.0f, 1.0f, ON_LOADING_FADE_SPEED, 0.0f, false);
                }
            }
            else {
                isLoadingLevel = false;
                LoadMainMenu();
            }
        }
        catch (Exception e) {
            XTDDebug.LogException(e);

            isLoadingLevel = false;
            LoadMainMenu();
        }
    }

    /// <summary>
    /// Restarts the level.
    /// </summary>
    public static void RestartLevel(bool showLoadingProgress = true) {
        if (Instance == null) {
            return;
        }

        // Reloads the cached level through the full fading sequence.
        LoadLevel(LastLoadedLevelInfo, showLoadingProgress);
        XTDAnalytics.LevelRestart();
    }

    /// <summary>
    /// Loads the next level.
    /// </summary>
    public static void LoadNextLevel(bool showLoadingProgress = true) {
        if (Instance == null) {
            return;
        }

        LevelInfo levelInfo = RegionManager.GetNextLevelInfo(LastLoadedLevelInfo);
        // When the next level equals the current one, the menu is loaded instead of reloading the
        // same level.
        if (levelInfo.IsEqualTo(LastLoadedLevelInfo)) {
            LoadMainMenu();
        }
        else {
            LoadLevel(levelInfo, showLoadingProgress);
        }
    }

    /// <summary>
    /// Updates the managers.
    /// </summary>
    public static void UpdateManagers() {
        // Reloads every data manager and then the settings. It then rebuilds only the map and
        // upgrade panels that currently exist, and finally refreshes the profile.
        LanguageManager.LoadLanguages();
        GameEventManager.LoadActions();
        DamageManager.Load();
        RegionManager.Load();
        MobManager.Load();
        SkillManager.Load();
        TowerManager.Load();
        TowerTree.Load();
        UpgradeManager.Load();

        MainSettings.Load();

        if (UIManager.HasPanel(UIPanelType.UIMapPanel)) {
            UIManager.GetPanel<UIMapPanel>().GenerateMaps();
        }

        if (UIManager.HasPanel(UIPanelType.UIUpgradeSkillPanel)) {
            UIManager.GetPanel<UIUpgradeSkillPanel>().GenerateLists();
        }

        if (UIManager.HasPanel(UIPanelType.UIUpgradeTowerPanel)) {
            UIManager.GetPanel<UIUpgradeTowerPanel>().GenerateLists();
        }

        UpdateProfile();
    }

    /// <summary>
    /// Saves all data.
    /// </summary>
    public static void SaveAllData() {
        // Called on win, on lose, before every resource unload, on quit and when the application
        // is paused.
        ProfileManager.SaveProfiles();
        MainSettings.Save();
        XTDDebug.SaveLog();
    }

    private static void UpdateTimeScale() {
        // Pause takes precedence over acceleration: paused gives 0, otherwise accelerationRatio
        // when accelerated, else standardRatio. Both property setters call this, so changing
        // either flag reapplies the scale.
        Time.timeScale = isGamePaused ? 0.0f : isGameAccelerated ? ConstantManager.accelerationRatio : ConstantManager.standardRatio;
    }

    protected override void Init() {
        DOTween.Init();

        XTDSerializer.SetEnvironmentVariables();

        // Going through the setters resets Time.timeScale to the standard ratio at startup.
        IsGamePaused = false;
        IsGameAccelerated = false;

        // Keeps this object, and the fade callbacks that point at it, alive across the scene
        // switches below.
        DontDestroyOnLoad(this);
        MainSettings.Load();
        ProfileManager.LoadProfiles();
    }

    public void CheckConnect(Action show) {
        StartCoroutine(CheckConnectionBeforeBuy(show));
    }

    /// <summary>
    /// Sets hasInternetConnection from a request to testInternetUrl. It calls show on both
    /// outcomes, after the flag is set, so the callback reads the fresh value.
    /// </summary>
    IEnumerator CheckConnectionBeforeBuy(Action show) {
        var www = new WWW(testInternetUrl);
        yield return www;

        if (!String.IsNullOrEmpty(www.error)) {
            hasInternetConnection = false;
            show();
            www.Dispose();
        }
        else {
            hasInternetConnection = hasInternetAccess;
            show();
            www.Dispose();
        }
    }

    /// <summary>
    /// Runs on entering the loading scene. It saves first, then stops music, destroys the loading
    /// panels and clears cached resources.
    /// </summary>
    private static void UnloadResources() {
        SaveAllData();

        AudioController.StopMusic();
        UIManager.DestroyAllPanels(UIManager.LoadingPanels);
        ResourcesManager.ClearAll();
    }

    private void UpdateCurrentProfile() {
        if (ProfileManager.CurrentProfile != null) {
            ProfileManager.CurrentProfile.SetLastPlayedLevel(LastLoadedLevelInfo);
            // The scene type is taken from whether the open scene is a known level.
            sceneType = RegionManager.HasLevel(Application.loadedLevelName) ? SceneType.Level : SceneType.MainMenu;
            ProfileManager.CurrentProfile.Update();
        }
    }

    private void OnBeginLoadingMainMenu() {
        OnBeginLoading(SceneType.MainMenu);
    }

    private void OnBeginLoadingLevel() {
        OnBeginLoading(SceneType.Level);
    }

    /// <summary>
    /// Stores the destination in the static sceneType and opens the loading scene; OnLevelWasLoaded
    /// reads sceneType when that scene arrives.
    /// </summary>
    private void OnBeginLoading(SceneType aSceneType) {
        gameState = GameState.Loading;
        sceneType = aSceneType;

        Application.LoadLevel(LOADING_SCENE_NAME);
    }

    private void OnLoadMainMenu() {
        // The flags are reset here because this is also the fallback when a level can't be loaded.
        // isLoadingMainMenu must be true for OnMainMenuWasLoaded to continue.
        isLoadingMainMenu = true;
        isLevelStarted = false;
        isLoadingLevel = false;
        UnloadResources();
        Application.LoadLevel(MAIN_MENU_SCENE_NAME);
    }

    private void OnMainMenuWasLoaded() {
        // Only continues when the menu was reached through the loading sequence; a menu scene
        // opened any other way gets no panel setup here.
        if (!isLoadingMainMenu) {
            return;
        }

        isLoadingMainMenu = false;
        UIManager.CacheMainMenuPanels();
        UIManager.ShowMainMenuPanels();

        // The start panel and menu music are set up as the fade-out begins, after the menu panels
        // have been cached.
        EventDelegate.Add(FadingPanel.onBeginFadingOut, Instance.OnStartMainMenu, true);
        UIFadingPanel.FadeAboveAll(0.0f, ON_LOADING_FADE_SPEED, ON_LOADING_FADE_PAUSE, true);
    }

    private void OnStartMainMenu() {
        gameState = GameState.MainMenu;
        UpdateProfile();

        UIManager.HideMainMenuPanels();
        UIManager.ShowBelowAll(mainMenuStartPanel);
        AudioController.PlayMenuMusic();
    }

    private void OnLoadLevel() {
        isLevelStarted = false;
        UnloadResources();

        // Both modes load the level's bundle first and differ only in which callback continues on
        // success. On failure, OnFailLoadLevelFromBundle takes over.
        switch (loadingType) {
            case LoadingType.Successively:
                BundleManager.LoadLevelBundle(lastLoadedLevelInfo, Instance.OnLoadLevelSuccessively, Instance.OnFailLoadLevelFromBundle);
                break;
            case LoadingType.Asynchronously:
                BundleManager.LoadLevelBundle(lastLoadedLevelInfo, Instance.OnLoadLevelAsynchronously, Instance.OnFailLoadLevelFromBundle);
                break;
        }
    }

    private void OnFailLoadLevelFromBundle() {
        // Falls back to a scene built into the player when the bundle can't be loaded; if no such
        // scene exists, the menu is loaded.
        if (Build.HasScene(lastLoadedLevelInfo.Scene)) {
            switch (loadingType) {
                case LoadingType.Successively:
                    Instance.OnLoadLevelSuccessively();
                    break;
                case LoadingType.Asynchronously:
                    Instance.OnLoadLevelAsynchronously();
                    break;
            }
        }
        else {
            OnLoadMainMenu();
        }
    }

    private void OnLoadLevelSuccessively() {
        Application.LoadLevel(lastLoadedLevelInfo.Scene);
    }

    private void OnLevelWasLoadedSuccessively() {
        // The scene is already open, so its bundle is released before the panels are cached and
        // shown under the fade.
        BundleManager.UnloadLevelBundle(lastLoadedLevelInfo);

        UIManager.CacheLevelPanels();
        UIManager.ShowLevelPanels();

        // As the fade-out begins, the level panels give way to the HUD; when it ends, the level
        // starts, which resumes time.
        EventDelegate.Add(FadingPanel.onBeginFadingOut, Instance.OnStartLoadedLevel, true);
        EventDelegate.Add(FadingPanel.onEndFadingOut, Instance.OnLevelStarted, true);

        UIFadingPanel.FadeAboveAll(0.0f, ON_LOADING_FADE_SPEED, ON_LOADING_FADE_PAUSE, true);
    }

    private void OnLoadLevelAsynchronously() {
        // The loading panel is placed under the fading panel at full opacity, so the fade-out
        // reveals it. The scene load itself only starts once that fade has ended.
        if (FadingPanel != null) {
            if (LoadingPanel != null) {
                LoadingPanel.SetAlpha(1.0f);
                LoadingPanel.ShowBelow(FadingPanel);
                LoadingPanel.Reset();
            }

            EventDelegate.Add(FadingPanel.onEndFadingOut, Instance.OnStartLoadingProcess, true);
            UIFadingPanel.FadeAboveAll(0.0f, ON_LOADING_FADE_SPEED, ON_LOADING_FADE_PAUSE, true);
        }
    }

    private void OnLevelWasLoadedAsynchronously() {
        // In this mode the fade and the level start are driven from Loading, so only the bundle
        // and panel work happens on arrival.
        BundleManager.UnloadLevelBundle(lastLoadedLevelInfo);

        UIManager.CacheLevelPanels();
        UIManager.ShowLevelPanels();
    }

    private void OnStartLoadedLevel() {
        UIManager.HideLevelPanels();
        UIManager.ShowHudPanels();
    }

    private void OnStartLoadingProcess() {
        // Clearing isLoaded lets the Loading poll in Update take over from here.
        asyncOperation = Application.LoadLevelAsync(lastLoadedLevelInfo.Scene);
        isLoaded = false;
        isLoadingBannerShown = false;
    }

    private void OnLoadingFinished() {
        // Clears the loading flag, then fades the loading panel out with the same HUD and start
        // callbacks used by the one-step path, and calls BlockScreen with 2.
        isLoadingLevel = false;
        EventDelegate.Add(LoadingPanel.onBeginFadingOut, Instance.OnStartLoadedLevel, true);
        EventDelegate.Add(LoadingPanel.onEndFadingOut, Instance.OnLevelStarted, true);
        LoadingPanel.StartFading(1.0f, 0.0f, ON_LOADING_FADE_SPEED, 0.0f, true);
        UIManager.BlockScreen(2.0f);
    }

    private void OnLevelWasLoaded(int aLevelIndex) {
        // Unity calls this after every scene load. Time is reset and game events are disabled on
        // each arrival; OnLevelStarted enables them again.
        IsGamePaused = false;
        IsGameAccelerated = false;
        GameEventManager.Enable(false);

        // Dispatches on the scene just opened. The loading scene continues toward the stored
        // destination, the menu scene finishes menu loading, and a known level scene finishes
        // level loading for the current mode. Any other scene gets only the reset above.
        if (Application.loadedLevelName == LOADING_SCENE_NAME) {
            switch (sceneType) {
                case SceneType.MainMenu:
                    OnLoadMainMenu();
                    break;
                case SceneType.Level:
                    OnLoadLevel();
                    break;
            }
        }
        else if (Application.loadedLevelName == MAIN_MENU_SCENE_NAME) {
            OnMainMenuWasLoaded();
        }
        else if (RegionManager.HasLevel(Application.loadedLevelName)) {
            switch (loadingType) {
                case LoadingType.Successively:
                    OnLevelWasLoadedSuccessively();
                    break;
                case LoadingType.Asynchronously:
                    OnLevelWasLoadedAsynchronously();
                    break;
            }
        }
    }

    private void OnLevelStarted() {
        // Final step of every level start: the state becomes Playing and time resumes. In play
        // mode, game events are also enabled and the Begin event is sent.
        gameState = GameState.Playing;
        UpdateProfile();
        UIManager.BlockScreen(1.0f);
        PauseGame(false);

        if (Application.isPlaying) {
            GameEventManager.Enable(true);
            GameEventManager.Notify(new GameStateEvent(GameStateEvent.StateTypes.Begin));
            XTDAnalytics.LevelStarted();
        }

        // Set near the end so StartLevel ignores later calls for this level; the loading panel is
        // no longer needed after this point.
        isLevelStarted = true;
        isLoadingLevel = false;
        UIManager.DestroyPanel(LoadingPanel);
    }

    private void Loading() {
        // Idle unless OnStartLoadingProcess cleared isLoaded. The finish branch sets it again, so
        // OnLoadingFinished runs once per load.
        if (isLoaded) {
            return;
        }

        if (asyncOperation == null || asyncOperation.isDone) {
            isLoaded = true;
            asyncOperation = null;
            LoadingPanel.SetProgress(1.0f);
            OnLoadingFinished();
        }
        else {
            // Forwards the AsyncOperation progress to the loading panel each frame.
            LoadingPanel.SetProgress(asyncOperation.progress);

            if (isLoadingBannerShown || asyncOperation.progress <= 0.5f) {
                return;
            }

            isLoadingBannerShown = true;
        }
    }

    private void Update() {
        // Polls the async load before raising onUpdate for subscribers.
        Loading();
        OnUpdate();
    }

    private void OnUpdate() {
        if (onUpdate != null) {
            onUpdate();
        }
    }

    private void OnApplicationQuit() {
        SaveAllData();
    }

    protected override void OnApplicationPause(bool paused) {
        // Saves only when the application goes into the background, then forwards both transitions
        // to subscribers.
        if (paused) {
            SaveAllData();
        }

        if (onApplicationPause != null) {
            onApplicationPause(paused);
        }
    }
}
