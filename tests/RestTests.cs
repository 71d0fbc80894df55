/*
 * Checks small parts of the game one by one: editor tools that paint, place and turn blocks and
 * props; pickups, weather effects and ship passengers; NGUI widgets, the grid and the fading
 * background; and bilinear texture scaling. Config.CURRENT_GUI_ROTATION and Time.timeScale are
 * static and shared by all tests in the process, so the tests that change them set them back to 0
 * and 1 before asserting. Components whose fields must be set before Unity runs their Awake or
 * OnEnable are added to an inactive object that is switched on afterwards.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RestTests : DataWorld
{
	#region Editor tools

	static Block NewBlock()
	{
		return new GameObject("Block").AddComponent<Block>();
	}

	[Fact]
	public void PaintToolPaintsTheTopWithTheGuiRotationOrTheSide()
	{
		Block block = NewBlock();
		var tool = new PaintTool();
		tool.Init("grass");
		Config.CURRENT_GUI_ROTATION = 3;

		// A point 0.02 below the block's local position paints the top, turned by the GUI rotation
		// as quarter turns, here 3; a point 0.4 lower, with the rock texture, paints the side
		// instead.
		tool.ProcessBlockClick(block, block.transform.localPosition + new Vector3(0.3f, -0.02f, 0f));
		tool.Init("rock");
		tool.ProcessBlockClick(block, block.transform.localPosition + new Vector3(0.5f, -0.4f, 0f));
		Config.CURRENT_GUI_ROTATION = 0;

		Assert.Equal("grass", block.topTexture);
		Assert.Equal(3, block.topQuarterTurns);
		Assert.Equal("rock", block.sideTexture);
		// The mask 1 << 9 lets the tool's raycasts hit layer 9 only.
		Assert.Equal(1 << 9, tool.raycastMask);
	}

	[Fact]
	public void PropToolHoldsAPropUnderTheCursorTurnsItAndRemovesItOnDestroy()
	{
		var prefab = new GameObject("Tree");
		prefab.AddComponent<BaseProp>();
		var tool = new PropTool();
		tool.Init(prefab);
		// Init makes a held copy of the prefab; Single picks it as the one BaseProp other than the
		// prefab and throws if there is not exactly one.
		BaseProp held = Object.FindObjectsOfType(typeof(BaseProp)).Cast<BaseProp>().Single(p => p.gameObject != prefab);
		Config.CURRENT_GUI_ROTATION = 1;

		tool.ProcessVectorMove(new Vector3(4f, 0f, 2f));
		Frames(1);
		Config.CURRENT_GUI_ROTATION = 0;

		Assert.Equal("TempProps", held.transform.parent.name);
		Assert.Equal(new Vector3(4f, 0f, 2f), held.transform.localPosition);
		// GUI rotation 1 gives a yaw of 90 degrees, compared to 3 decimals because euler angles
		// read back as floats.
		Assert.Equal(90f, held.transform.localEulerAngles.y, 3);
		tool.ProcessDestroy();
		// Unity's overloaded == makes a destroyed object equal null, so this shows the held prop
		// is gone right after ProcessDestroy.
		Assert.True(held == null);
	}

	[Fact]
	public void SelectionToolSnapsTheSelectedBlockToTheNearestQuarterTurn()
	{
		Block block = NewBlock();
		// A yaw of 134 is 44 degrees from 90 and 46 from 180, so it should snap to 90, and the
		// tilts of 10 and 5 on x and z should be cleared.
		block.transform.localRotation = Quaternion.Euler(10f, 134f, 5f);
		var tool = new SelectionTool();

		tool.ProcessUpdate();
		tool.ProcessBlockClick(block, Vector3.zero);
		tool.ProcessUpdate();

		Assert.Equal(new Vector3(0f, 90f, 0f), Round(block.transform.localEulerAngles));
	}

	/// <summary>
	/// Rounds each axis so that float noise in the read-back euler angles does not fail the exact
	/// compare.
	/// </summary>
	static Vector3 Round(Vector3 aVector)
	{
		return new Vector3(Mathf.Round(aVector.x), Mathf.Round(aVector.y), Mathf.Round(aVector.z));
	}

	#endregion

	#region Level: pickups, weather, ship

	/// <summary>
	/// Runs the preloader, taps its background to go on, then runs long enough for the level scene
	/// to be up before the tests look for pickups.
	/// </summary>
	void EnterLevel()
	{
		Engine.Run(2.5f);
		Program.Execute("click UIPreloaderPanel(Clone)/Background");
		Engine.Run(5f);
	}

	[Fact]
	public void ATappedPickupIsCollectedHiddenAndHandsOutWhatItRolled()
	{
		EnterLevel();
		LevelController level = GlobalManager.currentLevelController;
		int gold = level.gold, health = level.Health;
		GameObject pickup = Object.FindObjectOfType<PickableObject>().gameObject;
		Vector3 point = Camera.main.WorldToScreenPoint(pickup.transform.position);
		// A press while paused, released after resuming, is no tap on the pickup.
		Program.Execute("click ButtonPause");
		Program.Execute(string.Format(CultureInfo.InvariantCulture, "press {0} {1}", point.x, point.y));
		Program.Execute("click ButtonClose");
		Program.Execute("release");
		Assert.True(pickup.activeSelf);

		Program.Execute(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", point.x, point.y));

		Assert.False(pickup.activeSelf);
		// The reward is read from the last log line naming a pickup: gold may rise by 10 or health
		// by 1 only when that line ends with the matching text; any other roll leaves both
		// unchanged.
		string reward = Engine.Log.Last(l => l.Contains("Pickup "));
		Assert.Equal(reward.EndsWith("Gold +10") ? gold + 10 : gold, (int)level.gold);
		Assert.Equal(reward.EndsWith("Life +1") ? health + 1 : health, level.Health);
	}

	[Fact]
	public void APickupRollsOnlyAmongTheRewardsWithAShare()
	{
		EnterLevel();
		LevelController level = GlobalManager.currentLevelController;
		int gold = level.gold, health = level.Health;
		var pickup = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Level/Pickup"))).GetComponent<PickableObject>();

		// Four rounds: no share at all, then diamonds only, health only and gold only, so over the
		// whole loop gold must rise by exactly 10 and health by exactly 1.
		foreach (int[] shares in new[] { new[] { 0, 0, 0 }, new[] { 5, 0, 0 }, new[] { 0, 5, 0 }, new[] { 0, 0, 5 } })
		{
			Share(pickup, "diamondShare", shares[0]);
			Share(pickup, "healthShare", shares[1]);
			Share(pickup, "goldShare", shares[2]);
			// DeliverReward and the share fields are private and reached by name through
			// reflection; renaming them makes GetMethod or GetField return null and the call
			// throw.
			typeof(PickableObject).GetMethod("DeliverReward", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pickup, null);
		}

		Assert.Equal(gold + 10, (int)level.gold);
		Assert.Equal(health + 1, level.Health);
	}

	static void Share(PickableObject aPickup, string aName, int aShare)
	{
		typeof(PickableObject).GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(aPickup, aShare);
	}

	[Fact]
	public void WeatherAndLocalEffectsFollowTheCameraFxSetting()
	{
		Frames(2);
		var weather = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Level/Weather"));
		GameObject effects = weather.transform.Find("Effects").gameObject, smoke = weather.transform.Find("Smoke/Particles").gameObject;
		MainSettings.CameraFX = false;
		// Effects are switched on by hand while CameraFX is off; one frame later they are expected
		// off again.
		effects.SetActive(true);
		Frames(1);
		Assert.False(effects.activeSelf);

		MainSettings.CameraFX = true;
		Frames(1);
		Assert.True(effects.activeSelf && smoke.activeSelf);
		Assert.True(weather.GetComponent<FXController>().RainState);

		// CameraFX goes off for one frame and back on with no frame after it, and both effects and
		// smoke are still expected inactive.
		MainSettings.CameraFX = false;
		Frames(1);
		MainSettings.CameraFX = true;

		Assert.False(effects.activeSelf || smoke.activeSelf);
	}

	[Fact]
	public void AShipPassengerFollowsTheShipsBone()
	{
		var bone = new GameObject("Bone").transform;
		var passenger = new GameObject("Passenger");
		// The object stays inactive while rootBone is set, so ShipPassenger's Awake and OnEnable,
		// which Unity holds back until activation, already see the bone.
		passenger.SetActive(false);
		passenger.AddComponent<ShipPassenger>().rootBone = bone;
		passenger.SetActive(true);

		bone.position = new Vector3(1f, 2f, 3f);
		bone.rotation = Quaternion.Euler(0f, 30f, 0f);
		Frames(1);

		Assert.Equal(bone.position, passenger.transform.position);
		Assert.Equal(bone.rotation, passenger.transform.rotation);
	}

	#endregion

	#region Widgets and textures

	[Fact]
	public void WidgetFitterFitsTheColliderToTheWidget()
	{
		var button = new GameObject("Button");
		button.SetActive(false);
		UISprite sprite = button.AddComponent<UISprite>();
		sprite.width = 300;
		sprite.height = 80;
		BoxCollider box = button.AddComponent<BoxCollider>();
		// With RunOnlyOnce false the fitter keeps following the sprite: the box is 300 by 80 with
		// depth 0 as soon as the object is switched on, and 120 wide one frame after the sprite
		// shrinks.
		button.AddComponent<UIWidgetFitter>().RunOnlyOnce = false;
		button.SetActive(true);
		Assert.Equal(new Vector3(300f, 80f, 0f), box.size);

		sprite.width = 120;
		Frames(1);

		Assert.Equal(new Vector3(120f, 80f, 0f), box.size);
	}

	[Fact]
	public void PrefabLoaderPutsItsPrefabInPlaceAndRemovesItself()
	{
		var loader = new GameObject("Loader");
		loader.SetActive(false);
		// Inactive until prefabName is set, for the same reason as above; one frame after
		// activation one more UIWaitingPanel exists and the loader object is destroyed.
		loader.AddComponent<UIPrefabLoader>().prefabName = "UIWaitingPanel";
		int before = Object.FindObjectsOfType(typeof(UIWaitingPanel)).Length;

		loader.SetActive(true);
		Frames(1);

		Assert.Equal(before + 1, Object.FindObjectsOfType(typeof(UIWaitingPanel)).Length);
		Assert.True(loader == null);
	}

	[Fact]
	public void GridRefreshLaysOutAtOnceAndTheOffsetCentresTheLastLine()
	{
		UIGrid grid = new GameObject("Grid").AddComponent<UIGrid>();
		grid.maxPerLine = 4;
		grid.cellWidth = 100f;
		for (int i = 0; i < 6; i++)
		{
			new GameObject("Cell" + i).transform.parent = grid.transform;
		}

		grid.Refresh();

		Assert.Equal(new Vector3(100f, -200f, 0f), grid.transform.GetChild(5).localPosition);
		// The offset centres a short last line: with 6 cells the last line holds 2 of 4, so index
		// 4 gets 2 × 100 / 2 = 100; with 3 cells the only line is 1 short, giving 50; index 0 of 6
		// is on a full line, index 6 of 9 is not on the last line and 8 cells fill both lines, all
		// giving 0.
		Assert.Equal(100f, grid.GetOffset(4, 6));
		Assert.Equal(0f, grid.GetOffset(0, 6));
		Assert.Equal(50f, grid.GetOffset(2, 3));
		Assert.Equal(0f, grid.GetOffset(6, 9));
		Assert.Equal(0f, grid.GetOffset(7, 8));
	}

	[Fact]
	public void BackgroundFadesOutInRealTimeAndHides()
	{
		Frames(2);
		var panel = new GameObject("Background");
		panel.AddComponent<UIPanel>();
		UIBackground background = panel.AddComponent<UIBackground>();
		bool faded = false;
		EventDelegate.Add(background.onEndFadingOut, () => faded = true);
		// With the time scale at 0, the fade can only progress on real time.
		Time.timeScale = 0f;

		background.StartFading(1f, 0f, 2f, 0.2f, true);
		Engine.Run(0.4f);
		// At 0.4 seconds the background is still shown, partly faded; by 0.9 seconds it must be at
		// alpha 0, hidden, with onEndFadingOut fired.
		Assert.True(background.IsShown && background.Alpha < 1f && background.Alpha > 0f);
		Engine.Run(0.5f);
		Time.timeScale = 1f;

		Assert.Equal(0f, background.Alpha);
		Assert.False(background.IsShown);
		Assert.True(faded);
	}

	[Fact]
	public void TextureScaleScalesBilinear()
	{
		var source = new Texture2D(2, 1);
		source.SetPixels(new[] { new Color(0f, 0f, 0f, 1f), new Color(1f, 1f, 1f, 1f) });

		Texture2D scaled = TextureScale.ScaleTexture(source, 4, 1);

		// A black and a white pixel scaled to four are expected to give red values 0.5, 0, 0.5 and
		// 1.
		Assert.Equal(new[] { 0.5f, 0f, 0.5f, 1f }, scaled.GetPixels().Select(c => c.r));
		Assert.Equal(4, scaled.width);
	}

	#endregion
}
