// The level scenes: the same small map for every level of Properties/levels, and the touch
// commands that the level's TouchController reads.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static partial class Program
{
	/// <summary>Registers every level scene named in Properties/levels with the level builder.</summary>
	static void RegisterLevels()
	{
		foreach (RegionTypes region in RegionManager.GetRegions())
		{
			foreach (int package in RegionManager.GetPackages(region))
			{
				foreach (LevelInfo level in RegionManager.GetLevels(region, package))
				{
					string scene = level.Scene;
					Engine.RegisterScene(scene, () => BuildLevel(scene));
				}
			}
		}
	}

	/// <summary>
	/// The pools, the level controller, the map (a track from the spawn to a fork, two branches and
	/// a river to the exit, four construction sites and an Obelisk on the ground), the level's two waves, the wave
	/// indicators and the camera rig.
	/// </summary>
	static void BuildLevel(string aScene)
	{
		var pool = new GameObject("PoolManager");
		pool.SetActive(false);
		PoolManager poolManager = pool.AddComponent<PoolManager>();
		poolManager.projectilesParent = poolManager.mobsParent = poolManager.effectsParent = poolManager.skillsParent =
			poolManager.helpersParent = poolManager.towersParent = pool.transform;
		pool.SetActive(true);

		LevelController levelController = new GameObject("LevelController").AddComponent<LevelController>();
		levelController.goldEasy = 400;
		levelController.goldNormal = 350;
		levelController.goldHard = 300;

		// The scene's image tutorial: slides under Resources/Tutorials/<scene name>/.
		TutorialManager tutorialManager = new GameObject("TutorialManager").AddComponent<TutorialManager>();
		tutorialManager.levelController = levelController;
		tutorialManager.tutorialIdentifier = Application.loadedLevelName;

		var locationObject = new GameObject("Location");
		locationObject.SetActive(false);
		Location location = locationObject.AddComponent<Location>();

		var ground = new GameObject("Ground");
		ground.tag = Location.GROUND_TAG;
		ground.layer = LayerMask.NameToLayer("Field");
		ground.transform.parent = locationObject.transform;
		BoxCollider groundCollider = ground.AddComponent<BoxCollider>();
		// Reaches past RaycastScene's 1000 units from anywhere within the camera bounds: all the camera can show.
		groundCollider.center = new Vector3(0f, -0.5f, -5f);
		groundCollider.size = new Vector3(2100f, 1f, 2100f);

		// Spawn -> fork -> left or right branch -> exit; fast mobs take the right branch.
		var spawn = new Waypoint(new Vector3(0f, 0f, 18f));
		var fork = new Waypoint(new Vector3(0f, 0f, 12f));
		var left = new Waypoint(new Vector3(-4f, 0f, 6f));
		var right = new Waypoint(new Vector3(4f, 0f, 6f));
		var exit = new Waypoint(new Vector3(0f, 0f, 0f));
		new Track(spawn, fork);
		fork.defaultTrack = new Track(fork, left);
		var selector = new TrackSelector { track = new Track(fork, right) };
		selector.mobTypeList.Add(MobTypes.Monster_Fast_S);
		fork.AddTrackSelector(selector);
		new Track(left, exit);
		new Track(right, exit);

		// Swimmers take the river from the fork straight to the exit.
		var river = new TrackSelector { track = new Track(fork, exit, TrackType.Water) };
		river.abilityList.Add(MobAbilityTypes.Swimming);
		fork.AddTrackSelector(river);

		// Skills are aimed at the track pairs over the first track and the river.
		AddTrackPair(locationObject, spawn.trackList[0], new Vector3(0f, 0.05f, 15f), new Vector3(1f, 0.1f, 6f));
		AddTrackPair(locationObject, river.track, new Vector3(0f, 0.05f, 6f), new Vector3(1f, 0.1f, 12f));

		foreach (Vector3 position in new[] { new Vector3(1.5f, 0f, 15f), new Vector3(-2f, 0f, 10f), new Vector3(2f, 0f, 10f), new Vector3(0f, 0f, 3f) })
		{
			var site = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Constructions/ConstructionSite"), position, Quaternion.identity);
			site.transform.parent = locationObject.transform;
			location.constructionSiteList.Add(site.GetComponent<ConstructionSite>());
		}
		// An Obelisk, where the swap skill can move a tower.
		var obelisk = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Constructions/Obelisk"), new Vector3(-2f, 0f, 15f), Quaternion.identity);
		obelisk.transform.parent = locationObject.transform;
		location.constructionSiteList.Add(obelisk.GetComponent<ConstructionSite>());

		location.waveList.AddRange(Waves(aScene, spawn));
		locationObject.SetActive(true);
		Object.Instantiate(Resources.Load("Prefabs/UI/UIWaveIndicatorManager"));
		Object.Instantiate(Resources.Load("Prefabs/Level/Pickup"), new Vector3(-4f, 0f, 14f), Quaternion.identity);
		Object.Instantiate(Resources.Load("Prefabs/Level/Weather"));

		// The rig pans and zooms (TouchController); its camera looks down at 45 degrees.
		var rig = new GameObject("CameraRig");
		rig.SetActive(false);
		rig.transform.position = new Vector3(0f, 15f, -8f);
		var cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.transform.parent = rig.transform;
		cameraObject.transform.localPosition = Vector3.zero;
		cameraObject.transform.eulerAngles = new Vector3(45f, 0f, 0f);
		Camera camera = cameraObject.AddComponent<Camera>();
		GlitchEffect glitch = cameraObject.AddComponent<GlitchEffect>();
		SetField(cameraObject.AddComponent<GameCamera>(), "glitchEffect", glitch);
		var bounds = new GameObject("CameraBounds");
		bounds.transform.parent = rig.transform;
		bounds.transform.localPosition = Vector3.zero;
		BoxCollider boundsCollider = bounds.AddComponent<BoxCollider>();
		boundsCollider.center = new Vector3(0f, -15f, 3f);
		boundsCollider.size = new Vector3(4f, 1f, 6f);
		boundsCollider.enabled = false;
		TouchController touchController = rig.AddComponent<TouchController>();
		SetField(touchController, "cachedCamera", camera);
		SetField(touchController, "cameraBoundsCollider", boundsCollider);
		rig.SetActive(true);
	}

	/// <summary>
	/// Each level's two waves: the first level's plain mobs, then the mobs with abilities (less than
	/// ten in all, so that a level can be passed without a kill).
	/// </summary>
	static Wave[] Waves(string aScene, Waypoint spawn)
	{
		switch (aScene)
		{
			case "Level_2":
				return new[] {
					NewWave(10f, NewUnit(MobTypes.Monster_Blocker_M, 1, 0f, spawn), NewUnit(MobTypes.Monster_Normal_M, 1, 1f, spawn),
						NewUnit(MobTypes.Monster_Summoner, 1, 3f, spawn), NewUnit(MobTypes.Monster_Blocker_S, 1, 5f, spawn)),
					NewWave(10f, NewUnit(MobTypes.Monster_Armor_Blue_M, 1, 0f, spawn), NewUnit(MobTypes.Monster_Armor_Green_M, 1, 1f, spawn),
						NewUnit(MobTypes.Mob_Boaty, 1, 2f, spawn)) };
			case "Level_3":
				return new[] {
					NewWave(10f, NewUnit(MobTypes.Monster_Regen_S, 1, 0f, spawn), NewUnit(MobTypes.Monster_SpeedBooster_Cylinder_S_2, 1, 1.5f, spawn),
						NewUnit(MobTypes.Monster_Normal_M, 1, 2.5f, spawn), NewUnit(MobTypes.Monster_Carrier_Basic, 1, 4f, spawn),
						NewUnit(MobTypes.Monster_Armor_S, 1, 6f, spawn)),
					NewWave(10f, NewUnit(MobTypes.Monster_StrongCarrier_XL, 1, 0f, spawn), NewUnit(MobTypes.Monster_Ultra_XXL, 1, 2f, spawn)) };
			default:
				return new[] {
					NewWave(10f, NewUnit(MobTypes.Monster_Normal_M, 3, 0f, spawn), NewUnit(MobTypes.Monster_Fast_S, 2, 2f, spawn)),
					NewWave(10f, NewUnit(MobTypes.Monster_Armor_Red_M, 2, 0f, spawn), NewUnit(MobTypes.Monster_Flying_S, 2, 1f, spawn),
						NewUnit(MobTypes.Monster_Fast_S, 2, 3f, spawn)) };
		}
	}

	static void AddTrackPair(GameObject aLocation, Track aTrack, Vector3 aCenter, Vector3 aSize)
	{
		var pair = new GameObject("TrackPair");
		pair.layer = LayerMask.NameToLayer("Field");
		pair.transform.parent = aLocation.transform;
		pair.AddComponent<TrackPair>().track = aTrack;
		BoxCollider collider = pair.AddComponent<BoxCollider>();
		collider.center = aCenter;
		collider.size = aSize;
	}

	static Wave NewWave(float delay, params WaveUnit[] units)
	{
		return new Wave { delay = delay, unitList = new List<WaveUnit>(units) };
	}

	static WaveUnit NewUnit(MobTypes type, int count, float delay, Waypoint spawn)
	{
		return new WaveUnit { mobType = type, count = count, delay = delay, interval = 1.5f, spawnWaypoint = spawn };
	}

	/// <summary>A serialized field of a scene object, as the editor would have set it.</summary>
	static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	#region Touches

	/// <summary>
	/// `tap X Y`, `press X Y`, `move X Y`, `release`: one finger at a screen point; `press`, `move`
	/// and `release` take a second finger's point after the first (`press X Y X2 Y2`).
	/// </summary>
	static void Touch(string command, string[] words)
	{
		Vector2[] points = words.Length > 2 ? new Vector2[(words.Length - 1) / 2] : lastTouch;
		for (int i = 0; words.Length > 2 && i < points.Length; i++)
		{
			points[i] = new Vector2(float.Parse(words[2 * i + 1], CultureInfo.InvariantCulture), float.Parse(words[2 * i + 2], CultureInfo.InvariantCulture));
		}
		switch (command)
		{
			case "tap":
				SetTouch(points, TouchPhase.Began);
				SetTouch(points, TouchPhase.Ended);
				break;
			case "press":
				SetTouch(points, TouchPhase.Began);
				break;
			case "move":
				SetTouch(points, TouchPhase.Moved);
				break;
			case "release":
				SetTouch(points, TouchPhase.Ended);
				break;
		}
	}

	static Vector2[] lastTouch = { Vector2.zero };

	/// <summary>One touch for each point, finger 0 first.</summary>
	static void SetTouch(Vector2[] points, TouchPhase phase)
	{
		lastTouch = points;
		var touches = new Touch[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			touches[i] = new Touch { fingerId = i, position = points[i], phase = phase, tapCount = 1 };
		}
		Engine.SetTouches(touches);
		Engine.Step();
	}

	#endregion
}
