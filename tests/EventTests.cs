/*
 * Drives game events and their actions on the level scene and checks what each action does. Tests
 * add their own actions to the static GameEventManager through Add. Dispose loads the shipped
 * actions again so later tests start from the actions file. Sent events are caught by subscribing
 * a list to onNotify and unsubscribing before the asserts. Input goes through Program.Execute, and
 * the tutorial panel and its helpers are read back to see which step is showing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Game events, the actions they run and the tutorial panel, on the Player's level scenes.</summary>
public class EventTests : LevelWorld, System.IDisposable
{
	/// <summary>Puts the shipped actions back in place of those a test added (the manager is static).</summary>
	void System.IDisposable.Dispose()
	{
		// Reloading comes before registering because registration indexes whichever actions are
		// loaded at that moment; the inherited Dispose runs last.
		GameEventManager.LoadActions();
		GameEventManager.RegisterActionsByEvents();
		Dispose();
	}

	static UITutorialPanel Tutorial
	{
		get { return UIManager.GetPanel<UITutorialPanel>(); }
	}

	static T Helper<T>() where T : GameHelper
	{
		// A helper that exists but is inactive in the hierarchy counts as absent, so Assert.Null
		// here means the tutorial has hidden it.
		T helper = Object.FindObjectOfType<T>();
		return helper != null && helper.gameObject.activeInHierarchy ? helper : null;
	}

	/// <summary>Adds the actions as the test's own data, indexed as the actions file's are.</summary>
	static void Add(params GameAction[] anActions)
	{
		foreach (GameAction action in anActions)
		{
			GameEventManager.AddAction(action);
		}
		// Registering once after all the adds indexes the new actions under their events, as after
		// loading the actions file.
		GameEventManager.RegisterActionsByEvents();
	}

	static List<GameEvent> On(GameEvent anEvent)
	{
		// Wraps one event in the list form that eventsList takes.
		return new List<GameEvent> { anEvent };
	}

	[Fact]
	public void TheFirstLevelsTutorialGoesFromTheDialogToTheSiteTheBuildButtonAndTheWaveButton()
	{
		EnterLevel();
		Assert.Equal("Welcome, commander!", Tutorial.dialog.labelHeader.text);
		Assert.StartsWith("Monsters are coming", Tutorial.dialog.labelDescription.text);
		Assert.True(Tutorial.dialog.gameObject.activeSelf && Tutorial.blockScreen.IsShown);
		Assert.False(UIManager.IsShown(UIPanelType.UISkillsPanel));

		// ButtonContinue closes the welcome dialog and its screen block, and the hint moves on to
		// the first construction site, where the TowerPointer helper stands.
		Program.Execute("click ButtonContinue");
		Assert.False(Tutorial.dialog.gameObject.activeSelf || Tutorial.blockScreen.IsShown);
		Assert.Equal("Tap a free construction site.", Tutorial.hint.label.text);
		ConstructionSite site = GlobalManager.currentLocation.constructionSiteList[0];
		Assert.Equal(site.transform.position, Helper<TowerPointer>().transform.position);

		// Tapping the site hides the pointer helper and shows the tutorial pointer turned 90
		// degrees about z.
		Tap(site);
		Assert.Null(Helper<TowerPointer>());
		Assert.Equal("Tap a tower to build it.", Tutorial.hint.label.text);
		Assert.True(Tutorial.pointer.gameObject.activeSelf);
		Assert.Equal(90f, Tutorial.pointer.transform.localEulerAngles.z);

		// Button0 builds the first tower, and the range helper shows that tower's radius of 3.
		Program.Execute("click Button0");
		Assert.False(Tutorial.pointer.gameObject.activeSelf);
		Assert.StartsWith("The tower shoots", Tutorial.hint.label.text);
		Assert.Equal(3f, Helper<TowerRange>().Radius);

		// Starting the waves ends this tutorial: the hint and the range helper both go away.
		Program.Execute("click ButtonWave");
		Assert.False(Tutorial.hint.gameObject.activeSelf);
		Assert.Null(Helper<TowerRange>());

		// After quit, NextRun reads the saved profile as a new process would, and the dialog stays
		// hidden on entering the level.
		Program.Execute("quit");
		NextRun();
		EnterLevel();
		Assert.False(Tutorial.dialog.gameObject.activeSelf);
	}

	[Fact]
	public void EachActionKindDoesItsWorkWhenItsEventComes()
	{
		// The wave button's click fires All, a MultiAction over the listed keys. Stop, last in
		// that list, blocks All so it cannot run again. Next and Go both wait for the first wave
		// to finish spawning.
		var wave = new GUIElementEvent(EventListener.Types.WaveButton, EventListener.Events.OnClick);
		Add(new MultiAction { uniqueKey = "All", eventsList = On(wave), gameActionKeyList = new List<string> { "Gold", "Life", "Sites", "Pointer", "Screen", "Pause", "Speed", "Waves", "Stop" } },
			new AccrualAction { uniqueKey = "Gold", attributeType = AccrualAction.AttributeType.Gold, value = 50 },
			new AccrualAction { uniqueKey = "Life", attributeType = AccrualAction.AttributeType.Life, actionType = AccrualAction.ActionType.Set, value = 5 },
			new BlockConstructionAction { uniqueKey = "Sites" },
			new ShowGameHelperAction { uniqueKey = "Pointer", constructionIndex = 0, overLastFreed = false, overFirstAvailable = false },
			new BlockScreenAction { uniqueKey = "Screen", hasLockedBackground = true, isGamePaused = true },
			new DisableUIElementAction { uniqueKey = "Pause", elementType = UIElementTypes.PauseButton },
			new ShowUIElementAction { uniqueKey = "Speed", elementType = UIElementTypes.SpeedUpButton, show = false },
			new WaveAction { uniqueKey = "Waves", actionType = WaveAction.ActionTypes.Pause },
			new BlockAction { uniqueKey = "Stop", gameActionKeyList = new List<string> { "All" } },
			new WaveAction { uniqueKey = "Next", eventsList = On(new WaveEvent(WaveEvent.StateTypes.WaveFinishedSpawning, 1)), actionType = WaveAction.ActionTypes.SummonNextWave },
			new WaveAction { uniqueKey = "Go", eventsList = On(new WaveEvent(WaveEvent.StateTypes.WaveFinishedSpawning, 1)), actionType = WaveAction.ActionTypes.Unpause });
		EnterLevel();
		Program.Execute("click ButtonContinue");
		// Gold is read after the dialog closes, so only the Gold action's 50 is measured.
		int gold = Level.gold;

		Program.Execute("click ButtonWave");
		Assert.Equal(gold + 50, (int)Level.gold);
		Assert.Equal(5, Level.Health);
		// Each site's collider is enabled exactly when it is site 0.
		Assert.All(GlobalManager.currentLocation.constructionSiteList, s => Assert.Equal(s == Site(0), s.collider.enabled));
		Assert.True(Tutorial.blockScreen.IsShown && Tutorial.blockBackground.GetComponent<Collider>().enabled);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(UIManager.GetPanel<UIHudPanel>().buttonPause.isEnabled);
		Assert.False(UIManager.GetPanel<UIHudPanel>().buttonSpeedUp.gameObject.activeSelf);
		Assert.True(Level.waveController.paused);
		Assert.True(GameEventManager.IsActionBlocked("All"));

		// Once the game is unpaused, the first wave finishes spawning. Next then summons wave 2
		// and Go lifts the pause that Waves set, and the list holds the events sent meanwhile.
		var events = new List<GameEvent>();
		GameEventManager.onNotify += events.Add;
		GameManager.PauseGame(false);
		Program.Execute("wait 6");
		GameEventManager.onNotify -= events.Add;
		Assert.Contains(new WaveEvent(WaveEvent.StateTypes.BeginSpawning, 2), events);
		Assert.False(Level.waveController.paused);
	}

	[Fact]
	public void TheImageTutorialShowsOnceForItsSceneItsSlidesAdvanceAndNotAgainAfterAWin()
	{
		// With level 1 passed, the second level is loaded. Its image tutorial starts on entry and
		// holds time at 0 while shown.
		ProfileManager.CurrentProfile.SetLastPassedLevel(Level(1));
		Program.Execute("wait 3");
		GameManager.LoadLevel(Level(2));
		Program.Execute("wait 6");
		TutorialAnimator animator = Tutorial.tutorialAnimator;
		Assert.True(animator.gameObject.activeInHierarchy);
		UILabel headline = animator.transform.Find("Content/LabelHeadline").GetComponent<UILabel>();
		Assert.Equal("Flying monsters", headline.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Tutorial.dialog.gameObject.activeSelf);

		// Each click on the animator moves one slide on: Flying monsters, then Anti-air, then
		// closed, which puts the time scale back to 1.
		Program.Execute("click TutorialAnimator");
		Program.Execute("wait 3");
		Assert.Equal("Anti-air", headline.text);
		Program.Execute("click TutorialAnimator");
		Program.Execute("wait 3");
		Assert.False(animator.gameObject.activeInHierarchy);
		Assert.Equal(1f, Time.timeScale);

		// startTutorial replays the same slides from the start, and two more clicks run through
		// them again.
		Object.FindObjectOfType<TutorialManager>().startTutorial();
		Program.Execute("wait 3");
		Program.Execute("click TutorialAnimator");
		Program.Execute("wait 3");
		Assert.Equal("Anti-air", headline.text);
		Program.Execute("click TutorialAnimator");
		Program.Execute("wait 3");

		// Before a win, a restart shows the tutorial again, and it is still up a second later.
		GameManager.RestartLevel();
		Program.Execute("wait 8");
		Assert.True(Tutorial.tutorialAnimator.gameObject.activeInHierarchy);
		Program.Execute("wait 1");
		Assert.True(Tutorial.tutorialAnimator.gameObject.activeInHierarchy);

		// WinGame saves 1 under Level_2 in PlayerPrefs, and after that a restart no longer shows
		// the tutorial.
		GameManager.WinGame(Level.Health, 1);
		Program.Execute("wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("Level_2"));
		GameManager.RestartLevel();
		Program.Execute("wait 8");
		Assert.False(Tutorial.tutorialAnimator.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AClickOnAListenedButtonIsAGuiElementEvent()
	{
		EnterLevel();
		var events = new List<GameEvent>();
		GameEventManager.onNotify += events.Add;
		// One click sends both the press-down and the click event for the pause button.
		Program.Execute("click ButtonPause");
		GameEventManager.onNotify -= events.Add;

		Assert.Contains(new GUIElementEvent(EventListener.Types.PauseButton, EventListener.Events.OnPressDown), events);
		Assert.Contains(new GUIElementEvent(EventListener.Types.PauseButton, EventListener.Events.OnClick), events);
	}

	[Fact]
	public void EventsMatchOnTheirFieldsAndAWildcardMatchesAll()
	{
		// Events of the same type with the same fields are equal; a different type or any
		// differing field makes them unequal. A TowerEvent with allTowerTypes, or a WaveEvent
		// built without a wave number, matches any value there, but two given wave numbers must
		// agree.
		Assert.Equal(new GameStateEvent(GameStateEvent.StateTypes.Win), new GameStateEvent(GameStateEvent.StateTypes.Win));
		Assert.NotEqual<GameEvent>(new GameStateEvent(GameStateEvent.StateTypes.Win), new PlayerEvent(PlayerEvent.ActionTypes.Win));
		Assert.NotEqual(new GUIElementEvent(EventListener.Types.WaveButton, EventListener.Events.OnClick), new GUIElementEvent(EventListener.Types.WaveButton, EventListener.Events.OnPressUp));
		Assert.NotEqual(new PopupWindowEvent(PopupWindowEvent.WindowTypes.BuildingMenu, true), new PopupWindowEvent(PopupWindowEvent.WindowTypes.BuildingMenu, false));
		Assert.Equal(new TowerEvent { allTowerTypes = true }, new TowerEvent(TowerEvent.ActionTypes.Sell, TowerTypes.Tower_Blue_L1));
		Assert.NotEqual(new TowerEvent(TowerEvent.ActionTypes.Build, TowerTypes.Tower_Red_L1), new TowerEvent(TowerEvent.ActionTypes.Build, TowerTypes.Tower_Blue_L1));
		Assert.Equal(new WaveEvent(WaveEvent.StateTypes.Defeated), new WaveEvent(WaveEvent.StateTypes.Defeated, 7));
		Assert.NotEqual(new WaveEvent(WaveEvent.StateTypes.Defeated, 2), new WaveEvent(WaveEvent.StateTypes.Defeated, 7));
	}

	[Fact]
	public void LevelAndRegionFiltersPerformTimesAndBlocksDecideWhetherAnActionRuns()
	{
		var click = new GUIElementEvent(EventListener.Types.PauseButton, EventListener.Events.OnClick);
		// Four gold actions on the pause button's click: Twice may run two times, Always has no
		// limit, and the other two are tied to level 1 of Swamp and of Forest.
		Add(new AccrualAction { uniqueKey = "Twice", eventsList = On(click), performAlways = false, performTimes = 2, value = 1, attributeType = AccrualAction.AttributeType.Gold },
			new AccrualAction { uniqueKey = "Always", eventsList = On(click), value = 10, attributeType = AccrualAction.AttributeType.Gold },
			new AccrualAction { uniqueKey = "OnlyThere", eventsList = On(click), ignoreLevels = false, performLevels = new List<int> { 1 }, performRegions = new List<RegionTypes> { RegionTypes.Swamp }, value = 100, attributeType = AccrualAction.AttributeType.Gold },
			new AccrualAction { uniqueKey = "NotHere", eventsList = On(click), performLevels = new List<int> { 1 }, performRegions = new List<RegionTypes> { RegionTypes.Forest }, value = 1000, attributeType = AccrualAction.AttributeType.Gold });
		EnterLevel();
		int gold = Level.gold;
		for (int i = 0; i < 3; i++)
		{
			Program.Execute("click ButtonPause");
			Program.Execute("click ButtonClose");
		}
		// Expected total: Twice gives 1 on each of its two runs (2) and Always gives 10 on each of
		// three clicks (30), while neither level-tied action adds gold here. Once its runs are
		// used up, Twice is recorded as blocked in the profile.
		Assert.Equal(gold + 2 + 30, (int)Level.gold);
		Assert.True(ProfileManager.CurrentProfile.HasBlockedGameAction(GameEventTypes.GUIElement, "Twice"));
		Assert.False(GameEventManager.IsActionBlocked("Always"));

		// After the blocks are swapped, the unblocked Twice runs once more for 1 and the blocked
		// Always adds nothing, so the total rises by 1.
		GameEventManager.UnblockAction("Twice");
		GameEventManager.BlockAction("Always");
		Program.Execute("click ButtonPause");
		Assert.Equal(gold + 3 + 30, (int)Level.gold);

		// With the manager disabled, even a direct Notify runs no action.
		GameEventManager.Enable(false);
		GameEventManager.Notify(click);
		Assert.Equal(gold + 3 + 30, (int)Level.gold);
	}
}
