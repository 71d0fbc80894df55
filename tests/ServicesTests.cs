/*
 * Runs the program through its services: content bundles published by ContentServer and cached by
 * BundleManager, the preloader's update and error panels, video recording and sharing, rating
 * prompts, reward notices, the promotion banner and the analytics events logged along the way.
 * Most tests run engine time, click UI objects by path and then check panels, Engine.Log lines and
 * Engine.OpenedURLs. Publish writes a listing of a given version under dataPath, and
 * StartWithBundles points Build at it and starts the program again, so the bundle flow begins at
 * the preloader. Build's fields are static, so Dispose sets them back before the world's own
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Assets.Scripts.UI.Panels;
using Scripts.Engine.Promotion;
using UnityEngine;
using Xunit;

public class ServicesTests : DataWorld, IDisposable
{
	static void Run(float aSeconds)
	{
		Engine.Run(aSeconds);
	}

	static void Click(string aName)
	{
		Program.Execute("click " + aName);
	}

	/// <summary>Publishes content of that version on the content server stand-in; returns the listing's URL.</summary>
	string Publish(int aVersion)
	{
		// Each version gets its own folder server plus the version under dataPath, filled from the
		// project's Resources folder.
		return ContentServer.Publish(Path.Combine(dataPath, "server" + aVersion), aVersion, Path.Combine(Application.dataPath, "Resources"));
	}

	/// <summary>Starts the program again as `--bundles URL` starts it.</summary>
	void StartWithBundles(string aListingUrl)
	{
		// Set before Program.Start so that this start sees bundles switched on with this listing.
		Build.HasBundles = true;
		Build.BundlesListingUrl = aListingUrl;
		Program.Start(dataPath);
	}

	void IDisposable.Dispose()
	{
		Build.HasBundles = false;
		Build.BundlesListingUrl = "http://127.0.0.1:8080/bundles.xml";
		Dispose();
	}

	#region Jobs

	[Fact]
	public void PreloaderDownloadsANewerListingThenTheNextStartFindsItCachedAndALevelLoadsItsBundle()
	{
		// Version 2 is newer than what is cached, so the update panel opens with the uncached
		// size; OK caches every bundle and saves the listing, a second start shows no update
		// panel, and entering level 1 logs bundle 1_1 as loaded.
		StartWithBundles(Publish(2));
		Run(3);
		var update = UIManager.GetPanel<UIUpdatePanel>();
		Assert.True(update.IsShown);
		Assert.True(BundleManager.GetUncachedBundlesSize() > 0);
		Assert.Equal(LanguageManager.GetTextFormatted("MainMenu", "UpdateSize", BundleManager.GetUncachedBundlesSize()), update.labelDescription.text);

		Click("UIUpdatePanel(Clone)/ButtonOk");
		Run(1);
		Assert.True(BundleManager.IsAllBundlesCached);
		Assert.Equal(2, BundleListing.LoadFromDisk().Version);

		Program.Start(dataPath);
		Run(3);
		Assert.False(UIManager.HasPanel(UIPanelType.UIUpdatePanel));
		Assert.True(BundleManager.IsAllBundlesCached);
		Click("UIPreloaderPanel(Clone)/Background");
		Run(5);
		Assert.Equal("Level_1", Application.loadedLevelName);
		Assert.Contains("[System] Bundle 1_1 was loaded.", Engine.Log);
	}

	[Fact]
	public void VideoButtonOpensTheVideoPanelAndTheMapButtonWaitsForTheSharingWindow()
	{
		Run(3);
		Click("UIPreloaderPanel(Clone)/Background");
		Run(5);
		GameManager.WinGame(10, 3);
		Click("UIWinPanel(Clone)/ButtonVideos");
		Assert.True(UIManager.GetPanel<UIEveryplayPanel>().IsShown);
		Click("UIEveryplayPanel(Clone)/ButtonRecord");
		Assert.True(Everyplay.IsRecording());
		Click("UIEveryplayPanel(Clone)/ButtonShare");
		// While the win panel is open the shared metadata is 1, 0 and the current health; after
		// the map button it is 1, 3 and 10, matching the values passed to WinGame.
		Assert.Equal(new object[] { 1, 0, GlobalManager.currentLevelController.Health }, Everyplay.Metadata.Values);
		Click("UIEveryplayPanel(Clone)/ButtonClose");

		Click("UIWinPanel(Clone)/ButtonMap");
		Assert.False(Everyplay.IsRecording());
		Assert.Equal(new object[] { 1, 3, 10 }, Everyplay.Metadata.Values);
		Run(3);
		// The last view-closed line must fall between recording stopped and the quit event: the
		// map button stops recording, waits for the sharing view to close, and only then quits the
		// level.
		Assert.InRange(Engine.Log.LastIndexOf("Everyplay: view closed"), Engine.Log.IndexOf("Everyplay: recording stopped"), Engine.Log.IndexOf("GameAnalytics: design Level:Quit:1_1"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ShareOpensTheMailUrlWithTheLocalizedSubjectAndText()
	{
		// On WebGL sharing opens a mail URL, with subject and body percent-escaped as the assert
		// shows.
		Engine.Platform = RuntimePlatform.WebGLPlayer;
		new GameObject("Share").AddComponent<NativeShare>().ShareForWebGL(false, "friend@mail.test", null);
		Run(0.1f);

		Assert.Equal("mailto:friend@mail.test?subject=Share%20your%20video&body=Show%20your%20friends%20how%20you%20defended%20the%20realm%21", Engine.OpenedURLs.Single());
	}

	[Fact]
	public void ShareOnAndroidWritesTheImageAndStartsTheChooserWithTheLocalizedSubject()
	{
		// On Android sharing writes JumpnRush.png to persistentDataPath and logs the Java calls
		// that set the subject and open the chooser.
		Engine.Platform = RuntimePlatform.Android;
		Run(3);
		NativeShare share = new GameObject("ShareButton").AddComponent<NativeShare>();

		share.Share();
		Frames(3);

		Assert.True(File.Exists(Application.persistentDataPath + "/JumpnRush.png"));
		Assert.Contains("Java: android.content.Intent.putExtra(android.content.Intent.EXTRA_SUBJECT, Share your video)", Engine.Log);
		Assert.Contains("Java: com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent.createChooser)", Engine.Log);
	}

	/// <summary>Plays Level_2, whose data asks for a rating, to its win.</summary>
	static void WinLevel2()
	{
		GameManager.LoadLevel(Level(2));
		Run(6);
		GameManager.WinGame(10, 3);
		Run(0.5f);
	}

	[Fact]
	public void AWinOfALevelThatAsksForARatingShowsItEvenUnconnectedCancelAsksAgainAndOkOpensTheStoreOnce()
	{
		// The first win shows the prompt without an internet connection; Cancel opens no URL and a
		// later win asks again; OK opens the store URL built from androidAppId once, and the third
		// win asks no more.
		Run(3);
		WinLevel2();
		Assert.False(GameManager.HasInternetConnection);
		Assert.True(UIManager.GetPanel<UIRateAppPanel>().IsShown);
		Assert.Equal("Rate the game", GameObject.Find("UIRateAppPanel(Clone)/LabelTitle").GetComponent<UILabel>().text);
		Click("UIRateAppPanel(Clone)/ButtonCancel");
		Assert.False(UIManager.GetPanel<UIRateAppPanel>().IsShown);
		Assert.Empty(Engine.OpenedURLs);

		WinLevel2();
		Click("UIRateAppPanel(Clone)/ButtonOk");
		Assert.False(UIManager.GetPanel<UIRateAppPanel>().IsShown);
		Assert.Equal("market://details?id=" + ConstantManager.androidAppId, Engine.OpenedURLs.Single());

		WinLevel2();
		Assert.False(UIManager.GetPanel<UIRateAppPanel>().IsShown);
	}

	[Fact]
	public void DiamondRewardAndConnectedNoticesShowTheirLocalizedText()
	{
		Run(1);
		UIRequestSuccessfullPanel.ShowDiamandReward(5);
		var reward = UIManager.GetPanel<UIRequestSuccessfullPanel>();
		Assert.True(reward.IsShown);
		Assert.Equal("You received 5 diamonds!", reward.labelDescription.text);
		// The diamond notice shows no close button and is dismissed with ButtonOk.
		Assert.False(reward.closeButtno.activeSelf);
		Click("UIRequestSuccessfullPanel(Clone)/ButtonOk");

		UISuccessfullyConnectedPanel connected = UISuccessfullyConnectedPanel.ShowConnectedToFB();
		Assert.True(connected.IsShown);
		Assert.Equal("Connected", connected.labelTitle.text);
		Assert.Equal("You are connected to Facebook.", connected.labelDescription.text);
	}

	[Fact]
	public void TheMapsBannerShowsEachAppInTurnAndAClickOpensTheUrlOfOnlyThoseOfferedHere()
	{
		ProfileManager.CurrentProfile.SetLastPassedLevel(Level(1));
		Run(3);
		Click("UIPreloaderPanel(Clone)/Background");
		Run(3);
		// Another view, of another list, with its textures in the app view's own folder.
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Tests/CrossPromotion"));
		Assert.Equal("wide_Forts", GameObject.Find("CrossPromotion(Clone)/Banner").GetComponent<UITexture>().mainTexture.name);
		var banner = GameObject.Find("UIMapPanel(Clone)/CrossPromotion/Banner").GetComponent<UITexture>();
		var shown = new System.Collections.Generic.List<string>();
		// Each of four rounds takes the app from the banner texture name after "wide_", clicks it
		// and expects the app's URL, or nothing for Islands; a little over a second then passes
		// both on the real clock and in engine time before the next round, and over the rounds all
		// three apps must show.
		for (int i = 0; i < 4; i++)
		{
			string app = banner.mainTexture.name.Substring("wide_".Length);
			shown.Add(app);
			Engine.OpenedURLs.Clear();
			Click("UIMapPanel(Clone)/CrossPromotion/Banner");
			Assert.Equal(app == "Islands" ? new string[0] : new[] { "http://127.0.0.1:8080/apps/" + app }, Engine.OpenedURLs);
			Thread.Sleep(1100);
			Run(1.1f);
		}
		Assert.Equal(new[] { "Castles", "Islands", "Rockets" }, shown.Distinct().OrderBy(a => a));

		Engine.Platform = RuntimePlatform.Android;
		// On Android only Castles and Rockets are valid, and the wide banner of Castles is found
		// by orientation and name.
		Assert.Equal(2, PromotionManager.Instance.AvailableCount);
		Assert.Equal(new[] { "Castles", "Rockets" }, PromotionManager.Instance.Promotions.Where(p => p.Valid).Select(p => p.name));
		Assert.Equal("wide_Castles", PromotionManager.Instance.GetBannerTexture(BannerOrientation.Wide, "Castles").name);
		// A line without a name takes no banner.
		var parse = typeof(PromotionManager).GetMethod("ParsePromotions", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Empty(((List<PromotionEntry>)parse.Invoke(PromotionManager.Instance, new object[] { "Tests/TheirApps" }))[1].PromotionTextures);
	}

	[Fact]
	public void TuneMeasuresASessionAtStart()
	{
		Assert.Contains("Tune: session measured for advertiser local-advertiser", Engine.Log);
	}

	[Fact]
	public void PreloaderStepsAndLevelProgressReachGameAnalyticsWithTheirArea()
	{
		Run(3);
		Click("UIPreloaderPanel(Clone)/Background");
		Run(5);
		GameManager.WinGame(10, 3);
		Click("UIWinPanel(Clone)/ButtonRestart");
		Run(5);
		GameManager.LoseGame();
		GameManager.LoadMainMenu(UIPanelType.UIMapPanel);
		Run(3);

		// One loading and loaded pair per start, the entry, then level 1_1 started and completed,
		// restarted, started again, failed, and quit on leaving for the map.
		Assert.Equal(new[]
		{
			"design Game:Loading", "design Game:Loaded", "design Game:Loading", "design Game:Loaded", "design Game:Entered",
			"progression Start 1_1", "progression Complete 1_1", "design Level:Restart:1_1", "progression Start 1_1",
			"progression Fail 1_1", "design Level:Quit:1_1"
		}, Engine.Log.Where(l => l.StartsWith("GameAnalytics: ")).Select(l => l.Substring(15)));
	}

	#endregion

	#region Rules

	[Fact]
	public void AnOlderListingIsIgnoredAndANewerOneWipesTheCacheOnceSaved()
	{
		var listing = new BundleListing();
		listing.SyncWithXml(new WWW(Publish(2)).text);
		listing.SyncWithXml(new WWW(Publish(1)).text);
		// Syncing version 2 and then version 1 keeps version 2 and its bundle versions.
		Assert.Equal(2, listing.Version);
		Assert.Equal(2, listing.GetBundle("Properties").version);

		BundleEntry cached = listing.GetBundle("Properties");
		// A null error means Properties is now cached; after version 3 is synced it counts once
		// among the uncached bundles, and CleanCacheIfNeeded drops the cached copy.
		Assert.Null(WWW.LoadFromCacheOrDownload(cached.url, cached.version, cached.crc).error);
		Assert.True(cached.IsCached);
		listing.SyncWithXml(new WWW(Publish(3)).text);
		Assert.Equal(1, listing.GetUncachedBundles().Count(b => b.name == "Properties"));
		listing.CleanCacheIfNeeded();
		Assert.False(cached.IsCached);
	}

	[Fact]
	public void AFailedDownloadOffersRetryAndContinue()
	{
		string url = Publish(2);
		// With 1_1.zip gone from the published folder caching fails; OK retries, logging a second
		// caching start and showing the message again, and Cancel leaves the bundles uncached with
		// the preloader offering Continue.
		File.Delete(Path.Combine(dataPath, "server2", "1_1.zip"));
		StartWithBundles(url);
		Run(3);
		Click("UIUpdatePanel(Clone)/ButtonOk");
		Run(1);
		var message = UIManager.GetPanel<UIMessageBoxPanel>();
		Assert.True(message.IsShown);
		Assert.Equal("Could not download the game content.", message.labelDescription.text);

		Click("UIMessageBoxPanel(Clone)/ButtonOk");
		Run(1);
		Assert.True(message.IsShown);
		Assert.Equal(2, Engine.Log.Count(l => l == "[System] Start caching all bundles..."));

		Click("UIMessageBoxPanel(Clone)/ButtonCancel");
		Assert.False(message.IsShown);
		Assert.False(BundleManager.IsAllBundlesCached);
		Assert.Equal("Continue", UIManager.GetPanel<UIPreloaderPanel>().labelState.text);
	}

	[Fact]
	public void BundlesUnreadableInTheCacheFailTheirLoad()
	{
		StartWithBundles(Publish(2));
		Run(3);
		Click("UIUpdatePanel(Clone)/ButtonOk");
		Run(1);
		// Every cached file is overwritten with plain text: the preloaded load still calls its
		// done callback but sets HasErrors, and the level bundle calls its failure callback and
		// stays unloaded.
		foreach (string file in Directory.GetFiles(Path.Combine(dataPath, "Cache"), "*", SearchOption.AllDirectories))
		{
			File.WriteAllText(file, "not a bundle");
		}

		bool loaded = false, failed = false;
		BundleManager.LoadPreloadedBundles(() => loaded = true, null);
		BundleManager.LoadLevelBundle(Level(1), null, () => failed = true);
		Run(0.1f);
		Assert.True(loaded && BundleManager.HasErrors);
		Assert.True(failed);
		Assert.False(BundleManager.IsBundleLoaded("1_1"));
	}

	#endregion
}
