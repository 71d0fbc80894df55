/*
 * Finds and loads game assets from Unity's Resources folders and from asset bundles, keyed by enum
 * values or by names. Each prefab getter turns its key into a file name with ToString, joins it to
 * a folder constant through GetFullPath, and keeps each non-null result in its own static
 * dictionary so later calls skip Resources.Load. Texture, atlas and font getters load again on
 * every call, with no caching. The cross loaders try a bundle first, but only when the bundle
 * named by the first segment of the bundle path is already loaded, and fall back to Resources when
 * that gives null. ClearAll empties the prefab caches and then asks both the bundle manager and
 * Unity to unload assets.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ResourcesManager
{
	#region CONSTS
	public const string MANAGERS_FOLDER 				= "Prefabs/Managers/";
	
	// Localization & Notification
	public const string RESOURCES_PROPERTIES_PATH 		= "Properties";
	/// <summary>
	/// The RESOURCES_ paths here and below are relative to a Resources folder and have no leading
	/// or trailing slash, because GetFullPath inserts the single '/' before the file name.
	/// </summary>
	public const string RESOURCES_LOCALIZATION_PATH 	= "Localization";
	public const string RESOURCES_LOCALIZATION_FLAGS_PATH = "Localization/Flags";
	public const string RESOURCES_LOCALIZATION_FONTS_PATH = "Localization/Fonts";

	// Pools & Prefabs
	public const string RESOURCES_CONSTRUCTIONS_PATH 	= "Prefabs/Constructions";
	public const string RESOURCES_TOWERS_PATH 			= "Prefabs/Towers";
	public const string RESOURCES_PROJECTILES_PATH 		= "Prefabs/Projectiles";
	public const string RESOURCES_MOBS_PATH 			= "Prefabs/Mobs";
	public const string RESOURCES_EFFECTS_PATH 			= "Prefabs/Effects";
	public const string RESOURCES_SKILLS_PATH 			= "Prefabs/Skills";
	public const string RESOURCES_GAME_HELPERS_PATH 	= "Prefabs/GameHelper";
	public const string RESOURCES_UI_PREFABS_PATH 		= "Prefabs/UI";
	public const string RESOURCES_AUDIO_PREFABS_PATH 	= "Prefabs/Audio";

	// UI Related
	public const string RESOURCES_UI_ATLASES_PATH 		= "UI/Prefabs/Atlases";
	public const string RESOURCES_UI_FONTS_PATH 		= "UI/Prefabs/Fonts";
	public const string RESOURCES_TUTORIAL_TEXTURES_PATH= "UI/Textures/Tutorial";
	public const string RESOURCES_REGIONS_TEXTURES_PATH = "UI/Textures/Regions";
	public const string RESOURCES_MAPS_TEXTURES_PATH 	= "UI/Textures/Maps";
	public const string RESOURCES_LEVELS_TEXTURES_PATH 	= "UI/Textures/Levels";
	public const string RESOURCES_LOADING_TEXTURES_PATH = "UI/Textures/Loading";
	/// <summary>
	/// GetUiLoadingTextureRandomly picks a file named by a number from 1 through this count, so the
	/// loading folder needs textures named 1 to 10; a number with no matching file yields a null
	/// texture.
	/// </summary>
	public const int RESOURCES_LOADING_TEXTURES_COUNT 	= 10;
	public const string RESOURCES_NOTIFICATIONS_PATH 	= "Notifications";


	// Bundles
	public const string BUNDLE_PROPERTIES_PATH 			= "Properties";
	/// <summary>
	/// GetBundleName takes only the part before the first '/' as the bundle name, so
	/// "Localization/Flags" is looked for in the "Localization" bundle, while the whole path plus
	/// file name goes to BundleManager.LoadAsset.
	/// </summary>
	public const string BUNDLE_LOCALIZATION_PATH 		= "Localization";
	public const string BUNDLE_NOTIFICATIONS_PATH 		= "Notifications";
	public const string BUNDLE_LOCALIZATION_FLAGS_PATH 	= "Localization/Flags";
	public const string BUNDLE_LOCALIZATION_FONTS_PATH 	= "Localization/Fonts";
	public const string BUNDLE_TUTORIAL_TEXTURES_PATH 	= "UI/Textures/Tutorial";
	public const string BUNDLE_REGIONS_TEXTURES_PATH 	= "UI/Textures/Regions";
	public const string BUNDLE_MAPS_TEXTURES_PATH 		= "UI/Textures/Maps";
	public const string BUNDLE_LEVELS_TEXTURES_PATH 	= "UI/Textures/Levels";
	
	// Assets
	public const string ASSETS_TUTORIAL_TEXTURES_PATH 	= "Assets/AssetBundleResources/UI/Textures/Tutorial";
	/// <summary>
	/// Unlike the Resources and bundle paths, these start at the project's Assets folder.
	/// </summary>
	public const string ASSETS_REGIONS_TEXTURES_PATH 	= "Assets/AssetBundleResources/UI/Textures/Regions";
	public const string ASSETS_MAPS_TEXTURES_PATH 		= "Assets/AssetBundleResources/UI/Textures/Maps";
	public const string ASSETS_LEVELS_TEXTURES_PATH 	= "Assets/AssetBundleResources/UI/Textures/Levels";
	
	#endregion
	
	
	#region PRIVATE FIELDS
	// Pools & Prefabs
	private static Dictionary<ConstructionTypes, GameObject> constructionPrefabsDictionary = new Dictionary<ConstructionTypes, GameObject>();
	/// <summary>
	/// Each cache maps a type to its loaded prefab; entries are added only after a successful load,
	/// so a missing prefab is never cached and is looked up again on every request.
	/// </summary>
	private static Dictionary<TowerTypes, GameObject> towerPrefabsDictionary = new Dictionary<TowerTypes, GameObject>();
	private static Dictionary<ProjectileTypes, GameObject> projectilePrefabsDictionary = new Dictionary<ProjectileTypes, GameObject>();
	private static Dictionary<MobTypes, GameObject> mobPrefabsDictionary = new Dictionary<MobTypes, GameObject>();
	private static Dictionary<EffectTypes, GameObject> effectPrefabsDictionary = new Dictionary<EffectTypes, GameObject>();
	private static Dictionary<SkillTypes, GameObject> skillPrefabsDictionary = new Dictionary<SkillTypes, GameObject>();
	private static Dictionary<GameHelperTypes, GameObject> gameHelperPrefabsDictionary = new Dictionary<GameHelperTypes, GameObject>();
	/// <summary>
	/// Keyed by the exact name passed to GetUiPrefabs with the default case-sensitive string
	/// comparison, so names differing only in case are cached as separate entries.
	/// </summary>
	private static Dictionary<string, GameObject> uiPrefabsDictionary = new Dictionary<string, GameObject>();
	/// <summary>
	/// Single cached prefab for GetAudioPrefab; null means it has not been loaded yet.
	/// </summary>
	private static GameObject audioController = null;
	#endregion


	#region PUBLIC PROPERTIES
	// Localization & Notification
	public static string FULL_RESOURCES_PROPERTIES_PATH 		{ get { return  string.Format("{0}/Resources/{1}", Application.dataPath, RESOURCES_PROPERTIES_PATH); } }
	public static string FULL_RESOURCES_LOCALIZATION_PATH 		{ get { return  string.Format("{0}/Resources/{1}", Application.dataPath, RESOURCES_LOCALIZATION_PATH); } }
	public static string FULL_RESOURCES_NOTIFICATIONS_PATH 		{ get { return  string.Format("{0}/Resources/{1}", Application.dataPath, RESOURCES_NOTIFICATIONS_PATH); } }
	#endregion


	#region PUBLIC METHODS
	/// <summary>
	/// Pools & Prefabs
	/// </summary>
	/// <param name='aConstructionType'>
	/// A construction type.
	/// </param>
	public static GameObject GetPrefab(ConstructionTypes aConstructionType)
	{
		// On a miss the prefab is loaded by the enum's name: a value whose ToString is Foo loads
		// "Prefabs/Constructions/Foo", and an undefined numeric value such as 99 loads
		// "Prefabs/Constructions/99".
		if( !constructionPrefabsDictionary.ContainsKey(aConstructionType) )
		{			
			GameObject constructionPrefab = ResourcesLoadAsGameObject(RESOURCES_CONSTRUCTIONS_PATH, aConstructionType.ToString());
			
			if(constructionPrefab != null)
			{
				// Cached only when found; a null result returns null without adding an entry, so
				// the next call tries Resources.Load again.
				constructionPrefabsDictionary[aConstructionType] = constructionPrefab;
				return constructionPrefab;
			}
			
			return null;	
		}
		else
		{
			return constructionPrefabsDictionary[aConstructionType];
		}
	}

	public static GameObject GetPrefab(TowerTypes aTowerType)
	{
		// Same lookup-then-load pattern as the construction overload, against the towers folder
		// and its own cache.
		if( !towerPrefabsDictionary.ContainsKey(aTowerType) )
		{
			GameObject towerPrefab = ResourcesLoadAsGameObject(RESOURCES_TOWERS_PATH, aTowerType.ToString());

			if(towerPrefab != null)
			{
				towerPrefabsDictionary[aTowerType] = towerPrefab;
				return towerPrefab;
			}
			
			return null;
		}
		else
		{
			return towerPrefabsDictionary[aTowerType];
		}
	}
	
	public static GameObject GetPrefab(ProjectileTypes aProjectileType)
	{
		if( !projectilePrefabsDictionary.ContainsKey(aProjectileType) )
		{
			GameObject projectilePrefab = ResourcesLoadAsGameObject(RESOURCES_PROJECTILES_PATH, aProjectileType.ToString());
			
			if(projectilePrefab != null)
			{
				projectilePrefabsDictionary[aProjectileType] = projectilePrefab;
				return projectilePrefab;
			}
			
			return null;			
		}
		else
		{
			return projectilePrefabsDictionary[aProjectileType];
		}
	}
	
	public static GameObject GetPrefab(MobTypes aMobType)
	{
		if( !mobPrefabsDictionary.ContainsKey(aMobType) )
		{
			GameObject mobPrefab = ResourcesLoadAsGameObject(RESOURCES_MOBS_PATH, aMobType.ToString());
			
			if(mobPrefab != null)
			{
				mobPrefabsDictionary[aMobType] = mobPrefab;
				return mobPrefab;
			}
			
			return null;
		}
		else
		{
			return mobPrefabsDictionary[aMobType];
		}
	}
	
	public static GameObject GetPrefab(EffectTypes anEffectType)
	{
		if( !effectPrefabsDictionary.ContainsKey(anEffectType) )
		{
			GameObject effectPrefab = ResourcesLoadAsGameObject(RESOURCES_EFFECTS_PATH, anEffectType.ToString());
			
			if(effectPrefab != null)
			{
				effectPrefabsDictionary[anEffectType] = effectPrefab;
				return effectPrefab;
			}
			
			return null;			
		}
		else
		{
			return effectPrefabsDictionary[anEffectType];
		}
	}
	
	public static GameObject GetPrefab(SkillTypes aSkillType)
	{
		if( !skillPrefabsDictionary.ContainsKey(aSkillType) )
		{			
			GameObject skillPrefab = ResourcesLoadAsGameObject(RESOURCES_SKILLS_PATH, aSkillType.ToString());
			
			if(skillPrefab != null)
			{
				skillPrefabsDictionary[aSkillType] = skillPrefab;
				return skillPrefab;
			}
			
			return null;	
		}
		else
		{
			return skillPrefabsDictionary[aSkillType];
		}
	}
	
	public static GameObject GetPrefab(GameHelperTypes aGameHelperType)
	{
		if( !gameHelperPrefabsDictionary.ContainsKey(aGameHelperType) )
		{
			GameObject gameHelperPrefab = ResourcesLoadAsGameObject(RESOURCES_GAME_HELPERS_PATH, aGameHelperType.ToString());
			
			if(gameHelperPrefab != null)
			{
				gameHelperPrefabsDictionary[aGameHelperType] = gameHelperPrefab;
				return gameHelperPrefab;
			}
			
			return null;
		}
		else
		{
			return gameHelperPrefabsDictionary[aGameHelperType];
		}
	}
	
	public static GameObject GetUiPrefabs(string aPrefabName)
	{
		// A null aPrefabName makes ContainsKey throw ArgumentNullException before any load is
		// tried.
		if( !uiPrefabsDictionary.ContainsKey(aPrefabName) )
		{
			GameObject uiPrefab = ResourcesLoadAsGameObject(RESOURCES_UI_PREFABS_PATH, aPrefabName);

			if(uiPrefab != null)
			{
				uiPrefabsDictionary[aPrefabName] = uiPrefab;
				return uiPrefab;
			}
			
			return null;
		}
		else
		{
			return uiPrefabsDictionary[aPrefabName];
		}
	}
	
	public static Texture GetUiTutorialTexture(string aTextureName)
	{	
		// Each call goes straight to Resources.Load filtered by typeof(Texture), which returns
		// null when no texture sits at that path.
		return ResourcesLoadAsTexture(RESOURCES_TUTORIAL_TEXTURES_PATH, aTextureName);
	}
	
	public static Texture GetUiRegionTexture(string aTextureName)
	{	
		return ResourcesLoadAsTexture(RESOURCES_REGIONS_TEXTURES_PATH, aTextureName);
	}
		
	public static Texture GetUiMapTexture(string aTextureName)
	{	
		return ResourcesLoadAsTexture(RESOURCES_MAPS_TEXTURES_PATH, aTextureName);
	}
	
	public static Texture GetUiLevelTexture(string aTextureName)
	{	
		return ResourcesLoadAsTexture(RESOURCES_LEVELS_TEXTURES_PATH, aTextureName);
	}

	public static Texture GetUiLoadingTextureRandomly()
	{	
		// Random.Range with int arguments excludes its upper bound, so COUNT + 1 yields 1 to 10
		// inclusive; a roll of 7 loads "UI/Textures/Loading/7", since string.Format just writes
		// the number in decimal.
		return ResourcesLoadAsTexture(RESOURCES_LOADING_TEXTURES_PATH, string.Format("{0}", Random.Range(1, RESOURCES_LOADING_TEXTURES_COUNT + 1)));
	}

	
	public static UIAtlas GetUiAtlas(string anAtlasName)
	{	
		// Loaded by type UIAtlas, so an asset of any other type at that path yields null.
		return ResourcesLoadAsUiAtlas(RESOURCES_UI_ATLASES_PATH, anAtlasName);
	}
	
	public static UIFont GetUiFont(string aFontName)
	{	
		return ResourcesLoadAsUiFont(RESOURCES_UI_FONTS_PATH, aFontName);
	}
	
	public static GameObject GetAudioPrefab()
	{
		// The field is a GameObject, so Unity's overloaded == also treats a destroyed object as
		// null, and the prefab is then loaded again.
		if(audioController == null)
		{
			// The file name is fixed, so this getter only ever serves one prefab.
			GameObject audioPrefab = ResourcesLoadAsGameObject(RESOURCES_AUDIO_PREFABS_PATH, "AudioController");

			if(audioPrefab != null)
			{
				audioController = audioPrefab;
				return audioPrefab;
			}
			
			return null;
		}
		else
		{
			return audioController;
		}
	}
	#endregion
	
	
	#region PUBLIC CROSS BUNDLE & ASSETS METHODS
	// This method will load a property file first from current bundle directory and if it`s null then from resource directory
	public static TextAsset GetProperties(string aFileName)
	{
		// The bundle and Resources folders share the name "Properties", so the same file name is
		// tried in the "Properties" bundle and then in Resources/Properties.
		return CrossResourcesLoadAsTextAsset(BUNDLE_PROPERTIES_PATH, RESOURCES_PROPERTIES_PATH, aFileName);
	}
	
	public static TextAsset GetLocalization(string aFileName)
	{
		return CrossResourcesLoadAsTextAsset(BUNDLE_LOCALIZATION_PATH, RESOURCES_LOCALIZATION_PATH, aFileName);
	}
	
	public static TextAsset GetNotifications(string aFileName)
	{
		return CrossResourcesLoadAsTextAsset(BUNDLE_NOTIFICATIONS_PATH, RESOURCES_NOTIFICATIONS_PATH, aFileName);
	}
	
	public static Texture GetLocalizationFlag(string aTextureName)
	{	
		// "Localization/Flags" resolves to the "Localization" bundle, so flags come from the same
		// bundle as localization text whenever that bundle is loaded.
		return CrossResourcesLoadAsTexture(BUNDLE_LOCALIZATION_FLAGS_PATH, RESOURCES_LOCALIZATION_FLAGS_PATH, aTextureName);
	}
	
	public static UIFont GetLocalizationFont(string aFontName)
	{
		return CrossResourcesLoadAsUiFont(BUNDLE_LOCALIZATION_FONTS_PATH, RESOURCES_LOCALIZATION_FONTS_PATH, aFontName);
	}
	#endregion
	
	
	#region PUBLIC CLEAR METHODS
	public static void ClearAll()
	{
		// Dropping these references lets Resources.UnloadUnusedAssets free prefabs that nothing
		// else still uses; while the static dictionaries hold them, every loaded prefab stays
		// reachable.
		constructionPrefabsDictionary.Clear();
		towerPrefabsDictionary.Clear();
		projectilePrefabsDictionary.Clear();
		mobPrefabsDictionary.Clear();
		effectPrefabsDictionary.Clear();
		skillPrefabsDictionary.Clear();
		gameHelperPrefabsDictionary.Clear();
		uiPrefabsDictionary.Clear();
		
		// clear all
		BundleManager.UnloadAssets(false);
		// UnloadUnusedAssets returns an AsyncOperation that is not awaited here, so memory may not
		// fall until that operation completes.
		Resources.UnloadUnusedAssets();
	}	
	#endregion
	
	
	#region Private LOAD & BUNDLE NAME METHODS
	#region LOAD ACTION METHODS
	private static string GetFullPath(string aPath, string aFileName)
	{
		// Adds exactly one separator: ("Prefabs/Towers", "Foo") gives "Prefabs/Towers/Foo", and a
		// folder already ending in '/' would give a double slash.
		return string.Format("{0}/{1}", aPath, aFileName);	
	}
	
	

	// Actual load action methods, intentionally moved in one place
	private static GameObject 	ResourcesLoadAsGameObject(string aPath, string aFileName)
	{
		// Loads with no type filter and casts with as, so when the asset at the path is not a
		// GameObject the result is null rather than an exception.
		return Resources.Load(GetFullPath(aPath, aFileName)) as GameObject;
	}

	private static Texture 		ResourcesLoadAsTexture(string aPath, string aFileName)
	{
		return Resources.Load(GetFullPath(aPath, aFileName), typeof(Texture)) as Texture;
	}

	private static UIAtlas 		ResourcesLoadAsUiAtlas(string aPath, string aFileName)
	{
		return Resources.Load(GetFullPath(aPath, aFileName), typeof(UIAtlas)) as UIAtlas;
	}

	private static UIFont 		ResourcesLoadAsUiFont(string aPath, string aFileName)
	{
		return Resources.Load(GetFullPath(aPath, aFileName), typeof(UIFont)) as UIFont;
	}

	private static TextAsset 	ResourcesLoadAsTextAsset(string aPath, string aFileName)
	{
		return Resources.Load(GetFullPath(aPath, aFileName), typeof(TextAsset)) as TextAsset;
	}


	private static Texture 		BundlesLoadAsTexture(string aPath, string aFileName)
	{
		// Passes the full bundle-relative path and the type to BundleManager.LoadAsset; the as
		// cast turns a result of another type into null.
		return BundleManager.LoadAsset(GetFullPath(aPath, aFileName), typeof(Texture)) as Texture;
	}
	
	private static UIFont 		BundlesLoadAsUiFont(string aPath, string aFileName)
	{
		return BundleManager.LoadAsset(GetFullPath(aPath, aFileName), typeof(UIFont)) as UIFont;
	}
	
	private static TextAsset 	BundlesLoadAsTextAsset(string aPath, string aFileName)
	{
		return BundleManager.LoadAsset(GetFullPath(aPath, aFileName), typeof(TextAsset)) as TextAsset;
	}

	private static Texture		AssetsLoadAsTexture(string aPath, string aFileName)
	{
		return null;
	}


	private static Texture CrossAssetsLoadAsTexture(string aBundlesPath, string anAssetsPath, string aFileName)
	{
		Texture texture = null;
		string bundleName = GetBundleName(aBundlesPath);
		
		if(BundleManager.IsBundleLoaded(bundleName))
		{
			texture = BundlesLoadAsTexture(aBundlesPath, aFileName);
		}

		if(texture == null)
			return AssetsLoadAsTexture(anAssetsPath, aFileName);
		else
			return texture;
	}

	/// <summary>
	/// The bundle is consulted only when it is already loaded, and this method never loads one. A
	/// null from the bundle, from a missing asset or a wrong type, falls through to Resources, so a
	/// bundled asset takes precedence over a Resources copy with the same name.
	/// </summary>
	private static Texture CrossResourcesLoadAsTexture(string aBundlesPath, string aResourcesPath, string aFileName)
	{
		Texture texture = null;
		string bundleName = GetBundleName(aBundlesPath);
		
		if(BundleManager.IsBundleLoaded(bundleName))
		{
			texture = BundlesLoadAsTexture(aBundlesPath, aFileName);
		}

		if(texture == null)
			return ResourcesLoadAsTexture(aResourcesPath, aFileName);
		else
			return texture;
	}
	
	
	
	/// <summary>
	/// Same bundle-first order as the texture version: GetLocalization("Foo") checks whether bundle
	/// "Localization" is loaded, tries Localization/Foo in it, then Resources/Localization/Foo.
	/// </summary>
	private static TextAsset	CrossResourcesLoadAsTextAsset(string aBundlesPath, string aResourcesPath, string aFileName)
	{
		TextAsset textAsset = null;
		string bundleName = GetBundleName(aBundlesPath);
        
		if(BundleManager.IsBundleLoaded(bundleName))
		{
			textAsset = BundlesLoadAsTextAsset(aBundlesPath, aFileName);
		}
		
		if(textAsset == null)
			return ResourcesLoadAsTextAsset(aResourcesPath, aFileName);
		else
			return textAsset;
	}
	
	/// <summary>
	/// Same order again for fonts, so a font found in a loaded bundle shadows the copy under
	/// Resources/Localization/Fonts.
	/// </summary>
	private static UIFont		CrossResourcesLoadAsUiFont(string aBundlesPath, string aResourcesPath, string aFileName)
	{
		UIFont uiFont = null;
		string bundleName = GetBundleName(aBundlesPath);
		
		if(BundleManager.IsBundleLoaded(bundleName))
		{
			uiFont = BundlesLoadAsUiFont(aBundlesPath, aFileName);
		}
		
		if(uiFont == null)
			return ResourcesLoadAsUiFont(aResourcesPath, aFileName);
		else
			return uiFont;
	}
	#endregion

	// Get bundle name, for example "UI" from "UI/Textures/EpicIcons/de67btn"
	private static string GetBundleName (string aBundlePath)
	{
		// Segment 0 of the split is returned; a path with no '/' such as "Properties" comes back
		// whole. A null path would throw NullReferenceException, but every caller here passes a
		// constant.
		return aBundlePath.Split(new char [] { '/' })[0];
	}
	#endregion
}
