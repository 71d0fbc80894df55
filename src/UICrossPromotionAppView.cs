/*
 * Shows one cross-promoted app as a banner texture and opens its store URL on request. The view is
 * filled either directly from a texture and URL, or from a dictionary whose "name", "texture" or
 * "texture_crosspromo", "url" and platform keys are read, with missing keys logged as errors
 * instead of thrown. OpenCrossPromotion opens the URL only if the last Initialize enabled the app
 * and the URL is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICrossPromotionAppView : MonoBehaviour
{
	[SerializeField]
	private UITexture appBanner = null;

	[SerializeField]
	private string texturePath = "UI/Textures/AppIcons/";

	private string appName;
	private string appTextureName;
	private string appStoreUrl;
	private bool appEnabled;

	/// <summary>
	/// Dictionary key for the running platform: "android", "ios", or the lowercased RuntimePlatform
	/// name, so WindowsPlayer gives "windowsplayer".
	/// </summary>
	private static string ActivePlatform
	{
		get
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				return "android";
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return "ios";
			}

			return Application.platform.ToString().ToLower();
		}
	}

	/// <summary>
	/// Direct setup resizes the banner to the texture's pixel size and enables the app
	/// unconditionally; appName keeps whatever it held before.
	/// </summary>
	internal void Initialize(Texture2D bannerTexture, string url)
	{
		appBanner.mainTexture = bannerTexture;
		appBanner.MakePixelPerfect();
		appStoreUrl = url;
		appEnabled = true;
	}

	internal void Initialize(Dictionary<string, string> appInfo, bool useLargeCrossPromoTexture)
	{
		// On a miss TryGetValue sets appName to null, which later log messages print as empty
		// text.
		if(!appInfo.TryGetValue("name", out appName))
		{
			Debug.LogError("app has no name!");
		}
		
		// The flag picks which key names the texture and the other key is ignored; a missing key
		// keeps the previous banner, while a name Resources cannot load sets a null texture.
		if(useLargeCrossPromoTexture)
		{
			if(appInfo.TryGetValue("texture_crosspromo", out appTextureName))
			{
				string path = texturePath + appTextureName;
				Texture texture = Resources.Load<Texture>(path);
				appBanner.mainTexture = texture;
			}
			else
			{
				Debug.LogError("app has no large cross promo texture name!");
			}
		}
		else
		{
			if(appInfo.TryGetValue("texture", out appTextureName))
			{
				string path = texturePath + appTextureName;
				Texture texture = Resources.Load<Texture>(path);
				appBanner.mainTexture = texture;
			}
			else
			{
				Debug.LogError("app has no texture name!");
			}
		}

		if(!appInfo.TryGetValue("url", out appStoreUrl))
		{
			Debug.LogError("app has no url!");
		}

		string activeOnPlatform;
		// Only the exact string "true" enables the app; any other app leaves the view disabled.
		appEnabled = appInfo.TryGetValue(ActivePlatform, out activeOnPlatform) && activeOnPlatform == "true";
	}

	/// <summary>
	/// Logs instead of opening when the app is disabled or the URL is null or empty.
	/// </summary>
	public void OpenCrossPromotion()
	{
		if(appEnabled)
		{
			if(!string.IsNullOrEmpty(appStoreUrl))
			{
				Application.OpenURL(appStoreUrl);
			}
			else
			{
				Debug.LogError("AppSlot ('" + appName + "') is missing a storeUrl!");
			}
		}
		else
		{
			Debug.LogError("App cross promo for " + appName + " can't be opened as it is not available for this platform.");
		}
	}
}
