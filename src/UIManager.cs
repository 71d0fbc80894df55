/*
 * Keeps one panel per UIPanelType, creating panels on demand from prefabs, and keeps a
 * bottom-to-top stacking list that UpdatePanelsOrder turns into non-overlapping depths. Callers
 * ask for a panel by UIPanelType, or by its class through GetPanel<T>. GetPanel returns the
 * registered panel or instantiates its prefab hidden under uiAnchor; the dictionary itself is
 * filled by AddPanel, which puts each new panel at the bottom of the stack. The Show helpers and
 * the GetUIElement lookup all go through GetPanel, so they may create panels as a side effect,
 * while HasPanel, IsShown and Hide check the dictionary first to avoid that. The manager persists
 * across scene loads, sends Escape to the topmost shown panel, swaps the shared UI font per
 * language, tracks the UI size in root units and measures unscaled time between its own Update,
 * LateUpdate and FixedUpdate calls.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;
using UIElement = UIElementTypes;

/// <summary>
/// All public members are static and reach the component through Instance, so callers need no
/// reference to it; most of them return early or return a default when HasInstance is false.
/// </summary>
public class UIManager : MonoSingleton<UIManager> {
	// ------------------------------------------------------
	// PUBLIC ENUMS
	// ------------------------------------------------------
	public enum UIElementTypes {
		/// <summary>
		/// GetUIElement maps each of these to a button GameObject. The switch buttons share a
		/// branch with SkillUpgradesButton and TowerUpgradesButton, both Quit values return the
		/// panel's buttonMap, and UpgradeButton always yields null.
		/// </summary>
		BuildButton,
		UpgradeButton,
		SealButton,
		SellButton,
		PauseButton,
		WaveButton,
		SkillButton,
		SpeedUpButton,
		SlowDownButton,
		WinScreenContinueButton,
		WinScreenRestartButton,
		WinScreenUpgradesButton,
		WinScreenQuitButton,
		PauseScreenUpgradeButton,
		PauseScreenCloseButton,
		PauseScreenRestartButton,
		PauseScreenQuitButton,
		PauseScreenInfoButton,
		UpgradeSkillBackButton,
		UpgradeSkillUpgradeButton,
		UpgradeSkillSwitchButton,
		UpgradeSkillBuyButton,
		UpgradeSkillResetButton,
		UpgradeTowerBackButton,
		UpgradeTowerUpgradeButton,
		SkillUpgradesButton,
		UpgradeTowerBuyButton,
		TowerUpgradesButton,
		UpgradeTowerSwitchButton,
		UpgradeTowerResetButton,
		HelpMobBackButton,
		HelpMobInfoButton,
		HelpMobSwitchButton,
		HelpMobRegionButton,
		HelpMobLeftPageButton,
		HelpMobRightPageButton,
		HelpTowerBackButton,
		HelpTowerTabButton,
		HelpTowerSwitchButton,
		HelpTowerInfoButton
	};

	public static readonly List<UIPanelType> LoadingPanels = new List<UIPanelType>() {
		UIPanelType.UIFadingPanel,
		UIPanelType.UILoadingPanel
	};

	/// <summary>
	/// Group used by CacheMainMenuPanels, ShowMainMenuPanels and HideMainMenuPanels; the help-tower
	/// panel and both upgrade panels also appear in LevelPanels, so those types are shared between
	/// the two contexts.
	/// </summary>
	public static readonly List<UIPanelType> MainMenuPanels = new List<UIPanelType>() {
		UIPanelType.UIOptionsPanel,
		UIPanelType.UIMapPanel,
		UIPanelType.UILevelPanel,
		UIPanelType.UIUpgradeSkillPanel,
		UIPanelType.UIUpgradeTowerPanel,
		UIPanelType.UIHelpTowerPanel
	};

	/// <summary>
	/// Group used by CacheLevelPanels, ShowLevelPanels and HideLevelPanels; when cached, missing
	/// panels are created in this listed order.
	/// </summary>
	public static readonly List<UIPanelType> LevelPanels = new List<UIPanelType>() {
		UIPanelType.UIMessageBoxPanel,
        UIPanelType.UIHudPanel,
		UIPanelType.UISkillsPanel,
		UIPanelType.UITooltipPanel,
		UIPanelType.UITutorialPanel,
		UIPanelType.UIPausePanel,
		UIPanelType.UIBuildingPanel,
		UIPanelType.UIHelpTowerPanel,
		UIPanelType.UIHelpMobPanel,
		UIPanelType.UIInfoPanel,
		UIPanelType.UILosePanel,
		UIPanelType.UIWinPanel,
		UIPanelType.UIUpgradeSkillPanel,
		UIPanelType.UIUpgradeTowerPanel
	};

	// ------------------------------------------------------
	// PUBLIC FIELDS
	// ------------------------------------------------------
	public GameObject uiAnchor;
	/// <summary>
	/// Input blocker driven by BlockScreen and UnblockScreen.
	/// </summary>
	public UIBlockPanel uiBlockPanel;
	public UICamera uiCamera;
	/// <summary>
	/// Its activeHeight is the vertical size, in UI units, that CalculateScreenSize scales the
	/// screen to.
	/// </summary>
	public UIRoot uiRoot;
	/// <summary>
	/// UpdateFont points uiMainFontReference's replacement at the font for the current language,
	/// falling back to uiMainFontDefault, so widgets that use the reference font change along with
	/// it.
	/// </summary>
	public UIFont uiMainFontDefault;
	public UIFont uiMainFontReference;

	/// <summary>
	/// Gate for ShowPanels; Init sets it to true, so any value set before Init is overwritten at
	/// startup.
	/// </summary>
	public bool autoShowPanels;
	
	// ------------------------------------------------------
	// PRIVATE FIELDS
	// ------------------------------------------------------
	private readonly Dictionary<UIPanelType, UIBasePanel> panelDictionary = new Dictionary<UIPanelType, UIBasePanel>();
	/// <summary>
	/// Stacking order: First is the bottom panel and Last the top one. UpdatePanelsOrder hands out
	/// increasing depths from First to Last, and TopPanel reads Last. Each panel is held at most
	/// once, because every insert first checks Contains or removes the panel.
	/// </summary>
	private readonly LinkedList<UIPanelObject> panelOrderList = new LinkedList<UIPanelObject>();

	// fix update and late update time, because popups update their position based on the real get time in their update function
	private float deltaUpdateTime;
	/// <summary>
	/// Each real* field holds the Time.realtimeSinceStartup of the previous call of its callback,
	/// and each delta* field holds the gap since then, so the deltas ignore Time.timeScale and keep
	/// running while the game is paused.
	/// </summary>
	private float realUpdateTime;
	private float deltaLateUpdateTime;
	private float realLateUpdateTime;
	private float deltaFixedUpdateTime;
	private float realFixedUpdateTime;

	/// <summary>
	/// Last seen pixel size of the screen, used by CalculateScreenSize to skip work until that size
	/// changes.
	/// </summary>
	private float screenWidth;
	private float screenHeight;
	/// <summary>
	/// Screen size in UI units, exposed through Width and Height.
	/// </summary>
	private float height;
	private float width;

	/// <summary>
	/// True until ShowPanels first shows the preloader in the main menu; after that, the preloader
	/// appears only when no profile is current.
	/// </summary>
	private bool showPreloaderFirst = true;

	// ------------------------------------------------------
	// PROPERTIES
	// ------------------------------------------------------
	public static UIManager Instance {
		get {
			// Outside play mode this returns the stored value without searching. In play mode a
			// missing instance is looked up in the scene and, failing that, created from the
			// UIManager UI prefab; if the prefab is absent or lacks the component, null is
			// returned and the next access tries again.
			if (instance == null && Application.isPlaying) {
		        instance = FindObjectOfType(typeof(UIManager)) as UIManager;
		        if (instance == null) {
					GameObject uiManagerPrefab = ResourcesManager.GetUiPrefabs("UIManager");
					GameObject uiManager = uiManagerPrefab != null ? Instantiate(uiManagerPrefab) : null;
					if (uiManager != null) {
						instance = uiManager.GetComponent<UIManager>();
					}
		        }
			}
	        return instance;
	    }
	}

	public static float Width {
		get {
			// Unity's bool conversion on Instance yields 0 when no manager exists or can be
			// created; reading this may itself spawn the manager.
			return Instance ? Instance.width : 0;
		}
	}

	public static float Height {
		get {
			return Instance ? Instance.height : 0;
		}
	}

	public static float TimeSinceLastUpdate {
		get {
			// Unscaled seconds between the two latest Update calls, as measured in Update.
			return Instance ? Instance.deltaUpdateTime : 0;
		}
	}

	public static float TimeSinceLastLateUpdate {
		get {
			return Instance ? Instance.deltaLateUpdateTime : 0;
		}
	}

	public static float TimeSinceLastFixedUpdate {
		get {
			return Instance ? Instance.deltaFixedUpdateTime : 0;
		}
	}
	
	public static UIPanelObject TopPanel {
		get {
			// The last node of the order list is the topmost panel; null when the list is empty.
			return Instance && Instance.panelOrderList.Last != null ? Instance.panelOrderList.Last.Value : null;
		}
	}

	public static UIPanelObject BottomPanel {
		get {
			// The first node is the bottommost panel.
			return Instance && Instance.panelOrderList.First != null ? Instance.panelOrderList.First.Value : null;
		}
	}

	// ------------------------------------------------------
	// PUBLIC METHODS
	// ------------------------------------------------------
	public static void CacheMainMenuPanels() {
		// GetPanel creates and hides each missing panel, so this preloads the group without
		// showing any of it.
		if (HasInstance) {
			foreach (UIPanelType panelType in MainMenuPanels) {
				GetPanel(panelType);
			}
		}
	}

	public static void CacheLevelPanels() {
		// Same preloading for the level group.
		if (HasInstance) {
			foreach (UIPanelType panelType in LevelPanels) {
				GetPanel(panelType);
			}
		}
	}

	public static void FadeHudElements(float toAlpha, float aSpeed) {
		UIHudPanel hudPanel = GetPanel<UIHudPanel>();
		UISkillsPanel skillsPanel = GetPanel<UISkillsPanel>();
		// Both panels are fetched, and created if missing; nothing fades unless both exist, and
		// each fade starts from that panel's current Alpha.
		if (hudPanel != null && skillsPanel != null) {
			hudPanel.StartFading(hudPanel.Alpha, toAlpha, aSpeed, 0f, false);
			skillsPanel.StartFading(skillsPanel.Alpha, toAlpha, aSpeed, 0f, false);

		}
	}

	public static void BlockScreen(bool showWaitingPanel = true) {
		if (!HasInstance) {
			return;
		}
		// The waiting panel is raised above every other panel before input is blocked.
		if (showWaitingPanel) {
			ShowAboveAll(UIPanelType.UIWaitingPanel);

		}
		Instance.uiBlockPanel.Block();
	}

	public static void BlockScreen(float aTime) {
		if (!HasInstance) {
			return;
		}
		// Timed block that does not show the waiting panel.
		Instance.uiBlockPanel.Block(aTime);
	}

	public static void UnblockScreen(bool hideWaitingPanel = true) {
		if (!HasInstance) {
			return;
		}
		// Hide checks HasPanel first, so a waiting panel that was never created is not created
		// here.
		if (hideWaitingPanel) {
			Hide(UIPanelType.UIWaitingPanel);
		}
		Instance.uiBlockPanel.Unblock();
	}

	public static bool HasPanel(UIPanelType aPanelType) {
		if (!HasInstance) {
			return false;
		}
		// True only for a registered panel; this never creates one.
		return Instance.panelDictionary.ContainsKey(aPanelType);
	}

	public static bool IsShown(UIPanelType aPanelType) {
		// Checked first so that asking about a panel that was never loaded does not instantiate
		// it.
		if (!HasPanel(aPanelType)) {
			return false;
		}
		UIPanelObject panel = GetPanel(aPanelType);
		return panel != null && panel.IsShown;
	}

	public static void Show(List<UIPanelType> aPanelsList) {
		foreach (UIPanelType panelType in aPanelsList) {
			Show(panelType);
		}
	}

	public static void ShowMainMenuPanels() {
		// Every main-menu panel is shown, with missing ones created, and then all but the map
		// panel are hidden again, leaving only the map from this group on screen.
		Show(MainMenuPanels);
		Hide(MainMenuPanels, new List<UIPanelType>() { UIPanelType.UIMapPanel });
	}

	public static void ShowLevelPanels() {
		Show(LevelPanels);
	}

	public static void ShowHudPanels() {
		// The HUD goes to the bottom, then each call places a panel relative to one already
		// placed: info below the HUD, skills above the HUD, tooltip above skills, tutorial above
		// tooltip. Reordering these calls would anchor a panel to a target that is not yet
		// positioned.
		ShowBelowAll(UIPanelType.UIHudPanel);
		ShowBelow(UIPanelType.UIInfoPanel, UIPanelType.UIHudPanel);
		ShowAbove(UIPanelType.UISkillsPanel, UIPanelType.UIHudPanel);
		ShowAbove(UIPanelType.UITooltipPanel, UIPanelType.UISkillsPanel);
		ShowAbove(UIPanelType.UITutorialPanel, UIPanelType.UITooltipPanel);
	}

	public static void Show(UIPanelType aPanelType) {
		// Creates the panel if needed; when the prefab is missing this does nothing.
		UIBasePanel panel = GetPanel(aPanelType);
		if (panel == null) {
			return;
		}
		panel.Show();
	}

	private static void Show(UIPanelType aPanelType, UIPanelObject aTargetPanel, bool isBefore) {
		UIBasePanel panel = GetPanel(aPanelType);
		if (panel == null) {
			return;
		}
		// isBefore selects below (earlier in the stacking list) rather than above.
		if (isBefore) {
			panel.ShowBelow(aTargetPanel);
		}
		else {
			panel.ShowAbove(aTargetPanel);
		}
	}

	/// <summary>
	/// Makes panel above target panel
	/// </summary>
	public static void ShowAbove(UIPanelType aPanelType, UIPanelObject aTargetPanel) {
		Show(aPanelType, aTargetPanel, false);
	}

	/// <summary>
	/// Makes panel above target panel
	/// </summary>
	public static void ShowAbove(UIPanelType aPanelType, UIPanelType aTargetPanelType) {
		// The target is fetched through GetPanel, so a missing target panel is created as well.
		Show(aPanelType, GetPanel(aTargetPanelType), false);
	}

	/// <summary>
	/// Makes panel before target panel
	/// </summary>
	public static void ShowBelow(UIPanelType aPanelType, UIPanelObject aTargetPanel) {
		Show(aPanelType, aTargetPanel, true);
	}

	/// <summary>
	/// Makes panel before target panel
	/// </summary>
	public static void ShowBelow(UIPanelType aPanelType, UIPanelType aTargetPanelType) {
		Show(aPanelType, GetPanel(aTargetPanelType), true);
	}

	private static void Show(UIPanelType aPanelType, bool isAboveAll) {
		UIBasePanel panel = GetPanel(aPanelType);
		if (panel == null) {
			return;
		}
		if (isAboveAll) {
			panel.ShowAboveAll();
		}
		else {
			panel.ShowBelowAll();
		}
	}

	/// <summary>
	/// Make panel above all
	/// </summary>
	public static void ShowAboveAll(UIPanelType aPanelType) {
		Show(aPanelType, true);
	}

	/// <summary>
	/// Make panel below all
	/// </summary>
	public static void ShowBelowAll(UIPanelType aPanelType) {
		Show(aPanelType, false);
	}

	public static void ShowInstead(UIPanelType aPanelType, UIPanelObject aTargetPanel, int aFrameDelay = 0) {
		UIBasePanel panel = GetPanel(aPanelType);
		if (panel == null) {
			return;
		}
		// How the target is replaced, and the frame delay, are handled by the panel itself.
		panel.ShowInstead(aTargetPanel, aFrameDelay);
	}

	public static void ShowInstead(UIPanelType aPanelType, UIPanelObject aTargetPanel, UIPanelObject aBottomPanel, int aFrameDelay = 0) {
		UIBasePanel panel = GetPanel(aPanelType);
		if (panel == null) {
			return;
		}
		panel.ShowInstead(aTargetPanel, aBottomPanel, aFrameDelay);
	}

	public static void ShowInstead(UIPanelType aPanelType, UIPanelType aTargetPanelType, int aFrameDelay = 0) {
		ShowInstead(aPanelType, GetPanel(aTargetPanelType), aFrameDelay);
	}

    public static void Hide(List<UIPanelType> panelList, List<UIPanelType> exceptionList = null)
    {
		foreach (UIPanelType panelType in panelList) {
			// A null exception list hides every listed panel; Hide skips types that were never
			// created.
			if (exceptionList == null || !exceptionList.Contains(panelType)) {
				Hide(panelType);
			}
		}
	}

	public static void HideMainMenuPanels() {
		Hide(MainMenuPanels);
	}

	public static void HideLevelPanels() {
		Hide(LevelPanels);
	}

	public static void Hide(UIPanelType aPanelType) {
		// Checked first so that hiding never instantiates a panel.
		if (!HasPanel(aPanelType)) {
			return;
		}
		UIBasePanel panel = GetPanel(aPanelType);
		if (panel == null) {
			return;
		}
		panel.Hide();
	}

	/// <summary>
	/// Handles adding panels when they're created. Called automatically
	/// </summary>
	public static void AddPanel(UIBasePanel aPanel) {
		// A panel whose type is already registered is destroyed, so the first registered instance
		// of each type wins and later duplicates never enter the order list. New panels are placed
		// at the bottom of the stack.
		if (!HasInstance || aPanel == null) {
			return;
		}
		if (!HasPanel(aPanel.PanelType)) {
			Instance.panelDictionary.Add(aPanel.PanelType, aPanel);
			PutPanelInOrder(aPanel);
		}
		else {
			NGUITools.Destroy(aPanel.gameObject);
		}
	}

	/// <summary>
	/// Handles removing panels when they're destroyed. Called automatically
	/// </summary>
	public static void RemovePanel(UIBasePanel aPanel) {
		if (!HasInstance || aPanel == null) {
			return;
		}
		// The panel leaves the order list and then the dictionary, so the next GetPanel call
		// builds a fresh panel.
		RemoveFromOrder(aPanel);
		Instance.panelDictionary.Remove(aPanel.PanelType);
	}

	public static void RemovePanel(UIPanelType aPanelType) {
		if (!HasInstance) {
			return;
		}
		RemoveFromOrder(GetPanel(aPanelType));
		Instance.panelDictionary.Remove(aPanelType);
	}

	/// <summary>
	/// Destroys the panel. To recreate panel it need to be requested throw GetPanel function
	/// </summary>
	public static void DestroyPanel(UIBasePanel aPanel) {
		if (aPanel == null) {
			return;
		}
		// Unregistered before Destroy because Unity destroys the object only at the end of the
		// frame; a GetPanel call in between therefore does not hand back the dying panel.
		RemovePanel(aPanel);
		Destroy(aPanel.gameObject);
	}

	/// <summary>
	/// Destroys the panel. To recreate panel it need to be requested throw GetPanel function
	/// </summary>
	public static void DestroyPanel(UIPanelType aPanelType) {
		DestroyPanel(GetPanel(aPanelType));
	}

	public static UIBasePanel GetPanel(UIPanelType aType) {
		if (!HasInstance) {
			return null;
		}
		// Returns the cached panel if registered; otherwise a new one from its prefab, which
		// CreatePanel does not add to the dictionary itself.
		if (HasPanel(aType)) {
			return Instance.panelDictionary[aType];
		}
		return Instance.CreatePanel(aType);
	}

	public static T GetPanel<T> () where T : UIBasePanel {
		// The class name must equal a UIPanelType member name; for example, GetPanel<UIHudPanel>()
		// resolves to UIPanelType.UIHudPanel. Enum.Parse throws ArgumentException for a name that
		// is not a member, and the as cast yields null if the registered panel is not a T.
		UIPanelType type = (UIPanelType)Enum.Parse(typeof(UIPanelType), typeof(T).Name);
		if (Enum.IsDefined(typeof(UIPanelType), type)) {
			return GetPanel(type) as T;
		}
		return null;
	}

	public static void PutPanelInOrder(UIPanelObject aPanel) {
		// Panels already in the order keep their place; only new ones are added.
		if (!HasInstance || aPanel == null || Instance.panelOrderList.Contains(aPanel)) {
			return;
		}
		// Both branches insert at the front, so a newly ordered panel always becomes the bottom
		// one.
		if (Instance.panelOrderList.Count == 0) {
			Instance.panelOrderList.AddFirst(aPanel);
		}
		else {
			Instance.panelOrderList.AddFirst(aPanel);
		}
	}

	private static void PutPanelInOrder(UIPanelObject aPanel, UIPanelObject aTargetPanel, bool isBeforeTarget) {
		if (!HasInstance || aPanel == null) {
			return;
		}
		// Without a usable target, the panel falls back to the front of the list, and only if it
		// is not there yet.
		if (aTargetPanel == null || aPanel == aTargetPanel) {
			PutPanelInOrder(aPanel);
			return;
		}
		// A target that is not yet ordered is first put at the bottom, so the panel has a node to
		// attach to.
		if (!Instance.panelOrderList.Contains(aTargetPanel)) {
			PutPanelInOrder(aTargetPanel);
		}
		LinkedListNode<UIPanelObject> targetNode = Instance.panelOrderList.Find(aTargetPanel);
		if (targetNode != null) {
			if (!Instance.panelOrderList.Contains(aPanel)) {
				if (isBeforeTarget) {
					Instance.panelOrderList.AddBefore(targetNode, aPanel);
				}
				else {
					Instance.panelOrderList.AddAfter(targetNode, aPanel);
				}
			}
			else {
				// A panel already in the list is moved. For example, with [A, B, C],
				// PutPanelInOrderAfter(A, C) removes A to get [B, C] and adds it after C, giving
				// [B, C, A]; targetNode stays valid because the panel and the target differ.
				Instance.panelOrderList.Remove(aPanel);
				if (isBeforeTarget) {
					Instance.panelOrderList.AddBefore(targetNode, aPanel);
				}
				else {
					Instance.panelOrderList.AddAfter(targetNode, aPanel);
				}
			}
		}
		else {
			Debug.LogError("Failed to order panel. Unable to find target panel: " + aTargetPanel, aTargetPanel);
		}
	}

	public static void PutPanelInOrderAfter(UIPanelObject aPanel, UIPanelObject aTargetPanel) {
		PutPanelInOrder(aPanel, aTargetPanel, false);
	}

	public static void PutPanelInOrderBefore(UIPanelObject aPanel, UIPanelObject aTargetPanel) {
		PutPanelInOrder(aPanel, aTargetPanel, true);
	}

	private static void PutPanelInOrder(UIPanelObject aPanel, bool isLast) {
		if (!HasInstance || aPanel == null) {
			return;
		}
		if (!Instance.panelOrderList.Contains(aPanel)) {
			if (isLast) {
				Instance.panelOrderList.AddLast(aPanel);
			}
			else {
				Instance.panelOrderList.AddFirst(aPanel);
			}
		}
		else {
			// Existing entries are removed and reinserted, so PutPanelInOrderLast moves a panel to
			// the top and PutPanelInOrderFirst moves it to the bottom.
			Instance.panelOrderList.Remove(aPanel);
			if (isLast) {
				Instance.panelOrderList.AddLast(aPanel);
			}
			else {
				Instance.panelOrderList.AddFirst(aPanel);
			}
		}
	}

	public static void PutPanelInOrderFirst(UIPanelObject aPanel) {
		PutPanelInOrder(aPanel, false);
	}

	public static void PutPanelInOrderLast(UIPanelObject aPanel) {
		PutPanelInOrder(aPanel, true);
	}

	public static void UpdatePanelsOrder() {
		if (!HasInstance) {
			return;
		}
		LinkedListNode<UIPanelObject> currentNode = Instance.panelOrderList.First;
		// Depths start at 1, and each panel receives the next free value after the previous
		// panel's MaxDepth. For example, if the first panel gets 1 and its MaxDepth becomes 4, the
		// second starts at 5, so panels never share a depth range. The list order must be set
		// before calling this.
		int depth = 1;
        
		while (currentNode != null) {
		    UIPanelObject value = currentNode.Value;
			// Unity's null check also catches destroyed panels. Their entries are dropped, and the
			// next node is taken before removal so the walk continues.
			if (value != null) {
				value.SetDepth(depth);
				depth = value.MaxDepth + 1;
			}
			else {
				LinkedListNode<UIPanelObject> toDelete = currentNode;
				currentNode = currentNode.Next;
				Instance.panelOrderList.Remove(toDelete);
				continue;
			}
			currentNode = currentNode.Next;
		}
	}

	public static void RemoveFromOrder(UIPanelObject aPanel) {
		if (!HasInstance || aPanel == null) {
			return;
		}
		// LinkedList.Remove drops the first matching node and does nothing when the panel is
		// absent.
		Instance.panelOrderList.Remove(aPanel);
	}

	public static void DestroyAllPanels(List<UIPanelType> exceptPanels = null) {
		if (!HasInstance) {
			return;
		}
		// The values are copied first because RemovePanel changes the dictionary, and changing a
		// Dictionary while enumerating it throws InvalidOperationException.
		List<UIBasePanel> panels = new List <UIBasePanel>(Instance.panelDictionary.Values);
		foreach (UIBasePanel panel in panels) {
			if (panel != null) {
				if (exceptPanels == null || !exceptPanels.Contains(panel.PanelType)) {
					RemovePanel(panel.PanelType);
					NGUITools.Destroy(panel.gameObject);

                }
			}
		}
	}
	
	public static void HideAllPanels() {
		if (!HasInstance) {
			return;
		}

		// Only registered panels that are currently shown receive Hide.
		foreach (UIBasePanel panel in Instance.panelDictionary.Values) {
			if (panel.IsShown) {
				panel.Hide();
			}
		}
	}

	public static void ShowAllPanels() {
		if (!HasInstance) {
			return;
		}
		// Only registered panels that are currently hidden receive Show.
		foreach (UIBasePanel panel in Instance.panelDictionary.Values) {
			if (!panel.IsShown) {
				panel.Show();
			}
		}
	}

	public static UIBasePanel GetPanelWithMaxDepth() {
		if (!HasInstance) {
			return null;
		}
		UIBasePanel panel = null;

		foreach (UIBasePanel current in Instance.panelDictionary.Values) {
			if (current != null) {
				// Compares MaxDepth; on a tie, the panel met first in dictionary enumeration is
				// kept.
				if (panel == null || panel.MaxDepth < current.MaxDepth) {
					panel = current;
				}
			}
		}
		return panel;
	}

	public static int GetMaxDepthInPanels() {
		UIBasePanel panel = GetPanelWithMaxDepth();
		// Returns the Depth of the panel with the highest MaxDepth, or 0 when no panel is
		// registered.
		return panel != null ? panel.Depth : 0;
	}

	public static UIBasePanel GetPanelWithMinDepth() {
		if (!HasInstance) {
			return null;
		}
		UIBasePanel panel = null;

		foreach (UIBasePanel current in Instance.panelDictionary.Values) {
			if (current != null) {
				// Same scan as above with the comparison reversed.
				if (panel == null || panel.MaxDepth > current.MaxDepth) {
					panel = current;
				}
			}
		}
		return panel;
	}

	public static int GetMinDepthInPanels() {
		UIBasePanel panel = GetPanelWithMinDepth();
		return panel != null ? panel.Depth : 0;
	}

	/// <summary>
	/// Resolves a UI element to its button GameObject, fetching and possibly creating the owning
	/// panel through GetPanel&lt;T&gt;. Only some cases read the optional arguments: aTowerType for
	/// build and help-tower info buttons, aSkillType for skill buttons, aTowerUpgradeType for
	/// tower-upgrade and help-tower buttons, anUpgradePackLevel for upgrade-list buttons, and
	/// aMobType and aRegionType for help-mob buttons. Returns null when the panel, list or button
	/// is absent.
	/// </summary>
	public static GameObject GetUIElement(UIElement anElementType, TowerTypes aTowerType = TowerTypes.none, SkillTypes aSkillType = SkillTypes.FlameStrike, TowerUpgradeTypes aTowerUpgradeType = TowerUpgradeTypes.ArrowTower, int anUpgradePackLevel = 1, MobTypes aMobType = MobTypes.Monster_Normal_M, RegionTypes aRegionType = RegionTypes.Forest) {
		GameObject element = null;
		switch (anElementType) {
			case UIElement.BuildButton:
			{
				UIBuildingPanel panel = GetPanel<UIBuildingPanel>();
				if (panel != null) {
					UIBuildingButton button = panel.GetShownTowerButton(aTowerType);
					element = button != null ? button.gameObject : null;
				}
				break;
			}
			// Sell and seal both use the building panel's GetShownButton and differ only in the
			// button type requested.
			case UIElement.SellButton:
			{
				UIBuildingPanel panel = GetPanel<UIBuildingPanel>();
				if (panel != null) {
					UIBuildingButton button = panel.GetShownButton(UIBuildingButton.Type.Sale);
					element = button != null ? button.gameObject : null;
				}
				break;
			}
			case UIElement.SealButton:
			{
				UIBuildingPanel panel = GetPanel<UIBuildingPanel>();
				if (panel != null) {
					UIBuildingButton button = panel.GetShownButton(UIBuildingButton.Type.Sealing);
					element = button != null ? button.gameObject : null;
				}
				break;
			}
			case UIElement.WaveButton:
			{
				UIHudPanel panel = GetPanel<UIHudPanel>();
				if (panel != null) {
					element = panel.buttonWave != null ? panel.buttonWave.gameObject : null;
				}
				break;
			}
			case UIElement.SkillButton:
			{
				UISkillsPanel panel = GetPanel<UISkillsPanel>();
				if (panel != null) {
					UISkillButton button = panel.GetSkillButton(aSkillType);
					element = button != null ? button.gameObject : null;
				}
				break;
			}
			case UIElement.WinScreenContinueButton:
			{
				UIWinPanel panel = GetPanel<UIWinPanel>();
				if (panel != null) {
					element = panel.buttonContinue != null ? panel.buttonContinue.gameObject : null;
				}
				break;
			}
			case UIElement.SpeedUpButton:
			{
				UIHudPanel panel = GetPanel<UIHudPanel>();
				if (panel != null) {
					element = panel.buttonSpeedUp != null ? panel.buttonSpeedUp.gameObject : null;
				}
				break;
			}
			case UIElement.SlowDownButton:
			{
				UIHudPanel panel = GetPanel<UIHudPanel>();
				if (panel != null) {
					element = panel.buttonSlowDown != null ? panel.buttonSlowDown.gameObject : null;
				}
				break;
			}
			case UIElement.UpgradeButton:
				// No lookup exists for this element, so null is returned.
				break;
			case UIElement.PauseButton:
			{
				UIHudPanel panel = GetPanel<UIHudPanel>();
				if (panel != null) {
					element = panel.buttonPause != null ? panel.buttonPause.gameObject : null;
				}
				break;
			}
			case UIElement.PauseScreenInfoButton:
			{
				UIPausePanel panel = GetPanel <UIPausePanel>();
				if (panel != null) {
					element = panel.buttonInfo != null ? panel.buttonInfo.gameObject : null;
				}
				break;
			}
			case UIElement.WinScreenRestartButton:
			{
				UIWinPanel panel = GetPanel<UIWinPanel>();
				if (panel != null) {
					element = panel.buttonRestart != null ? panel.buttonRestart.gameObject : null;
				}
				break;
			}
			case UIElement.WinScreenUpgradesButton:
			{
				UIWinPanel panel = GetPanel<UIWinPanel>();
				if (panel != null) {
					element = panel.buttonUpgrades != null ? panel.buttonUpgrades.gameObject : null;
				}
				break;
			}
			case UIElement.WinScreenQuitButton:
			{
				UIWinPanel panel = GetPanel<UIWinPanel>();
				if (panel != null) {
					element = panel.buttonMap != null ? panel.buttonMap.gameObject : null;
				}
				break;
			}
			case UIElement.UpgradeSkillBackButton:
			{
				UIUpgradeSkillPanel panel = GetPanel<UIUpgradeSkillPanel>();
				if (panel != null) {
					element = panel.buttonBack != null ? panel.buttonBack.gameObject : null;
				}
				break;
			}
			case UIElement.UpgradeSkillSwitchButton:
			// The panel's switch button serves both of these element types.
			case UIElement.SkillUpgradesButton :
			{
				UIUpgradeSkillPanel panel = GetPanel<UIUpgradeSkillPanel>();
				if (panel != null) {
					element = panel.buttonSwitch != null ? panel.buttonSwitch.gameObject : null;
				}
				break;
			}
			case UIElement.UpgradeSkillResetButton:
			{
				UIUpgradeSkillPanel panel = GetPanel<UIUpgradeSkillPanel>();
				if (panel != null) {
					element = panel.buttonReset != null ? panel.buttonReset.gameObject : null;
				}
				break;
			}
			case UIElement.UpgradeSkillBuyButton:
			{
				UIUpgradeSkillPanel panel = GetPanel<UIUpgradeSkillPanel>();
				if (panel != null) {
					// Buy buttons sit on the panel's upgradeInfo and are returned through
					// cachedGameObject.
					element = panel.upgradeInfo.buttonUpgrade != null ? panel.upgradeInfo.buttonUpgrade.cachedGameObject : null;
				}
				break;
			}
			case UIElement.UpgradeSkillUpgradeButton:
			{
				UIUpgradeSkillPanel panel = GetPanel<UIUpgradeSkillPanel>();
				if (panel != null) {
					UISkillUpgradeList list = panel.GetList(aSkillType);
					if (list != null) {
						UIUpgradeButton button = list.GetUpgradeButton(anUpgradePackLevel);
						element = button != null ? button.gameObject : null;
					}
				}
				break;
			}
			case UIElement.UpgradeTowerBackButton:
			{
				UIUpgradeTowerPanel panel = GetPanel<UIUpgradeTowerPanel>();
				if (panel != null) {
					element = panel.buttonBack != null ? panel.buttonBack.gameObject : null;
				}
				break;
			}
			case UIElement.UpgradeTowerSwitchButton:
			case UIElement.TowerUpgradesButton:
			{
				UIUpgradeTowerPanel panel = GetPanel<UIUpgradeTowerPanel>();
				if (panel != null) {
					element = panel.buttonSwitch != null ? panel.buttonSwitch.gameObject : null;
				}
				break;
			}
			case UIElement.UpgradeTowerResetButton:
			{
				UIUpgradeTowerPanel panel = GetPanel<UIUpgradeTowerPanel>();
				if (panel != null) {
					element = panel.buttonReset != null ? panel.buttonReset.gameObject : null;
				}
				break;
			}
			case UIElement.UpgradeTowerBuyButton:
			{
				UIUpgradeTowerPanel panel = GetPanel<UIUpgradeTowerPanel>();
				if (panel != null) {
					element = panel.upgradeInfo.buttonUpgrade != null ? panel.upgradeInfo.buttonUpgrade.cachedGameObject : null;
				}
				break;
			}
			case UIElement.UpgradeTowerUpgradeButton:
			{
				UIUpgradeTowerPanel panel = GetPanel<UIUpgradeTowerPanel>();
				if (panel != null) {
					UITowerUpgradeList list = panel.GetList(aTowerUpgradeType);
					if (list != null) {
						UIUpgradeButton button = list.GetUpgradeButton(anUpgradePackLevel);
						element = button != null ? button.gameObject : null;
					}
				}
				break;
			}
			case UIElement.HelpMobBackButton:
			{
				UIHelpMobPanel panel = GetPanel<UIHelpMobPanel>();
				if (panel != null) {
					element = panel.buttonBack != null ? panel.buttonBack.gameObject : null;
				}
				break;
			}
			case UIElement.HelpMobSwitchButton:
			{
				UIHelpMobPanel panel = GetPanel<UIHelpMobPanel>();
				if (panel != null) {
					element = panel.buttonSwitch != null ? panel.buttonSwitch.gameObject : null;
				}
				break;
			}
			case UIElement.HelpMobRegionButton:
			{
				UIHelpMobPanel panel = GetPanel<UIHelpMobPanel>();
				if (panel != null) {
					// Region values without a case leave the result null.
					switch (aRegionType) {
						case RegionTypes.Forest:
							element = panel.buttonForest != null ? panel.buttonForest.gameObject : null;
							break;
						case RegionTypes.Swamp:
							element = panel.buttonSwamp != null ? panel.buttonSwamp.gameObject : null;
							break;
						case RegionTypes.IcyMountains:
							element = panel.buttonIcyMountains != null ? panel.buttonIcyMountains.gameObject : null;
							break;
						case RegionTypes.VolcanicArea:
							element = panel.buttonVolcanicArea != null ? panel.buttonVolcanicArea.gameObject : null;
							break;
					}
				}
				break;
			}
			case UIElement.HelpMobInfoButton:
			{
				UIHelpMobPanel panel = GetPanel<UIHelpMobPanel>();
				if (panel != null) {
					UIHelpMobButton button = panel.mobGrid.GetMobButton(aMobType);
					element = button != null ? button.gameObject : null;
				}
				break;
			}
			case UIElement.HelpMobLeftPageButton:
			{
				UIHelpMobPanel panel = GetPanel<UIHelpMobPanel>();
				if (panel != null) {
					element = panel.buttonLeftPage != null ? panel.buttonLeftPage.gameObject : null;
				}
				break;
			}
			case UIElement.HelpMobRightPageButton:
			{
				UIHelpMobPanel panel = GetPanel <UIHelpMobPanel>();
				if (panel != null) {
					element = panel.buttonRightPage != null ? panel.buttonRightPage.gameObject : null;
				}
				break;
			}
			case UIElement.HelpTowerBackButton:
			{
				UIHelpTowerPanel panel = GetPanel<UIHelpTowerPanel>();
				if (panel != null) {
					element = panel.buttonBack != null ? panel.buttonBack.gameObject : null;
				}
				break;
			}
			case UIElement.HelpTowerSwitchButton:
			{
				UIHelpTowerPanel panel = GetPanel<UIHelpTowerPanel>();
				if (panel != null) {
					element = panel.buttonSwitch != null ? panel.buttonSwitch.gameObject : null;
				}
				break;
			}
			case UIElement.HelpTowerTabButton:
			{
				UIHelpTowerPanel panel = GetPanel<UIHelpTowerPanel>();
				if (panel != null) {
					// Upgrade types without a case leave the result null.
					switch (aTowerUpgradeType) {
						case TowerUpgradeTypes.ArrowTower:
							element = panel.buttonArrow != null ? panel.buttonArrow.gameObject : null;
							break;
						case TowerUpgradeTypes.CannonTower:
							element = panel.buttonCannon != null ? panel.buttonCannon.gameObject : null;
							break;
						case TowerUpgradeTypes.MageTower:
							element = panel.buttonMage != null ? panel.buttonMage.gameObject : null;
							break;
					}
				}
				break;
			}
			case UIElement.HelpTowerInfoButton:
			{
				UIHelpTowerPanel panel = GetPanel<UIHelpTowerPanel>();
				if (panel != null) {
					UIHelpTowerButton button = null;
					// The upgrade type selects which tower group's list aTowerType is looked up
					// in.
					switch (aTowerUpgradeType) {
						case TowerUpgradeTypes.ArrowTower:
							button = panel.arrowTowers.GetButton(aTowerType);
							break;
						case TowerUpgradeTypes.CannonTower:
							button = panel.cannonTowers.GetButton(aTowerType);
							break;
						case TowerUpgradeTypes.MageTower:
							button = panel.mageTowers.GetButton(aTowerType);
							break;
					}
					element = button != null ? button.gameObject : null;
				}
				break;
			}
			case UIElement.PauseScreenCloseButton :
			{
				UIPausePanel panel = GetPanel<UIPausePanel>();
				if (panel != null) {
					element = panel.buttonClose != null ? panel.buttonClose.gameObject : null;
				}
				break;
			}
			case UIElement.PauseScreenRestartButton :
			{
				UIPausePanel panel = GetPanel<UIPausePanel>();
				if (panel != null) {
					element = panel.buttonRestart != null ? panel.buttonRestart.gameObject : null;
				}
				break;
			}
			case UIElement.PauseScreenQuitButton :
			{
				UIPausePanel panel = GetPanel<UIPausePanel>();
				if (panel != null) {
					element = panel.buttonMap != null ? panel.buttonMap.gameObject : null;
				}
				break;
			}
			case UIElement.PauseScreenUpgradeButton :
			{
				UIPausePanel panel = GetPanel<UIPausePanel>();
				if (panel != null) {
					element = panel.buttonUpgrade != null ? panel.buttonUpgrade.gameObject : null;
				}
				break;
			}
		}
		return element;
	}

	public static void UpdateFont() {
		// Reading Instance may create the manager here.
		if (Instance == null) {
			return;
		}

		// Falls back to uiMainFontDefault when the current language has no localized font.
		UIFont languageFont = ResourcesManager.GetLocalizationFont(LanguageManager.CurrentLanguage);
		if (languageFont == null) {
			languageFont = Instance.uiMainFontDefault;
		}

		// Widgets that use the reference font render with the replacement; MarkAsChanged then
		// makes them rebuild.
		Instance.uiMainFontReference.replacement = languageFont;

		languageFont.MarkAsChanged();
	}

	public static void RefreshShownPanels() {
		if (Instance == null) {
			return;
		}

	    // Walks from bottom to top and refreshes only shown panels.
	    foreach (UIPanelObject panel in Instance.panelOrderList) {
	        if (panel.IsShown) {
	           panel.Refresh();
	        }
	    }
	}

	// ------------------------------------------------------
	// PROTECTED METHODS
	// ------------------------------------------------------

	protected override void Init() {
		// Subscribes so that ShowPanels runs again after scene loads.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneManager_SceneLoaded;

		XTDSerializer.SetEnvironmentVariables();
		autoShowPanels = true;

		// The manager persists across scene loads, so its registered panels and order list carry
		// over.
		DontDestroyOnLoad(gameObject);

		// Baselines for the timing deltas, so the first delta of each callback is measured from
		// initialisation.
		realUpdateTime = Time.realtimeSinceStartup;
		realLateUpdateTime = Time.realtimeSinceStartup;
		realFixedUpdateTime = Time.realtimeSinceStartup;

		// Keeps the device screen from dimming or sleeping.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		CalculateScreenSize();
	}

	void Start() {
		ShowPanels();
	}

	// ------------------------------------------------------
	// PRIVATE METHODS
	// ------------------------------------------------------

	private void Update() {
		// Escape, which Unity also reports for the Android back key, goes to the topmost shown
		// panel only.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			SendMessageOnTopPanel("OnEscape");
		}
		// Checked every frame so that resolution or orientation changes update Width and Height.
		CalculateScreenSize();

		float time = Time.realtimeSinceStartup;
		deltaUpdateTime = time - realUpdateTime;
		realUpdateTime = time;
	}

	private void LateUpdate() {
		float time = Time.realtimeSinceStartup;
		deltaLateUpdateTime = time - realLateUpdateTime;
		realLateUpdateTime = time;
	}

	private void FixedUpdate() {
		float time = Time.realtimeSinceStartup;
		deltaFixedUpdateTime = time - realFixedUpdateTime;
		realFixedUpdateTime = time;
	}

	private UIBasePanel CreatePanel(UIPanelType aType) {
		UIBasePanel result = null;
		GameObject prefab = ResourcesManager.GetUiPrefabs(aType.ToString());
		if (prefab != null) {
			// The prefab name must equal the UIPanelType member name. The instance is parented
			// under uiAnchor; an object without a UIBasePanel is destroyed and null is returned,
			// and a valid panel starts hidden.
			GameObject go = NGUITools.AddChild(uiAnchor, prefab);
			result = go != null ? go.GetComponent<UIBasePanel>() : null;
			if (result == null) {
				NGUITools.Destroy(go);
			} else {
				result.Hide();
			}
		}
		return result;
	}

	private void SendMessageOnTopPanel(string aMessageName) {
		if (string.IsNullOrEmpty(aMessageName)) {
			return;
		}
		// Searches from the top down and stops at the first shown panel, so only one panel gets
		// the message; DontRequireReceiver avoids an error when that panel has no such method.
		for (LinkedListNode<UIPanelObject> currNode = panelOrderList.Last; currNode != null; currNode = currNode.Previous) {
			if (currNode.Value != null && currNode.Value.IsShown) {
				currNode.Value.SendMessage(aMessageName, SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
	}

	private void CalculateScreenSize() {
		// Recalculates only when the pixel size differs from the cached one.
		if (Mathf.RoundToInt(screenWidth) == Screen.width && Mathf.RoundToInt(screenHeight) == Screen.height) {
			return;
		}

		screenWidth = Screen.width;
		screenHeight = Screen.height;

        // Scales the screen so that its height equals uiRoot.activeHeight. For example, a
        // 1920x1080 screen with activeHeight 720 gives a scale of 0.667 and a width of 1280, and
        // with a 16:9 main camera the height becomes 720. Height comes from the main camera's
        // aspect, not from the screen ratio.
        float scale = ((float)uiRoot.activeHeight / screenHeight);
        width = screenWidth * scale;                // Manual width (always active height)
        height = width / Camera.main.aspect;
    }

    private void ShowPanels() {
		if (!autoShowPanels) {
			return;
		}

		string currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// The preloader is shown only in the scene named MainMenu, below the fading panel, either
		// the first time or whenever no profile is loaded.
		if (currentScene == "MainMenu") {
			if (ProfileManager.CurrentProfile == null || showPreloaderFirst == true) {
				ShowBelow(UIPanelType.UIPreloaderPanel, UIPanelType.UIFadingPanel);
                showPreloaderFirst = false;
			}
		}
	}

	private void SceneManager_SceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadSceneMode)
    {
        // Only the manager that Instance resolves to reacts, so any other UIManager object
        // receiving the event does nothing.
        if (Instance == this)
        {
            ShowPanels();
        }
    }

	private void OnApplicationQuit() {
		// Undoes UpdateFont's change to the reference font when the application quits.
		uiMainFontReference.replacement = uiMainFontDefault;
	}
}
