/*
 * Walks the game's flow from the preloader through the map, the level panel, loading and the
 * levels, and checks the panel stack, pausing, saving, the connection check and the options. Each
 * test moves the engine on by seconds of game time with Run and sends input through
 * Program.Execute, mostly naming a GameObject or its path. EnterMap marks the first level passed,
 * so the map opens with the second level reachable.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests : DataWorld
{
	static void Run(float aSeconds)
	{
		Engine.Run(aSeconds);
	}

	static void Click(string aName)
	{
		Program.Execute("click " + aName);
	}

	static T Panel<T>() where T : UIBasePanel
	{
		return UIManager.GetPanel<T>();
	}

	/// <summary>Starts the game with the first level passed, and enters the map from the preloader.</summary>
	void EnterMap()
	{
		ProfileManager.CurrentProfile.SetLastPassedLevel(Level(1));
		Run(3);
		Click("UIPreloaderPanel(Clone)/Background");
		Run(3);
	}

	[Fact]
	public void PreloaderSyncsThenANewProfileGoesStraightIntoTheFirstLevel()
	{
		// Half a second in, the preloader still reads Loading...; by 2.5 s it has synced and reads
		// Continue.
		Run(0.5f);
		UIPreloaderPanel preloader = Panel<UIPreloaderPanel>();
		Assert.True(preloader.IsShown);
		Assert.Equal("Loading...", preloader.labelState.text);
		Run(2);
		Assert.Equal("Continue", preloader.labelState.text);

		// A profile with no passed level skips the map and goes straight into Level_1 at normal
		// speed, with no loading panel left.
		Click("UIPreloaderPanel(Clone)/Background");
		Run(5);

		Assert.Equal("Level_1", Application.loadedLevelName);
		Assert.True(GameManager.IsLevelStarted);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(UIManager.HasPanel(UIPanelType.UILoadingPanel));
	}

	[Fact]
	public void PreloaderDelayOpensTheMapWithTheLevelsWithinReachAndTheClickedOneLoads()
	{
		ProfileManager.CurrentProfile.SetLastPassedLevel(Level(1));
		Run(3);
		Assert.False(Panel<UIMapPanel>().IsShown);
		// The preloader counts its delay in real time, from its Awake.
		System.Threading.Thread.Sleep(4100);
		// Past the delay, the map replaces the preloader. Only the level after the last passed one
		// is enabled, so Level2 can be played and Level3 cannot.
		Run(3);
		Assert.True(Panel<UIMapPanel>().IsShown);
		Assert.False(UIManager.HasPanel(UIPanelType.UIPreloaderPanel));
		Assert.True(GameObject.Find("Level2").GetComponent<UIButton>().isEnabled);
		Assert.False(GameObject.Find("Level3").GetComponent<UIButton>().isEnabled);

		Click("Level2");
		Click("ButtonPlay");
		// For the first second and a half, the Loading scene sits between the map and the level.
		Run(1.5f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.True(Panel<UILoadingPanel>().IsShown);
		Run(4);

		Assert.Equal("Level_2", Application.loadedLevelName);
		Assert.True(GameManager.IsLevelStarted);
		Assert.False(GameManager.IsLoadingLevel);
	}

	[Fact]
	public void TheLevelPanelShowsTheStarsWonClosesAndPlaysTheLevel()
	{
		// Two experience points on level 1 show as two lit stars on its panel, and Level2 shows
		// none.
		ProfileManager.CurrentProfile.ReceiveExperience(Level(1), 2);
		EnterMap();
		Click("Level1");
		UILevelPanel levelPanel = Panel<UILevelPanel>();
		Assert.True(levelPanel.IsShown);
		Assert.Equal("1", levelPanel.labelLevel.text);
		Assert.Equal(2, levelPanel.stars.Count(s => s.activeSelf));
		Click("ButtonClose");
		Assert.False(levelPanel.IsShown);
		Click("Level1");
		// Escape closes the level panel as ButtonClose does, and the map stays shown.
		Program.Execute("key Escape");
		Assert.False(levelPanel.IsShown);
		Assert.True(Panel<UIMapPanel>().IsShown);

		Click("Level2");
		Assert.Equal(0, levelPanel.stars.Count(s => s.activeSelf));
		Click("ButtonPlay");
		Run(6);
		Assert.Equal("Level_2", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeInALevelPausesPastTheTutorialAndAgainResumes()
	{
		Run(3);
		Click("UIPreloaderPanel(Clone)/Background");
		Run(6);
		// ButtonContinue closes the first level's tutorial dialog before Escape is tried.
		Click("ButtonContinue");
		Run(1);
		Program.Execute("key Escape");
		Assert.True(Panel<UIPausePanel>().IsShown);
		Assert.Equal(0f, Time.timeScale);
		Program.Execute("key Escape");
		Assert.False(Panel<UIPausePanel>().IsShown);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseOutranksAcceleration()
	{
		GameManager.AccelerateGame(true);
		Assert.Equal(ConstantManager.accelerationRatio, Time.timeScale);
		GameManager.PauseGame(true);
		Assert.Equal(0f, Time.timeScale);
		// Unpausing gives back the acceleration ratio still in force; only AccelerateGame(false)
		// returns to the standard ratio.
		GameManager.PauseGame(false);
		Assert.Equal(ConstantManager.accelerationRatio, Time.timeScale);
		GameManager.AccelerateGame(false);
		Assert.Equal(ConstantManager.standardRatio, Time.timeScale);
	}

	[Fact]
	public void FromALevelToTheMenuAgainAndOnToTheNextLevels()
	{
		EnterMap();
		Click("Level1");
		Click("ButtonPlay");
		Run(6);
		GameManager.RestartLevel();
		Run(6);
		Assert.Equal("Level_1", Application.loadedLevelName);
		Assert.True(GameManager.IsLevelStarted);

		GameManager.LoadNextLevel();
		Run(6);
		Assert.Equal("Level_2", Application.loadedLevelName);

		GameManager.LoadMainMenu();
		Run(4);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Panel<UIMapPanel>().IsShown);
		Assert.Equal(GameManager.GameState.MainMenu, GameManager.CurrentGameState);

		// Level 3 is the last of the three Forest levels, so the next level after it is the main
		// menu.
		GameManager.LoadLevel(Level(3));
		Run(6);
		GameManager.LoadNextLevel();
		Run(6);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PanelsAreOrderedBottomToTopAndEscapeReachesOnlyTheTopShownOne()
	{
		Run(3);
		UIBasePanel map = Panel<UIMapPanel>();
		UIBasePanel options = Panel<UIOptionsPanel>();
		UIBasePanel message = Panel<UIMessageBoxPanel>();
		map.ShowBelowAll();
		options.ShowAboveAll();
		// ShowBelow puts message just under options. ShowInstead then hides map and gives options
		// the depth at the bottom, under message.
		message.ShowBelow(options);
		Assert.True(map.Depth < message.Depth && message.Depth < options.Depth);
		Assert.Equal(options, UIManager.TopPanel);

		options.ShowInstead(map);
		Assert.False(map.IsShown);
		Assert.True(map.Depth < options.Depth && options.Depth < message.Depth);

		// Hiding the preloader and the waiting panel leaves message as the top shown panel. The
		// first Escape closes it alone, and the second closes options, back to the map.
		UIManager.Hide(UIPanelType.UIPreloaderPanel);
		UIManager.ShowAbove(UIPanelType.UIWaitingPanel, UIPanelType.UIMessageBoxPanel);
		UIManager.Hide(UIPanelType.UIWaitingPanel);
		Program.Execute("key Escape");
		Assert.False(message.IsShown);
		Assert.True(options.IsShown);
		Program.Execute("key Escape");
		Assert.False(options.IsShown);
		Assert.True(map.IsShown);

		// BlockScreen puts the waiting panel on top together with the block panel. Given a time of
		// 1 s, the block lifts by itself, checked here at 1.1 s.
		UIManager.BlockScreen();
		Assert.True(Panel<UIWaitingPanel>().IsShown);
		Assert.Equal(Panel<UIWaitingPanel>(), UIManager.TopPanel);
		Assert.True(UIManager.Instance.uiBlockPanel.IsShown);
		UIManager.UnblockScreen();
		Assert.False(UIManager.Instance.uiBlockPanel.IsShown);
		UIManager.BlockScreen(1f);
		Run(1.1f);
		Assert.False(UIManager.Instance.uiBlockPanel.IsShown);
	}

	[Fact]
	public void QuitSavesTheProfilesThatTheNextStartReads()
	{
		ProfileManager.CurrentProfile.SetLastPassedLevel(Level(2));
		Run(1);
		Program.Execute("quit");
		// Quit writes profiles.bin under the test's own data path. NextRun reads it back, and with
		// Level_2 passed the current level is Level_3.
		Assert.True(File.Exists(Path.Combine(dataPath, "profiles.bin")));

		NextRun();
		Assert.Equal("Level_3", ProfileManager.CurrentProfile.CurrentLevelInfo.Scene);
	}

	[Fact]
	public void ConnectionCheckAnswersByWhetherTheAddressAnswers()
	{
		Run(0.5f);
		GameManager manager = GameManager.Instance;
		Assert.Equal(Build.BundlesListingUrl, manager.testInternetUrl);
		bool answered = false;
		manager.testInternetUrl = "file://" + Path.Combine(Application.dataPath, "Resources/Properties/levels.xml");
		manager.CheckConnect(() => answered = true);
		Run(0.2f);
		Assert.True(answered && GameManager.HasInternetConnection);

		answered = false;
		manager.testInternetUrl = "file://" + Path.Combine(dataPath, "missing.xml");
		manager.CheckConnect(() => answered = true);
		Run(0.2f);
		Assert.True(answered);
		Assert.False(GameManager.HasInternetConnection);
	}

	[Fact]
	public void OptionsSwitchTheLanguageTheFontAndTheArabicAlignment()
	{
		EnterMap();
		Click("ButtonOptions");
		UIOptionsPanel options = Panel<UIOptionsPanel>();
		Assert.True(options.IsShown);
		Assert.Equal("English", options.labelLanguage.text);
		Assert.Equal(UIManager.Instance.uiMainFontDefault, UIManager.Instance.uiMainFontReference.replacement);

		// Languages cycle in the order English, German, Arabic. Two clicks reach Arabic, which
		// right-aligns the label and swaps in the Arabic font, and a third wraps back to English
		// and the default font.
		Click("ButtonLanguage");
		Click("ButtonLanguage");

		Assert.Equal("Arabic", options.labelLanguage.text);
		Assert.Equal(NGUIText.Alignment.Right, options.labelLanguage.alignment);
		Assert.Equal("Arabic", UIManager.Instance.uiMainFontReference.replacement.name);

		Click("ButtonLanguage");
		Assert.Equal("English", options.labelLanguage.text);
		Assert.NotEqual(NGUIText.Alignment.Right, options.labelLanguage.alignment);
		Assert.Equal(UIManager.Instance.uiMainFontDefault, UIManager.Instance.uiMainFontReference.replacement);
	}

	[Fact]
	public void SlotsOptionsButtonOpensTheOptionsAndBackReturns()
	{
		Run(3);
		UIManager.ShowAboveAll(UIPanelType.UISlotsPanel);
		// ButtonOptions on the slots panel shows the options in its place, and the options'
		// ButtonBack shows the slots again.
		Click("UISlotsPanel(Clone)/ButtonOptions");
		Run(0.1f);
		Assert.True(Panel<UIOptionsPanel>().IsShown);
		Assert.False(Panel<UISlotsPanel>().IsShown);

		Click("UIOptionsPanel(Clone)/ButtonBack");
		Assert.True(Panel<UISlotsPanel>().IsShown);
	}
}
